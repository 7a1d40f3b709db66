using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace GalsaNor.Tests
{
    public class StartTests
    {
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
        }
    }
}
