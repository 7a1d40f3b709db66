/*
 * Covers the home tab and its search page through the console device against a fresh server. A
 * guest's plus is turned away to the profile tab, and a logged-in user sees the slides, the
 * product sections and working plus and minus buttons, including when the server is gone. The
 * search test walks saved search keys through filtering, a new search, pinning and deletion.
 */
using System.Linq;
using System.Net.NetworkInformation;
using Xunit;

namespace GalsaNor.Tests
{
    public class HomeTests
    {
        [Fact]
        public void AGuestsPlusAsksToLogInOnTheProfileTab()
        {
            using var shop = new Shop();
            using var phone = new Phone();
            phone.Tap("add_circle", after: "Catan");
            // A guest gets the login toast and is switched to the profile tab, which the star
            // marks as current.
            Assert.Equal("ابتدا به برنامه ورود کنید", Phone.LastToast);
            Assert.Contains("*1 پروفایل من", phone.Screen);
            Assert.Contains("کاربر مهمان", phone.Screen);
        }

        [Fact]
        public void ShowsTheSlidesAndFiveSectionsAndPlusAndMinusChangeTheCart()
        {
            using var shop = new Shop();
            using var phone = new Phone();
            phone.LogIn();
            phone.Tab("صفحه نخست");
            // Only the first slide is on screen, the next one is not.
            Assert.Contains("tap: slide-autumn.jpg", phone.Screen);
            var connections = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections();
            // Only client-side connections are counted, since those have the server's port as
            // their remote end, and the app must hold one or two open after loading the home page.
            Assert.InRange(connections.Count(c => c.RemoteEndPoint.Port == Loopback.Port && c.State == TcpState.Established), 1, 2);
            Assert.DoesNotContain("slide-summer.jpg", phone.Screen);
            // The sections must appear in this order, each identified by one product it lists.
            Assert.Matches("محصولات برجسته(.|\n)*Dobble(.|\n)*آخرین محصولات(.|\n)*Uno(.|\n)*محبوب ترین ها(.|\n)*Terraforming Mars", phone.Screen);

            phone.Tap("add_circle", after: "Catan");
            Assert.Equal("Catan\nتعداد (1) به سبد خرید شما اضاف شد", Phone.LastToast);
            // After the first add, the row shows the price, the plus button and the count 1.
            Assert.Matches(@"Catan\n🛒 1,850,000\n\[\d+\] button: \(add_circle\)\n1\n", phone.Screen);

            phone.Tap("remove_circle", after: "Catan");
            // A minus that reaches zero gives the removal toast, and the cart tab then lacks Catan
            // while the seeded Azul line stays.
            Assert.Equal("Catan\nاز سبد خرید شما حذف شد", Phone.LastToast);
            phone.Tab("سبد خرید");
            Assert.DoesNotContain("Catan", phone.Screen);
            Assert.Contains("Azul", phone.Screen);

            phone.Tab("صفحه نخست");
            phone.Tap("add_circle", after: "Catan");
            phone.Tap("add_circle", after: "Catan");
            shop.Dispose();
            phone.Tap("remove_circle", after: "Catan");
            // The server is stopped with Catan at two, so the failed minus leaves the shown count
            // at 2.
            Assert.Matches(@"Catan\n🛒 1,850,000\n\[\d+\] button: \(add_circle\)\n2\n", phone.Screen);
        }
    
        [Fact]
        public void TheSearchPageFiltersSavedKeysSearchesProductsAndSavesPinsAndDeletesKeys()
        {
            using var shop = new Shop();
            using var phone = new Phone();
            phone.LogIn();
            phone.Tab("صفحه نخست");
            // Focusing the search bar by its number opens the search page with the saved keys, the
            // pinned catan first.
            phone.Do($"focus {phone.Number("search bar")}");
            Assert.Matches(@"PinIcon\n\s*catan(.|\n)*azul(.|\n)*dixit", phone.Screen);

            phone.Type("search bar", "az");
            Assert.Contains("azul", phone.Screen);
            // Typing filters the saved keys by the text, so only azul matches.
            Assert.DoesNotContain("catan", phone.Screen);

            phone.Type("search bar", "kit");
            Assert.Contains("Exploding Kittens", phone.Screen);
            phone.Do($"search {phone.Number("search bar")}");
            phone.Type("search bar", "");
            // Running the search saves the typed text as a new key, which shows at the end of the
            // list with its own icon once the bar is cleared.
            Assert.Matches(@"dixit(.|\n)*PinCloseIcon\n\s*kit\n", phone.Screen);

            phone.Tap("PinCloseIcon", after: "azul");
            // After the pin tap, catan and dixit both carry the pin icon and sit ahead of azul.
            Assert.Matches(@"PinIcon\n\s*catan(.|\n)*PinIcon\n\s*dixit(.|\n)*azul", phone.Screen);
            phone.Tap("DeleteIcon", after: "azul");
            Assert.DoesNotContain("azul", phone.Screen);

            phone.Do("back");
            // Back leaves the search page and returns to the home tab, which is marked current.
            Assert.Contains("*4 صفحه نخست", phone.Screen);
        }
    }
}
