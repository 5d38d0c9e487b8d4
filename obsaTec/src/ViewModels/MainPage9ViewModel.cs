/*
 * Builds the carousel's five tab view models in a fixed order: guard, exits, temperature,
 * videodomophone and state. It selects the first of them as the current tab. CurrentPage raises a
 * change notification, so the bound view follows whichever tab is selected.
 */
using System.Collections.Generic;
using System.Linq;
using Core;
using obsaTec.CustomLayouts;


namespace obsaTec.ViewModels
{
    public class MainPage9ViewModel : CoreViewModel
    {
        public List<ICarouselViewModel> PageList { get; set; }
        private ICarouselViewModel currentPage;



        public MainPage9ViewModel()
        {
            LoadPages();
            // LoadPages always fills the list, so this picks the guard tab.
            CurrentPage = PageList.FirstOrDefault();
        }

        private void LoadPages()
        {
            PageList = new List<ICarouselViewModel>
            {
                new GuardTabViewModel(),
                new ExitsTabViewModel(),
                new TemperatureTabViewModel(),
                new VideodomophoneTabViewModel(),
                new StateTabViewModel(),
            };
        }

        public ICarouselViewModel CurrentPage
        {
            get
            {
                return currentPage;
            }
            set
            {
                currentPage = value;
                raisePropertyChanged(nameof(CurrentPage));
            }
        }
    }
}
