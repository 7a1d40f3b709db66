using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Newtonsoft.Json;
using FFImageLoading.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Page
{
	public partial class Main : ContentPage, INotifyPropertyChanged
	{
	}
}
