/*
 * Checks each part of the profile tab through the console device against a fresh server: login
 * errors and the user frame, a login kept across app starts and logout, deletions behind
 * confirmation, tickets, orders and coupons, addresses, password change, and the terms and contact
 * pages. Alerts appear as text on the screen, and "answer yes" dismisses both one-button and
 * yes/no alerts. Several tests stop the server partway through to show that a failed request
 * leaves the screen as it was.
 */
using Xunit;

namespace GalsaNor.Tests
{
    public class ProfileTests
    {
        [Fact]
        public void LogInShowsTheServersMessageOrTheUserFrameIsRememberedAndLogsOut()
        {
            using var shop = new Shop();
            using (var phone = new Phone())
            {
                // A wrong password shows the server's own message in a one-button alert.
                phone.LogIn("agent@example.com", "wrong");
                Assert.Contains("alert: خطا / ایمیل یا رمز عبور اشتباه است [تایید]", phone.Screen);
                phone.Do("answer yes");
                phone.LogIn("agent@example.com", "agent123");
                // An agent account's frame shows its username, referral code and agent discount
                // percent.
                Assert.Matches(@"نام کاربری\nagent@example.com\nکد معرف\n10311\nتخفیف نماینده فروش\nدرصد 12\n", phone.Screen);
                // Each profile section line carries its count, with tickets and orders split by
                // state and coupons split into active and inactive.
                Assert.Contains("نظرات محصول\n  1\n", phone.Screen);
                Assert.Contains("بی پاسخ (1)\n  پاسخ داده (0)\n  بسته شده (0)\n", phone.Screen);
                Assert.Contains("خرید موفق (1)\n  معلق (0)\n", phone.Screen);
                Assert.Contains("فعال (0)\n  غیرفعال (0)\n", phone.Screen);
            }
            // This second app keeps the preferences file, so it starts already logged in as the
            // agent.
            using (var phone = new Phone(forgetLogin: false))
            {
                phone.Tab("پروفایل من");
                Assert.Contains("agent@example.com", phone.Screen);
                phone.Tap("خروج از پروفایل کاربری");
                Assert.Contains("کاربر مهمان", phone.Screen);
                // Logging out returns the frame to the guest view.
                Assert.DoesNotContain("agent@example.com", phone.Screen);
            }
        }

        [Fact]
        public void NoticesCommentsAndFavouritesAreDeletedAfterYesOnly()
        {
            using var shop = new Shop();
            using var phone = new Phone();
            phone.LogIn();
            // Sections open by tapping the nearest tap element above their title, which is what
            // TapOver finds.
            phone.TapOver("tap", "به من اطلاع بده");
            Assert.Contains("Terraforming Mars", phone.Screen);
            phone.Tap("حذف از اطلاع رسانی", after: "Pandemic");
            Assert.Contains("alert: توجه! / آیا مایل به حذف اطلاع رسانی هستید؟ [بله/خیر]", phone.Screen);
            phone.Do("answer no");
            // Answering no keeps the notice.
            Assert.Contains("Pandemic", phone.Screen);
            phone.Tap("حذف از اطلاع رسانی", after: "Pandemic");
            phone.Do("answer yes");
            Assert.DoesNotContain("Pandemic", phone.Screen);
            Assert.Contains("Terraforming Mars", phone.Screen);
            phone.Do("back");
            // The section count on the profile frame is refreshed to 1 after the deletion.
            Assert.Contains("به من اطلاع بده\n  1\n", phone.Screen);

            phone.TapOver("tap", "نظرات محصول");
            // Each comment shows product name, text and a year/month/day date, and the second one
            // carries a delete button.
            Assert.Matches(@"کاتان\n  بهترین بازی خانوادگی که داریم\n  \d{4}/\d\d/\d\d\n(.|\n)*آزول\n  .*\n  \[\d+\] button: حذف", phone.Screen);
            phone.Tap("حذف", after: "آزول");
            phone.Do("answer yes");
            Assert.DoesNotContain("آزول", phone.Screen);
            // Only the chosen comment is deleted; the other stays.
            Assert.Contains("کاتان", phone.Screen);
            phone.Do("back");

            phone.TapOver("tap", "علاقه های من");
            phone.Tap("حذف از علاقه مندی", after: "Catan");
            phone.Do("answer yes");
            Assert.DoesNotContain("Catan", phone.Screen);
            // The other favourite stays.
            Assert.Contains("Dixit", phone.Screen);
        }

