/*
 * Loads the video phone page from its XAML and sets its title to "VideoPhone".
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VideodomophoneTabPage :  BasicObsaTecPage
    {
		

		public VideodomophoneTabPage()
        {
			InitializeComponent ();
            Title = "VideoPhone";
        }


	}
}
