using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Page {
    public partial class Main : Xamarin.Forms.ContentPage, System.ComponentModel.INotifyPropertyChanged {
    }
}
