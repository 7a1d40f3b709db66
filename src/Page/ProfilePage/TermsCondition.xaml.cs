/*
 * Shows grouped content as collapsible sections. Each build copies the shared group list into a
 * display list where only expanded groups carry their items, and tapping a header flips that
 * group's Expanded flag and rebuilds the list.
 */
using System;
using System.Collections.ObjectModel;
using GalsaNorMobile.Class.DataBase;
using GalsaNorMobile.Class.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Page.ProfilePage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsCondition : ContentPage
    {



        ObservableCollection<JobGroupViewModel> getContents;
        ObservableCollection<JobGroupViewModel> _expandedContent;

        public TermsCondition()
        {
            InitializeComponent();
            getContents = JobGroupViewModel.Contents;
            UpdateListContent();

        }

        void HeaderTapped(object sender, EventArgs args)
        {
            var tappedContent = (JobGroupViewModel)((Button)sender).CommandParameter;
            // The display list holds one copy per source group in the same order, so this index
            // also finds the source group.
            int position = _expandedContent.IndexOf(tappedContent);
            getContents[position].Expanded = !getContents[position].Expanded;

            UpdateListContent();
        }

        void UpdateListContent()
        {
            _expandedContent = new ObservableCollection<JobGroupViewModel>();
            foreach (var group in getContents)
            {
                // JobItems keeps the source item count even when a collapsed copy stays empty.
                var newGroup = new JobGroupViewModel(group.Title, group.Expanded)
                {
                    JobItems = group.Count
                };

                if (group.Expanded)
                {
                    foreach (JobClassModel content in group)
                    {
                        newGroup.Add(content);
                    }
                }

                _expandedContent.Add(newGroup);
            }

            // A new collection replaces the old one on every rebuild.
            MyListView.ItemsSource = _expandedContent;
        }
    }
}
