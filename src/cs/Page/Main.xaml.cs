using System.Runtime.CompilerServices;
using GalsaNor.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;

namespace GalsaNor.Page
{
	[XamlFilePath("Page\\Main.xaml")]
	public partial class Main : ContentPage, INotifyPropertyChanged
	{
		#region snippet
		private sealed partial class cn
		{
			internal object[] parentValues;
			internal Main root;

			public cn()
			{
			}
		}

		#endregion snippet
	}
}
