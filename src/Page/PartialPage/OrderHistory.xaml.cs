/*
 * Tabbed page that reloads the user's orders each time it appears and splits them by status
 * between two lists.
 */
using System;
using System.Linq;
using GalsaNor.Services;
using GalsaNor.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Page.PartialPage
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OrderHistory : TabbedPage
	{
		public OrderHistory ()
		{
			InitializeComponent ();
			// Opens on the second tab instead of the first.
			CurrentPage = Children[1];
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			var list = await BLL.GetListOrderForUser();
			// Status 1 orders fill Itm1 and all others fill Itm2.
			Itm2.ItemsSource = list.Where(v => v.IdOrderStatus != 1).ToList();
			Itm1.ItemsSource = list.Where(v => v.IdOrderStatus == 1).ToList();
		}
	}
}
