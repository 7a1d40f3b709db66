/*
 * Shell search box that fills its suggestions from the product service as the query changes, and
 * ignores replies that arrive after the query has moved on.
 */
using System;
using GalsaNor.Services;
using GalsaNor.ViewModel;
using Xamarin.Essentials;
using GalsaNor.ViewModel.System;

using Xamarin.Forms;

namespace GalsaNor.ViewModel.System
{
    public class Search_Handler : SearchHandler
    {

        protected override async void OnQueryChanged(string oldValue, string newValue)
        {
            base.OnQueryChanged(oldValue, newValue);

            // An empty or whitespace query clears the suggestions without calling the service.
            if (string.IsNullOrWhiteSpace(newValue))
                ItemsSource = null;
            else
            {
                var Products = await BLL.GetListProductByIdCategorie(newValue.ToLower());
                // Example: typing "ab" then "abc" starts two requests; if the "ab" reply lands
                // last, Query is already "abc", so that reply is dropped.
                if (Query == newValue)
                    ItemsSource = Products;
            }
        }

        protected override async void OnItemSelected(object item)
        {
            base.OnItemSelected(item);

            var i = item as HomePageViewModel;
        }

    }
}
