/*
 * Slides the page content 180 units up over 250 ms while the region picker's search entry has
 * focus, and back to the top when focus leaves; the handlers are attached on appearing and
 * detached on disappearing.
 */
using obsaTec.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class RegistrationPage : BasicObsaTecPage
  {
    public RegistrationPage()
    {
      InitializeComponent();
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();

      // Paired with the removals in OnDisappearing, so repeated appearances never stack duplicate
      // handlers.
      RegionPicker.SearchEntry.Focused += OnFocused;
      RegionPicker.SearchEntry.Unfocused += OnUnfocused;
    }

    void OnFocused(object sender, FocusEventArgs e)
    {
      var viewToMove = Content;
      // Only Y changes; the current width and height are reused, so the content moves without
      // resizing.
      viewToMove.LayoutTo(new Rectangle(
           0,
           -180,
           viewToMove.Bounds.Width,
           viewToMove.Bounds.Height),
       250);
    }

    void OnUnfocused(object sender, FocusEventArgs e)
    {
      var viewToMove = Content;

      // Y = 0 restores the resting layout position.
      viewToMove.LayoutTo(new Rectangle(
          0,
          0,
          viewToMove.Bounds.Width,
          viewToMove.Bounds.Height),
      250);
    }

    protected override void OnDisappearing()
    {
      base.OnDisappearing();

      RegionPicker.SearchEntry.Focused -= OnFocused;
      RegionPicker.SearchEntry.Unfocused -= OnUnfocused;
    }
  }
}
