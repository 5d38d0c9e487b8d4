/*
 * Xamarin.Forms page whose layout comes from its XAML, compiled at build time, and whose
 * constructor only loads it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using obsaTec.Views.Components;
using Core.Models;
using AutoMapper;
using obsaTec.ViewModels;

namespace obsaTec.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SheduleForExitPage : BasicObsaTecPage
    {
        public SheduleForExitPage()
        {
            // Creates the XAML-declared elements; any code touching named controls must come after
            // this call.
            InitializeComponent();
        }
    }
}
