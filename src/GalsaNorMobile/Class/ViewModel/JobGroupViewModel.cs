/*
 * Defines a group that is itself a collection of its items, with a title and an open or shut flag
 * added, and fills one fixed set of such groups with the terms and conditions. JobGroup<T> keeps
 * its items through ObservableCollection, so adding or removing items raises collection-change
 * events, while its own properties are plain. JobGroupViewModel fixes the item type to
 * JobClassModel and exposes the content through a static property that is built once.
 */
using System.Collections.ObjectModel;
using GalsaNorMobile.Class.DataBase;

namespace GalsaNorMobile.Class.ViewModel
{
    // A group heading that opens and shuts over its items, with the icon its button shows.
    public class JobGroup<T> : ObservableCollection<T>
    {
        /// <summary>
        /// The constructor sets only the heading fields; items are added afterwards, as the
        /// collection initialisers in Contents do.
        /// </summary>
        public JobGroup(string title, bool expanded)
        {
            Title = title;
            Expanded = expanded;
        }

        public string Title { get; set; }
        public bool Expanded { get; set; }
        public int JobItems { get; set; }
        /// <summary>
        /// Worked out again on each read: Expanded true gives "collapse" and false gives "expand".
        /// </summary>
        public string StateIcon => Expanded ? "collapse" : "expand";
    }

    // A heading of the terms and conditions over its text.
    public class JobGroupViewModel : JobGroup<JobClassModel>
    {
        public JobGroupViewModel(string title, bool expanded) : base(title, expanded) { }

        /// <summary>
        /// This is set up once for the type, so every reader gets the same five groups, each
        /// holding one section and all starting collapsed. A change made to them is seen by every
        /// later reader.
        /// </summary>
        public static ObservableCollection<JobGroupViewModel> Contents { get; } = new ObservableCollection<JobGroupViewModel>
        {
            new JobGroupViewModel("ثبت نام و حساب کاربری", false)
            {
                new JobClassModel { Description = "<p>برای خرید از فروشگاه باید با <b>ایمیل معتبر</b> ثبت نام کنید.</p><p>نگهداری رمز عبور بر عهده کاربر است و هر خریدی که با حساب شما انجام شود به نام شما ثبت می‌شود.</p>" }
            },
            new JobGroupViewModel("ثبت و پرداخت سفارش", false)
            {
                new JobClassModel { Description = "<p>سفارش پس از <b>پرداخت کامل</b> ثبت می‌شود و تا پیش از پرداخت در فهرست سفارش‌های معلق می‌ماند.</p><p>قیمت‌ها به تومان است و موجودی و حداکثر تعداد هر بازی در سبد خرید رعایت می‌شود.</p>" }
            },
            new JobGroupViewModel("ارسال سفارش", false)
            {
                new JobClassModel { Description = "<p>سفارش‌ها در دو روز کاری پس از پرداخت به پست تحویل داده می‌شوند و <b>شماره مرسوله</b> در تاریخچه سفارشات نمایش داده می‌شود.</p>" }
            },
            new JobGroupViewModel("بازگشت کالا", false)
            {
                new JobClassModel { Description = "<p>بازی‌های پلمب و آسیب ندیده تا <b>هفت روز</b> پس از تحویل پس گرفته می‌شوند؛ هزینه ارسال برگشتی با خریدار است.</p>" }
            },
            new JobGroupViewModel("حریم خصوصی", false)
            {
                new JobClassModel { Description = "<p>اطلاعات و نشانی شما فقط برای ارسال سفارش به کار می‌رود و در اختیار دیگران قرار نمی‌گیرد.</p>" }
            },
        };
    }
}
