/*
 * Holds the side menu's commands and turns a menu choice into page navigation through
 * App.Instance. The constructor registers the instance as App.Instance.Menu. PageCommand passes a
 * numeric string to ViewPage, which maps it to a MenuPages value or exits the app. SetMenuPage or
 * OpenMenuPageWithDelay then switches the page on the main thread.
 */
using obsaTec.Database;
using obsaTec.Database.Models;
using obsaTec.Views;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Core;
using Core.Logging;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace obsaTec.ViewModels
{
    public class MenuViewModel : CoreViewModel
    {

        string selectedMenu;

        public string SelectedMenu
        {
            get { return selectedMenu; }
            set
            {
                selectedMenu = value;
                raisePropertyChanged(nameof(SelectedMenu));
            }
        }

        /// <summary>
        /// Each new instance replaces whatever App.Instance.Menu held before.
        /// </summary>
        public MenuViewModel()
        {
            App.Instance.Menu = this;
        }

        public ICommand PageCommand
        {
            get
            {
                return new Command<string>(ViewPage);
            }
        }

        /// <summary>
        /// Back only toggles the menu and always reports the press as handled.
        /// </summary>
        public override bool HandleBackPressed(Page page)
        {
            App.Instance.ToggleMenu();
            return true;
        }

        /// <summary>
        /// The string must be an integer, or Int32.Parse throws. Indices do not follow the enum
        /// order: 0 opens ChooseDevice, 1 opens MainPage and 9 exits; values above 9 do nothing.
        /// </summary>
        void ViewPage(string pageNumber)
        {
            switch (Int32.Parse(pageNumber))
            {
                case 0:
                    SetMenuPage(MenuPages.ChooseDevice);
                    break;
                case 1:
                    SetMenuPage(MenuPages.MainPage);
                    break;
                case 2:
                    SetMenuPage(MenuPages.Temperature);
                    break;
                case 3:
                    SetMenuPage(MenuPages.ControlZone);
                    break;
                case 4:
                    SetMenuPage(MenuPages.AreaControlZone);
                    break;
                case 5:
                    SetMenuPage(MenuPages.Photo);
                    break;
                case 6:
                    SetMenuPage(MenuPages.State);
                    break;
                case 7:
                    SetMenuPage(MenuPages.History);
                    break;
                case 8:
                    SetMenuPage(MenuPages.Settings);
                    break;
                case 9:
                    App.Instance.Exit();
                    break;
                default:
                    break;
            }
        }
        public bool IsServerMode
        {
            get
            {
                return !App.Instance.UseOnlySMS;
            }
        }

        /// <summary>
        /// Returns at once: a background task waits 100 ms, then switches the page on the main
        /// thread, so the caller neither awaits it nor sees a failure.
        /// </summary>
        public void SetMenuPage(MenuPages menu)
        {
            Task.Run(async () =>
            {
                await Task.Delay(100);
                Device.BeginInvokeOnMainThread(async () => await App.Instance.SetMenuPage(menu, false, false));
            });
        }

        /// <summary>
        /// Closes the menu, shows a loading dialog for 1.5 s, then switches the page. The dialog
        /// closes when the using block ends, also on failure, and any exception is logged.
        /// </summary>
        public void OpenMenuPageWithDelay(MenuPages menu)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    App.Instance.CloseMenu();

                    using (UserDialogs.Instance.Loading("Loading data.", null, null, true))
                    {
                        await Task.Delay(1500);
                        await App.Instance.SetMenuPage(menu, false, false);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            });
        }

        /// <summary>
        /// The ordinal values differ from ViewPage's numbering, so a command parameter cannot be
        /// cast to this enum directly.
        /// </summary>
        public enum MenuPages
        {
            MainPage,
            Temperature,
            ChooseDevice,
            ControlZone,
            AreaControlZone,
            Photo,
            State,
            History,
            Settings
        }
    }

}
