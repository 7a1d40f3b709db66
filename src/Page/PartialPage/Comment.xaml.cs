using System;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using GalsaNor.Services;
using GalsaNor.ViewModel;

//کد های تغییر کرده در این کنترلر مربوط به نظرات است و همچنین تمام رخداد های صفحه نظر ردرخونیم
namespace GalsaNor.Page.PartialPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Comment : ContentPage
    {//ایجاد لیست از کلاس نظرات
        public List<ProductCommentViewModel> Comments { get; set; } = new List<ProductCommentViewModel>();
        public Comment()
        {
            InitializeComponent();
        }
        //رخدادی که لیست نظرات در حال بارگزاری می باشد به لیست انتساب می یابد
        protected override async void OnAppearing()
        {
            // Clearing the context first makes the page rebind to the new list. A plain List
            // raises no change events, so the view only picks up new data through a fresh
            // BindingContext.
            BindingContext = null;
			//فراخوانی به دیتابیس
            Comments = await BLL.GetListProductComment();
            BindingContext = Comments;
            // The empty-state label shows only when the fetched list has no comments.
            LblCounter.IsVisible = Comments.Count == 0;
        }
        //رخداد حذف فعالیت یک نظر
        async void BtnDelAll_Clicked(System.Object sender, System.EventArgs e)
        {      
            Button bt = sender as Button;
            // CommandParameter carries the comment id as text. decimal.Parse throws if it is not
            // numeric.
            decimal Id = decimal.Parse(bt.CommandParameter.ToString());
            bool answer = await DisplayAlert("توجه!", "آیا مایل به حذف نظر هستید؟", "بله", "خیر");
            if (answer)
            {//فراخوننی به دیتابیس و نمایش پیام های مربوطه
                MessagePage Ret = await BLL.DeleteProductComment(Id);
                if (Ret.Status)
                {
                    // Re-runs the full load so the deleted comment disappears from the list
                    // fetched from the service.
                    OnAppearing();
                }
                else
                {
                    await DisplayAlert(Ret.Title, Ret.Body, "تایید");
                }
            }
        }
        private void BtnDelAll_Clicked_1(object sender, System.EventArgs e)
        {

        }
    }
}
