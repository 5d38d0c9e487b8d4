/*
 * Shows the item list sized to fit its rows, lets a tap mark an item as shown on main, and tells
 * the view model when the page hides.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using obsaTec.Views;
using obsaTec.ViewModels;
using obsaTec.Helpers;
using obsaTec.Views.Components;

namespace obsaTec.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ItemsPage : BasicObsaTecPage
	{
		ItemsViewModel viewModel;

		public ItemsPage()
		{
			InitializeComponent();

			BindingContext = viewModel = new ItemsViewModel();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Height is row height times item count, so 5 items at 40 gives 200; it is set again
			// only when the page reappears.
			ItemsListView.HeightRequest = ItemsListView.RowHeight * (BindingContext as ItemsViewModel).Items.Count;
		}

		void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
		{
			// Clearing the selection below fires this handler again with null, which returns here.
			var item = args.SelectedItem as NotifiedItem;
			if (item == null)
				return;

			(BindingContext as ItemsViewModel).SetShownOnMain(item);

			// Manually deselect item
			ItemsListView.SelectedItem = null;
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			var model = BindingContext as ItemsViewModel;
			model.OnDisappearing();
		}
	}
}
