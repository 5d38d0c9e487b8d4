/*
 * A tab content view whose layout comes entirely from its XAML, loaded by InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Core.Views;
using Core;

namespace obsaTec.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class VideoPhoneTabView : ContentView
  {
    public VideoPhoneTabView()
    {
      InitializeComponent();
    }
  }
}
