/*
 * Starts the app through a Phone and checks that the root page is a four-tab Shell opened on the
 * home tab, first by matching the rendered screen text, then by building the home page and
 * counting the controls in its view tree.
 */
using System.Collections.Generic;
using System.Linq;
using PanCardView;
using Xamarin.Forms;
using Xunit;

namespace GalsaNor.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Flattens a view tree depth-first, each parent before its descendants, descending through
        /// ScrollView and ContentView content and layout children; any other view ends the branch.
        /// </summary>
        static IEnumerable<View> Views(View view) => new[] { view }.Concat(view switch
        {
            ScrollView scroll => Views(scroll.Content),
            ContentView content => Views(content.Content),
            Layout<View> layout => layout.Children.SelectMany(Views),
            _ => Enumerable.Empty<View>(),
        });

        [Fact]
        public void StartsOnTheHomeTabOfTheShellWithNoServer()
        {
            using var phone = new Phone();
            var shell = Assert.IsAssignableFrom<Shell>(Application.Current.MainPage);
            Assert.Equal(4, shell.CurrentItem.Items.Count);
            Assert.Equal(" صفحه نخست", shell.CurrentItem.CurrentItem.Title);
            Assert.Contains("tabs: 1 پروفایل من | 2 سبد خرید | 3 دسته بندی | *4 صفحه نخست", phone.Screen);
            Assert.Contains("[1] search bar: (جستجو در همه بازی ها)", phone.Screen);
            foreach (var section in new[] { "محصولات برجسته", "آخرین محصولات", "پربازدید ترین ها", "پرامتیازترین ها", "محبوب ترین ها" })
                Assert.Contains(section, phone.Screen);

            // Creates a fresh page from the tab's template instead of using the displayed
            // instance.
            var home = Assert.IsType<Page.Main>(shell.CurrentItem.CurrentItem.CurrentItem.ContentTemplate.CreateContent());
            var views = Views(home.Content).ToList();
            Assert.Single(views.OfType<SearchBar>());
            // Matches the exact type, so views derived from CarouselView are not counted.
            Assert.Single(views, v => v.GetType() == typeof(CarouselView));
            Assert.Equal(5, views.OfType<CoverFlowView>().Count());
            Assert.All(views.OfType<CardsView>(), cards => Assert.NotNull(cards.ItemTemplate.CreateContent()));
        }
    }
}