        [Fact]
        public void TicketsOpenOnTheirRepliesAndANewTicketIsSentOnceTheFormIsFilled()
        {
            using var shop = new Shop();
            using var phone = new Phone();
            phone.LogIn();
            phone.TapOver("tap", "تیکت ها");
            // Tickets are listed collapsed, each with its own expand button.
            Assert.Matches(@"تاخیر در ارسال سفارش\n\[\d+\] button: \(expand\)\nدرخواست فاکتور رسمی\n.*\nمشکل در پرداخت\n", phone.Screen);
            phone.Tap("expand", after: "تاخیر در ارسال سفارش");
            // Expanding shows the ticket's replies as numbered items with their index, date and
            // text, ahead of the next ticket.
            Assert.Matches(@"\(collapse\)\n.*item\n.*item\n\s+1\n\s+\d{4}/\d\d/\d\d\n\s+سفارش 1002 هنوز نرسیده است\n.*item\n\s+2\n.*\n\s+سفارش شما امروز به پست تحویل شد\nدرخواست فاکتور رسمی", phone.Screen);
            phone.Tap("collapse");
            // Collapse hides the replies again.
            Assert.DoesNotContain("سفارش 1002 هنوز نرسیده است", phone.Screen);

            phone.Tap("ثبت تیکت جدید");
            phone.Tap("button: ارسال");
            // An empty form is refused on the phone with a form alert.
            Assert.Contains("alert: توجه! / اطلاعات فرم را وارد کنید [تایید]", phone.Screen);
            phone.Do("answer yes");
            // The entries are found by their placeholder text in parentheses.
            phone.Type("(عنوان تیکت)", "ارسال به کیش");
            phone.Type("(توضیحات)", "آیا به کیش ارسال دارید؟");
            // The picker lists its options with indexes, and pick takes the index.
            Assert.Contains("picker: مرتبط با: - (0 پیگیری سفارش, 1 مالی, 2 فنی)", phone.Screen);
            phone.Do($"pick {phone.Number("picker")} 0");
            phone.Tap("button: ارسال");
            Assert.Contains("alert: توجه! / آیا مایل به ثبت تیکت هستید؟ [بله/خیر]", phone.Screen);
            phone.Do("answer yes");
            Assert.Contains("alert: موفق / تیکت شما با موفقیت ارسال شد [تایید]", phone.Screen);
            phone.Do("answer yes");
            Assert.Contains("مشکل در پرداخت\n", phone.Screen);
            Assert.Contains("ارسال به کیش\n", phone.Screen);
            // After the success alert the list shows the new ticket and no entry remains on
            // screen, meaning the form has closed.
            Assert.DoesNotContain("entry: ", phone.Screen);
        }

