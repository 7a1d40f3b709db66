/*
 * Lets the user write and send a ticket, and shows a list of job groups whose headers expand and
 * collapse. Each time the page appears it loads ticket categories from BLL, takes the shared
 * job-group collection, rebuilds the displayed list and clears the form. Tapping a header flips
 * that group's Expanded flag in the shared source and rebuilds the list. Sending checks the form,
 * asks for confirmation and saves through BLL; on success it hides the form panel and reruns the
 * appearance logic.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Linq;
using GalsaNorMobile.Class.ViewModel;
using Xamarin.Forms.Xaml;
using GalsaNor.Services;
using GalsaNor.ViewModel;

namespace GalsaNor.Page.PartialPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Ticket : ContentPage
    {
        /// <summary>
        /// Source groups taken from the static JobGroupViewModel2.Contents; their Expanded flags
        /// persist across rebuilds.
        /// </summary>
        private ObservableCollection<JobGroupViewModel2> getContents;
        /// <summary>
        /// Display copy rebuilt by UpdateListContent, with one item per source group in the same
        /// order, so an index here matches the same index in getContents.
        /// </summary>
        private ObservableCollection<JobGroupViewModel2> _expandedContent;

        public Ticket()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            BindingContext = null;
            List<TicketCategorieViewModel> Categories = await BLL.GetListTicketCategorie();
            TxtIdTicketCategorie.ItemsSource = Categories;
            getContents = JobGroupViewModel2.Contents;
            UpdateListContent();
            TxtBody.Text = "";
            TxtTitle.Text = "";
            TxtIdTicketCategorie.SelectedIndex = -1;
            LblCounter.IsVisible = getContents.Count == 0;
        }
        private void HeaderTapped(object sender, System.EventArgs args)
        {
            // CommandParameter holds the display item, so its position gives the matching source
            // group.
            var index = this._expandedContent.IndexOf((JobGroupViewModel2)((Button)sender).CommandParameter);
            getContents[index].Expanded = !getContents[index].Expanded;
            UpdateListContent();
        }

        /// <summary>
        /// Creates list content via duplicating getContents, and expanded content as well.
        /// The expanded content will contain all the items where Expanded flag is set to true.
        /// </summary>
        private void UpdateListContent()
        {
            _expandedContent = new ObservableCollection<JobGroupViewModel2>();
            foreach (JobGroupViewModel2 content in getContents)
            {
                // JobItems keeps the full child count, so a collapsed header can still show it
                // while holding no children.
                var item = new JobGroupViewModel2(content.Title, content.Expanded)
                {
                    JobItems = content.Count,
                };
                if (content.Expanded)
                {
                    foreach (JobClassModel2 contentItem in content)
                    {
                        item.Add(contentItem);
                    }
                }
                this._expandedContent.Add(item);
            }
            // A new collection is assigned on each rebuild, so the list view binds to the fresh
            // copy.
            MyListView.ItemsSource = _expandedContent;
        }

        private void BtnPanAdd_Clicked(object sender, EventArgs e)
        {
            PanAdress.IsVisible = !PanAdress.IsVisible;
            // The counter label and the form panel toggle opposite each other.
            LblCounter.IsVisible = !PanAdress.IsVisible;
        }

        private async void BtnSend_Clicked(object sender, EventArgs e)
        {
            // A title, a body and a selected category are all required before anything is sent.
            if (string.IsNullOrWhiteSpace(TxtTitle.Text) || string.IsNullOrWhiteSpace(TxtBody.Text) || TxtIdTicketCategorie.SelectedItem == null)
            {
                await DisplayAlert("توجه!", "اطلاعات فرم را وارد کنید", "تایید");
            }
            else
            {
                bool answer = await DisplayAlert("توجه!", "آیا مایل به ثبت تیکت هستید؟", "بله", "خیر");
                if (answer)
                {
                    TicketCategorieViewModel mdl = TxtIdTicketCategorie.SelectedItem as TicketCategorieViewModel;
                    bool Ret = await BLL.TicketSave(TxtBody.Text, TxtTitle.Text, mdl.Id);
                    if (Ret)
                    {
                        await DisplayAlert("موفق", "تیکت شما با موفقیت ارسال شد", "تایید");
                        PanAdress.IsVisible = false;
                        // Called directly to reload categories, rebuild the list and reset the
                        // form fields after a successful send.
                        OnAppearing();
                    }
                    else
                    {
                        await DisplayAlert("خطا", "خطا در ارسال تیکت", "تایید");
                    }
                }
            }
        }
    }
}
