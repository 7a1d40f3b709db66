using Newtonsoft.Json;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static System.Net.Mime.MediaTypeNames;

namespace GalsaNor.Page
{
    public partial class Main : ContentPage, INotifyPropertyChanged
    {
    }
}
