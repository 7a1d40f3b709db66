/*
 * Calls the app's BLL directly against a fresh server instead of going through the device.
 * SignedIn chooses which account later calls run as by setting App.model. The tests cover login,
 * the cart's limits and stock, category paging with the cart count on each product, and coupon
 * text along with which comments and favourites can be deleted.
 */
using System;
using System.Linq;
using GalsaNor.Services;
using GalsaNor.ViewModel;
using Xunit;

namespace GalsaNor.Tests
{
    // The app's BLL against the shop's server stand-in.
    public class ServerTests
    {
        /// <summary>
        /// Id of the seeded user account, which login returns as its key.
        /// </summary>
        const string User = "3f2a6c1e-8b4d-4f7a-9c2e-5d1b7a9e0c41";

        /// <summary>
        /// The empty Guid stands for a guest, whose model has Status false.
        /// </summary>
        static void SignedIn(string id) => App.model = new SecurityViewModel { IdUser = id, Status = id != Guid.Empty.ToString() };

        [Fact]
        public async System.Threading.Tasks.Task LogInChecksEmailAndPassword()
        {
            using var shop = new Shop();
            // The email matches regardless of case.
            var right = await BLL.Login("USER@example.com", "galsa123");
            Assert.True(right.Status);
            Assert.Equal(User, right.Key);
            Assert.Equal(10245, right.CodeIntroduced);
            var agent = await BLL.Login("agent@example.com", "agent123");
            Assert.True(agent.IsNamayande);
            Assert.Equal(12, agent.Darsad);
            var wrong = await BLL.Login("user@example.com", "agent123");
            Assert.False(wrong.Status);
            Assert.Equal("ایمیل یا رمز عبور اشتباه است", wrong.Body);
        }

        [Fact]
        public async System.Threading.Tasks.Task TheCartAddsSetsAndDeletesWithinItsLimits()
        {
            using var shop = new Shop();
            SignedIn(User);
            // A third argument of 1 adds to the line and 0 sets it: 1, then 1 + 2 = 3, a further
            // add is refused past the maximum of 3, then setting 2 gives 2.
            Assert.Equal(1, (await BLL.AddToCart(1, 1, 1)).TedadProduct);
            Assert.Equal(3, (await BLL.AddToCart(1, 2, 1)).TedadProduct);
            var pastMax = await BLL.AddToCart(1, 1, 1);
            Assert.False(pastMax.Status);
            Assert.Equal("حداکثر تعداد قابل انتخاب 3 عدد است", pastMax.Body);
            Assert.Equal(2, (await BLL.AddToCart(1, 2, 0)).TedadProduct);
            // Setting product 10 to three is refused because only two are in stock.
            Assert.Equal("موجودی این محصول 2 عدد است", (await BLL.AddToCart(10, 3, 0)).Body);
            Assert.False((await BLL.AddToCart(4, 1, 1)).Status);
            // Product 4 is refused, and so is an id the server does not know.
            Assert.False((await BLL.AddToCart(999, 1, 1)).Status);
            Assert.True((await BLL.ShoppingCartDetailDeleteProduct(5)).Status);
            // A cart line can be deleted only once; the second delete fails.
            Assert.False((await BLL.ShoppingCartDetailDeleteProduct(5)).Status);
            var lines = await BLL.GetListProductShopingCart();
            // Only product 1 is left, two units at 1,850,000 each giving 3,700,000.
            Assert.Equal(new[] { (1m, 2, 3700000m) }, lines.Select(l => (l.IdProduct, l.Tedad, l.TotalPrice.Value)));

            SignedIn(Guid.Empty.ToString());
            var guest = await BLL.AddToCart(1, 1, 1);
            Assert.False(guest.Status);
            // A guest's add is refused with the login message.
            Assert.Equal("ابتدا به برنامه ورود کنید", guest.Body);
        }

        [Fact]
        public async System.Threading.Tasks.Task CategoryPagesRunToAnEmptyPageAndCarryTheCartCount()
        {
            using var shop = new Shop();
            SignedIn(User);
            var counts = new int[4];
            for (int page = 1; page <= 4; page++)
            {
                var load = await BLL.GetListProductForCategorie("all-category", page);
                Assert.Equal(15, load.TotalRows);
                counts[page - 1] = load.ProductByCategorie.Count;
                // Azul carries the seeded cart count of two on whichever page lists it.
                if (load.ProductByCategorie.FirstOrDefault(p => p.NameEn == "Azul") is GetListProductByCategorieModel azul)
                    Assert.Equal(2, azul.TedadDarBag);
            }
            // Pages hold six products, so fifteen rows give pages of six, six and three, and page
            // four is empty while every page still reports the total of 15.
            Assert.Equal(new[] { 6, 6, 3, 0 }, counts);
            Assert.Equal(2, (await BLL.GetListProductForCategorie("cards")).TotalRows);
            // An unknown slug gives zero rows rather than an error.
            Assert.Equal(0, (await BLL.GetListProductForCategorie("no-such-category")).TotalRows);
        }

        [Fact]
        public async System.Threading.Tasks.Task CouponsGetTheirValueTextAndDaysLeftAndOnlyUnapprovedCommentsCanBeDeleted()
        {
            using var shop = new Shop();
            SignedIn(User);
            var coupons = (await BLL.DiscountCoupon()).ToDictionary(c => c.CouponCode);
            // A percent coupon's text has two spaces before its label, while a fixed-amount coupon
            // names its amount in toman.
            Assert.Equal("10  درصدی", coupons["WELCOME10"].FullCoupenNameValue);
            Assert.Equal("50000 تومان مبلغی", coupons["GIFT50"].FullCoupenNameValue);
            int days = (new DateTime(2027, 3, 1) - DateTime.Today).Days;
            // An active coupon puts its days left, counted from today, on a second line, while an
            // expired one shows only its date.
            Assert.Equal($"1405/12/10\n{days}روز مانده", coupons["GIFT50"].ExpireDateString);
            Assert.Equal("1403/12/30", coupons["FEST20"].ExpireDateString);
            // The first two coupons are active and the last two are not.
            Assert.Equal(new[] { true, true, false, false }, coupons.Values.Select(c => c.IsActive));

            var comments = await BLL.GetListProductComment();
            Assert.Equal(new bool?[] { false, true }, comments.Select(c => c.IsDelete));
            Assert.False((await BLL.DeleteProductComment(1)).Status);
            // Comment 1, which has IsDelete false, cannot be deleted, and comment 2, which has it
            // true, can.
            Assert.True((await BLL.DeleteProductComment(2)).Status);
            SignedIn("a7c90e12-4d3b-4e8f-b2a1-9e6f0c3d5b72");
            Assert.False((await BLL.DeleteFavorite(1)).Status);
            // As a different user, deleting favourite 1 fails and that user's list holds a single
            // favourite.
            Assert.Single(await BLL.GetListProductFavorite());
        }
    }
}
