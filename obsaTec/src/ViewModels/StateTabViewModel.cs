/*
 * A minimal carousel tab: a translated "State" title and a new StateTabView each time View is
 * read.
 */
using Core;
using obsaTec.CustomLayouts;
using obsaTec.Views;
using Xamarin.Forms;

namespace obsaTec.ViewModels
{
    public class StateTabViewModel : CoreViewModel, ICarouselViewModel
    {
        public readonly string Title = TranslateCommon.GetString("State");

        public ContentView View => new StateTabView();
    }
}
