using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Newtonsoft.Json;
using FFImageLoading.Forms;
using PanCardView.Extensions;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Page
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Main : ContentPage, INotifyPropertyChanged
	{
	}
}
