using Newtonsoft.Json;
using PanCardView.EventArgs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Page {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class Main : Xamarin.Forms.ContentPage, System.ComponentModel.INotifyPropertyChanged {
    }
}
