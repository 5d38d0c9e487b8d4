using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using obsaTec.Common;
using Core.Views;
using Core.SmartPhone.VideoTalk;
using Core;

namespace obsaTec.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class VideoPhoneTabView : ContentView
  {
    /// <summary>
    /// The camera image and both buttons are declared in XAML, and no handlers are attached here.
    /// </summary>
    public VideoPhoneTabView()
    {
      InitializeComponent();
    }
  }
}
