/*
 * Shows an event journal through a view model set as the binding context, reloading it each time
 * the page appears. A toolbar button runs the view model's clear command, and a tapped row is
 * handed to the view model before its selection is reset.
 */
using System;
using obsaTec.ViewModels;
using Xamarin.Forms;

namespace obsaTec.Views
{
    public partial class EventJournalPage : BasicObsaTecPage
    {
        EventJournalViewModel viewModel;

        public EventJournalPage()
        {
            InitializeComponent();
            BindingContext = viewModel = new EventJournalViewModel();
        }

        public override void SetToolbarRightButton()
        {
            SetToolbarRightButton(Core.TranslateCommon.GetString("ClearHistory"), "trash", () => {
                (this.BindingContext as EventJournalViewModel).ClearCommand.Execute(null);
            });
        }

        protected override void OnAppearing()
        {
            (this.BindingContext as EventJournalViewModel).Init();
            // Height is row height times event count, but at least 400; e.g. 40×5=200 gives 400,
            // 40×20 gives 800.
            ItemsListView.HeightRequest = ItemsListView.RowHeight * ((EventJournalViewModel)BindingContext).EventsList.Count < 400 ? 400 : ItemsListView.RowHeight * ((EventJournalViewModel)BindingContext).EventsList.Count;

            base.OnAppearing();
        }

        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (!(e.SelectedItem is Models.JournalEvent journalEvent))
                return;

            (this.BindingContext as EventJournalViewModel).EventSelected(journalEvent);

            // Resetting lets the same row raise selection again on a later tap.
            ItemsListView.SelectedItem = null;
        }
    }
}