        [Fact]
        public void OrdersAndCouponsAreSplitIntoTheirTwoTabs()
        {
            using var shop = new Shop();
            using var phone = new Phone();
            phone.LogIn();
            phone.TapOver("tap", "تاریخچه سفارشات");
            // The orders page opens on its paid tab, marked current, so the pending order is not
            // listed there.
            Assert.Contains("tabs: 1 معلق | *2 خرید موفق", phone.Screen);
            // An order row shows its number, recipient, two amounts and its paid state.
            Assert.Matches(@"1002\n.*\n  علی رضایی\n  1760000\n  185000\n  پرداخت شده\n(.|\n)*1003", phone.Screen);
            Assert.DoesNotContain("1001", phone.Screen);
            phone.Tab("معلق");
            Assert.Contains("1001", phone.Screen);
            Assert.Contains("در انتظار پرداخت", phone.Screen);
            phone.Do("back");

            phone.TapOver("tap", "کوپن تخفیف");
            Assert.Contains("tabs: 1 غیر فعال | *2 فعال", phone.Screen);
            // The days left are counted from today, so the expected text tracks the clock and the
            // number is joined to its label without a space.
            int days = (new System.DateTime(2027, 6, 30) - System.DateTime.Today).Days;
            Assert.Contains($"WELCOME10\n  10 درصدی\n  3\n  1406/04/09 | {days}روز مانده\n  2\n  1\n  185000\n", phone.Screen);
            // A fixed-amount coupon names its value in toman.
            Assert.Contains("50000 تومان مبلغی", phone.Screen);
            phone.Tab("غیر فعال");
            // An expired coupon on the inactive tab shows only its date, with no days left.
            Assert.Contains("FEST20\n  20 درصدی\n  2\n  1403/12/30\n", phone.Screen);
            Assert.Contains("BDAY100", phone.Screen);
        }

        [Fact]
        public void AddressesAreListedAddedWhenTheFormIsFilledAndSwitchedOnTheServer()
        {
            using var shop = new Shop();
            using var phone = new Phone();
            phone.LogIn();
            phone.Tap("مدیریت آدرس تحویل سفارش");
            // The seeded address shows with its switch off.
            Assert.Matches(@"کوچه باغ، پلاک 3، .*\n\[\d+\] switch: off", phone.Screen);
            phone.Tap("ثبت آدرس جدید");
            // The after argument skips the "new address" button, whose text also contains the
            // submit label, and picks the form's own submit button below the city picker.
            phone.Tap("ثبت", after: "picker: انتخاب شهر");
            Assert.Contains("alert: توجه! / اطلاعات فرم را وارد کنید [تایید]", phone.Screen);
            phone.Do("answer yes");
            phone.Do($"pick {phone.Number("انتخاب استان")} 1");
            // Picking province index 1 fills the city picker with that province's cities.
            Assert.Contains("picker: انتخاب شهر: - (0 اصفهان, 1 کاشان)", phone.Screen);
            phone.Do($"pick {phone.Number("انتخاب شهر")} 1");
            phone.Type("نام گیرنده", "سارا");
            phone.Type("فامیلی گیرنده", "کریمی");
            phone.Type("(آدرس)", "خیابان فین");
            phone.Tap("ثبت", after: "picker: انتخاب شهر");
            phone.Do("answer yes");
            // The new address text joins province, city, street, an empty postal code, the
            // recipient's names and an empty mobile.
            Assert.Contains("اصفهان، کاشان، خیابان فین، کد پستی ، گیرنده سارا کریمی، موبایل\n", phone.Screen);
            Assert.DoesNotContain("entry: ", phone.Screen);

            phone.Do($"toggle {phone.Number("switch: off")}");
            // Switching an address on is sent to the server, which confirms with a success alert.
            Assert.Contains("alert: موفق / آدرس فعال شد [تایید]", phone.Screen);
            phone.Do("answer yes");
            phone.Do("back");
            phone.Tap("مدیریت آدرس تحویل سفارش");
            // After reopening the page, no address is shown with its switch off.
            Assert.DoesNotContain("switch: off", phone.Screen);

            shop.Dispose();
            phone.Do($"toggle {phone.Number("switch: on")}");
            Assert.Contains("alert: توجه! / ", phone.Screen);
            phone.Do("answer yes");
            // With the server stopped, switching off fails with an alert and the address stays on.
            Assert.DoesNotContain("switch: off", phone.Screen);
        }

