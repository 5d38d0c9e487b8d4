using Core;
using obsaTec.Styles;
using obsaTec.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectDevicePage : BasicObsaTecPage
	{
		public SelectDevicePage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Hands a tapped NotifiedDevice to the view model; other selections, including the null
		/// raised when selection is cleared, are ignored.
		/// </summary>
		void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
		{
			var item = args.SelectedItem as Helpers.NotifiedDevice;
			if (item == null)
			{
				return;
			}
			(BindingContext as SelectDeviceViewModel).SelectDevice(item);
			// Clearing the selection lets the same row be tapped again.
			list.SelectedItem = null;
		}

		private void DeleteClicked(object sender, System.EventArgs e)
		{
			var btn = sender as Core.Views.ExtendedButton;
			// The button's CommandParameter holds the device of its row.
			var item = btn.CommandParameter as Helpers.NotifiedDevice;
			var vm = BindingContext as SelectDeviceViewModel;
			vm.Delete(item);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			IsMenuPage = true;
			var vm = BindingContext as SelectDeviceViewModel;
			vm.OnAppearing();
			if (Device.RuntimePlatform != Device.iOS)
			{
				// Sizes the list to fit all rows, e.g. 5 devices at row height 60 gives 300.
				this.list.HeightRequest = this.list.RowHeight * (vm as SelectDeviceViewModel).DevicesList.Count;
			}
		}
	}
}
