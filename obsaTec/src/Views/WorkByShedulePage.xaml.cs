/*
 * Code-behind for the schedule page; its constructor just loads the XAML-defined layout.
 */
using Core;
using obsaTec.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Views
{
    public partial class WorkByShedulePage : BasicObsaTecPage
    {
        public WorkByShedulePage()
        {
            InitializeComponent();

            
        }


    }
}
