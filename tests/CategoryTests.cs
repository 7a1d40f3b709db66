/*
 * Drives the category and cart tabs through the console device against a fresh loopback server,
 * asserting on the text screen the device returns after each command. The first test pages through
 * all categories, opens one category, checks that plus and minus respect the server's per-product
 * limit and that the cart tab reflects them. The second test changes counts from the cart tab
 * itself and empties the cart behind a confirmation. Both tests stop the server or rely on its
 * seeded cart, so the order of taps matters.
 */
using Xunit;

namespace GalsaNor.Tests
{
    public class CategoryTests
    {
        [Fact]
        public void ACategoryLoadsPageAfterPageAndItsPlusAndMinusChangeTheCart()
        {
            using var shop = new Shop();
            using var phone = new Phone();
            phone.LogIn();
            phone.Tab("دسته بندی");
            // TapOver depends on this layout, where each category is a numbered item line with its
            // title indented on the line below.
            Assert.Matches(@"^tabs:.*\n\[1\] item\n  همه دسته ها\n\[2\] item\n  استراتژیک", phone.Screen);

            phone.TapOver("item", "همه دسته ها");
            // Each page load shows one toast with the running count out of the total, so three
            // toasts mean three loads of six, six and three items, and loading stops once the
            // total is reached.
            Assert.Equal(new[] { "6 از 15", "12 از 15", "15 از 15" }, RecordingToast.Shown);
            Assert.Contains("Chess", phone.Screen);
            phone.Do("back");

            phone.TapOver("item", "استراتژیک");
            Assert.StartsWith("== استراتژیک ==", phone.Screen);
            // This category holds only seven products, so one load covers it.
            Assert.Equal("7 از 7", Phone.LastToast);
            phone.Tap("toolbar: جستجو در دسته");
            phone.Do("back");
            // Opening the in-category search and going back must land on the same category page,
            // not the category list.
            Assert.StartsWith("== استراتژیک ==", phone.Screen);
            phone.Tap("add_circle", after: "Splendor");
            // The count sits two lines below the product name, after the price and button lines.
            Assert.Matches(@"Splendor\n.*\n.*\n1\n", phone.Screen);
            phone.Tap("add_circle", after: "Splendor");
            // The server allows only one of this product, so the second plus is refused with its
            // maximum in the toast and the shown count stays at 1.
            Assert.Equal("Splendor\nحداکثر تعداد قابل انتخاب 1 عدد است", Phone.LastToast);
            Assert.Matches(@"Splendor\n.*\n.*\n1\n", phone.Screen);
            phone.Tap("remove_circle", after: "Splendor");
            Assert.Matches(@"Splendor\n.*\n.*\n0\n", phone.Screen);

            phone.Tap("add_circle", after: "Catan");
            phone.Tap("add_circle", after: "Catan");
            phone.Tap("remove_circle", after: "Catan");
            // A minus that leaves one still reports the remaining count in the same toast an add
            // gives; only a minus to zero gives the removal toast.
            Assert.Equal("Catan\nتعداد (1) به سبد خرید شما اضاف شد", Phone.LastToast);
            phone.Tab("سبد خرید");
            Assert.Matches(@"Catan\n🛒 1,850,000\n.*\n1\n", phone.Screen);
            // Splendor was taken back to zero, so it has no cart line at all.
            Assert.DoesNotContain("Splendor", phone.Screen);

            phone.Tab("دسته بندی");
            phone.TapOver("item", "استراتژیک");
            phone.Tap("add_circle", after: "Catan");
            shop.Dispose();
            phone.Tap("remove_circle", after: "Catan");
            // Catan was at 2 when the server was stopped, so the failed minus leaves the shown
            // count unchanged instead of lowering it locally.
            Assert.Matches(@"Catan\n.*\n.*\n2\n", phone.Screen);
        }

        [Fact]
        public void TheCartTabChangesCountsRemovesALineAtZeroAndEmptiesAfterYes()
        {
            using var shop = new Shop();
            using var phone = new Phone();
            phone.LogIn();
            phone.Tab("صفحه نخست");
            phone.Tap("add_circle", after: "Catan");
            phone.Tab("سبد خرید");
            // The server seeds Azul at two, and the price line is the line total: 2 × 1,350,000 =
            // 2,700,000, then 3 × 1,350,000 = 4,050,000 after the next plus.
            Assert.Matches(@"Azul\n🛒 2,700,000\n.*\n2\n(.|\n)*Catan\n🛒 1,850,000\n.*\n1\n", phone.Screen);

            phone.Tap("add_circle", after: "Azul");
            Assert.Matches(@"Azul\n🛒 4,050,000\n.*\n3\n", phone.Screen);
            phone.Tap("add_circle", after: "Azul");
            // Azul's limit is three, so a fourth is refused and the count stays at 3.
            Assert.Equal("Azul\nحداکثر تعداد قابل انتخاب 3 عدد است", Phone.LastToast);
            phone.Tap("remove_circle", after: "Azul");
            Assert.Matches(@"Azul\n🛒 2,700,000\n.*\n2\n", phone.Screen);
            phone.Tap("remove_circle", after: "Catan");
            // A minus to zero on the cart tab drops the whole line.
            Assert.DoesNotContain("Catan", phone.Screen);

            phone.Tap("خالی کردن سبد خرید");
            Assert.Contains("alert: توجه! / آیا مایل به حذف همه محصولات سبد خرید هستید؟ [بله/خیر]", phone.Screen);
            phone.Do("answer no");
            // Answering no keeps every item.
            Assert.Contains("Azul", phone.Screen);
            phone.Tap("خالی کردن سبد خرید");
            phone.Do("answer yes");
            // After yes the list shows its empty-list text.
            Assert.Contains("موردی یافت نشد", phone.Screen);
            Assert.DoesNotContain("Azul", phone.Screen);
        }
    }
}