        [Fact]
        public void ChangePasswordRefusesEachBadFormThenTheNewPasswordLogsIn()
        {
            using var shop = new Shop();
            using var phone = new Phone();
            phone.LogIn();
            phone.Tap("تغیر رمز عبور");
            phone.Tap("تغییر رمز");
            // An empty form is refused with a form alert before anything is sent.
            Assert.Contains("alert: خطا! / اطلاعات فرم را وارد کنید [تایید]", phone.Screen);
            phone.Do("answer yes");
            phone.Type("رمز عبور فعلی", "nope");
            phone.Type("(رمز جدید)", "secret1");
            phone.Type("تکرار رمز جدید", "secret2");
            phone.Tap("تغییر رمز");
            // A new password that differs from its repeat is refused on the phone.
            Assert.Contains("alert: خطا! / رمز وارد شده یکسان نیست [تایید]", phone.Screen);
            phone.Do("answer yes");
            // Type finds the repeat entry by the text it now holds.
            phone.Type("secret2", "secret1");
            phone.Tap("تغییر رمز");
            // The wrong current password is refused by the server.
            Assert.Contains("alert: خطا / رمز عبور فعلی اشتباه است [تایید]", phone.Screen);
            phone.Do("answer yes");
            phone.Type("nope", "galsa123");
            phone.Tap("تغییر رمز");
            // With the right current password, the change succeeds and the profile frame stays
            // with its logout button.
            Assert.Contains("خروج از پروفایل کاربری", phone.Screen);

            phone.Tap("خروج از پروفایل کاربری");
            phone.LogIn("user@example.com", "galsa123");
            // After logging out, the old password fails and the user remains a guest.
            Assert.Contains("کاربر مهمان", phone.Screen);
            phone.Do("answer yes");
            phone.LogIn("user@example.com", "secret1");
            // The new password logs in and shows the user frame.
            Assert.Contains("user@example.com\nکد معرف", phone.Screen);
        }

        [Fact]
        public void TermsOpenAndShutAndContactUsSendsOnlyAFilledForm()
        {
            using var shop = new Shop();
            using var phone = new Phone();
            phone.Tab("پروفایل من");
            phone.Tab("قوانین و مقررات");
            // The terms page can be read without logging in, and each heading is listed collapsed
            // with its own expand button.
            Assert.Matches(@"ثبت نام و حساب کاربری\n\[1\] button: \(expand\)\nثبت و پرداخت سفارش\n", phone.Screen);
            phone.Tap("expand", after: "ارسال سفارش");
            Assert.Contains("سفارش‌ها در دو روز کاری پس از پرداخت به پست تحویل داده می‌شوند و شماره مرسوله", phone.Screen);
            // The expanded text is shown with its HTML paragraph tags removed.
            Assert.DoesNotContain("<p>", phone.Screen);
            phone.Tap("collapse");
            Assert.DoesNotContain("سفارش‌ها در دو روز کاری", phone.Screen);

            phone.Tab("ارتباط با ما");
            phone.Tap("ارسال پیام");
            Assert.Contains("alert: خطا! / اطلاعات فرم را وارد کنید [تایید]", phone.Screen);
            phone.Do("answer yes");
            phone.Type("ایمیل خود را وارد کنید", "not an email");
            phone.Type("توضیحات", "سلام");
            phone.Tap("ارسال پیام");
            // A malformed email is refused with an alert.
            Assert.Contains("alert: خطا / ایمیل وارد شده معتبر نیست [تایید]", phone.Screen);
            phone.Do("answer yes");
            phone.Type("not an email", "sara@example.com");
            phone.Tap("ارسال پیام");
            Assert.Contains("alert: موفق / پیام شما ارسال شد [تایید]", phone.Screen);
            Assert.Contains("entry: (ایمیل خود را وارد کنید)", phone.Screen);
            // After success, both entries show their placeholders again, meaning the form was
            // cleared.
            Assert.Contains("entry: (توضیحات ...)", phone.Screen);
        }
    }
}
