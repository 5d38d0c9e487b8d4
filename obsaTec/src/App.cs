/*
 * Sets up and runs the Xamarin.Forms application object. At construction it registers page and
 * view-model pairs, loads the main device's phone numbers and ids into static fields, saves a
 * default account on first run, and shows the start page inside a navigation page. Later
 * navigation either replaces the whole MainPage (SetRootPage, GoToRegister) or swaps only the
 * Detail of one master-detail page, which the first SetMenuPage call creates with the menu as
 * Master. Static device fields are read when CreateMenuDetail initialises view models, so
 * GetMainDeviceData must run before menu pages are built. Lifecycle overrides set the notification
 * service's background flag, raise Sleeping and Resuming, and on resume can push a login page.
 */
using Xam.Forms.Labs.Mvvm;
using obsaTec.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using Xamarin.Forms;
using obsaTec.Database;
using obsaTec.Database.Models;
using obsaTec.Services;
using Xam.Forms.Labs.Services;
using obsaTec.Helpers;
using obsaTec.Views;
using Core.Views;
using Core;
using Core.Data;
using Core.Models;
using obsaTec.Models;
using Core.Services;
using obsaTec.Models.Enums;
using Device = Xamarin.Forms.Device;

namespace obsaTec
{
    public class App : Xamarin.Forms.Application
    {
        /// <summary>
        /// The instance returned by Instance. It is assigned first in the constructor and is null
        /// before an App exists.
        /// </summary>
        private static App instance;
        /// <summary>
        /// The navigation page currently shown, either as MainPage or as the master-detail Detail.
        /// SetRootPage, GoToRegister and SetMenuPage replace it; GoToDeviceRegister pushes onto it.
        /// </summary>
        NavigationPage Nav;
        /// <summary>
        /// Created lazily by the first SetMenuPage call and reused after that. Exit clears it so
        /// that the next SetMenuPage builds a new master-detail page.
        /// </summary>
        MasterDetailPage master;

        #region Генеральные параметры приложения

        /// <summary>
        /// Ширина экрана
        /// </summary>
        public static double ScreenWidth { get; set; }
        /// <summary>
        /// Высота экрана
        /// </summary>
        public static double ScreenHeight { get; set; }
        /// <summary>
        /// ID выбранного устройства.
        /// </summary>
        public static int _deviceId;

        /// <summary>
        /// Set by GetMainDeviceData: true on Android, and on any platform while UseOnlySMS is
        /// false. For example, iOS with UseOnlySMS false gives true, and iOS with UseOnlySMS true
        /// gives false.
        /// </summary>
        internal static bool PlatformIsAndroid;

        /// <summary>
        /// Chooses the device whose numbers and ids fill the static fields. The device marked as
        /// main is used first, then any device from DataHelper. When neither exists, default values
        /// are used instead.
        /// </summary>
        public static void GetMainDeviceData()
        {
            var d = DataHelper.Instance.GetMainDevice();

            if (d == null)
            {
                // No main device exists, so a random one is taken and flagged IsMain on the
                // object. This method does not save that flag.
                var r = DataHelper.Instance.GetRandomDevice();

                if (r == null)
                {
                    // No device is stored at all: the phone numbers are emptied and _deviceId
                    // falls back to 1. The early return leaves AdditionalDevicePhoneNumber,
                    // _deviceServerId and PlatformIsAndroid unchanged.
                    PhoneBalanceCodeNumber = "";
                    DevicePhoneNumber = "";
                    _deviceId = 1;
                    return;
                }

                d = r;
                d.IsMain = true;
            }
            
            PhoneBalanceCodeNumber = d.MainBalanceCode;
            DevicePhoneNumber = d.MainSim;
            AdditionalDevicePhoneNumber = d.AdditionalSim;
            _deviceId = d.Id;
            _deviceServerId = d.DeviceId;
            // Reads Instance.UseOnlySMS, so Instance must already be set; the constructor assigns
            // it before calling this method.
            PlatformIsAndroid =
                Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android
                || !Instance.UseOnlySMS;
        }

        /// <summary>
        /// The selected device's DeviceId, as opposed to its local Id kept in _deviceId. It stays 0
        /// until a device is found.
        /// </summary>
        public static int _deviceServerId = 0;
        public MenuViewModel Menu { get; set; }
        /// <summary>
        /// Created in the constructor only when UseOnlySMS is false at that point; otherwise it
        /// stays null.
        /// </summary>
        public SocketHelper SocketHelper { get; private set; }
        public static App Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Основной номер SIM-карты
        /// </summary>
        /// <remarks>
        /// Для APN-запросов
        /// </remarks>
        public static string DevicePhoneNumber { get; set; }

        /// <summary>
        /// Дополнительный номер SIM-карты
        /// </summary>
        /// <remarks>
        /// Для SMS-команд
        /// </remarks>
        public static string AdditionalDevicePhoneNumber { get; set; }

        /// <summary>
        /// Номер для проверки баланса
        /// </summary>
        public static string PhoneBalanceCodeNumber { get; set; }

        /// <summary>
        /// Пароль от устройства
        /// </summary>
        /// <remarks>
        /// Будет указан на странице входа в устройство если нужно
        /// </remarks>
        public static string PhonePassword { get; set; }

        /// <summary>
        /// Тут содержатся уже заполненные данные по SIM-картам
        /// Баланса, тарифам и т.п.
        /// </summary>
        public static List<SimInfo> SimList { get; set; }

        /// <summary>
        /// Спрашивать ли пароль при входе
        /// </summary>
        public static bool IsDevicePasswordShow { get; set; }

        /// <summary>
        /// Словарь услуг, предоставляемых сервером
        /// </summary>
        public static Dictionary<string, string> ErrorDictionary { get; set; }
        /// <summary>
        /// Возвращает страницы, которые необходимо инициализировать перед началом работы
        /// </summary>
        /// <remarks>
        /// Т.е. данные грузим перед использованием
        /// </remarks>
        /// <param name="pageType"></param>
        /// <returns></returns>
        public async Task<Page> CreateMenuDetail(MenuViewModel.MenuPages pageType, bool start = false, bool afterLogin = false)
        {
            // Each case builds the registered page for a view model. The Init lambdas read the
            // static _deviceId when the page is created, so a page shows whichever device was
            // selected at that moment. A null result makes SetMenuPage return without changing
            // anything.
            switch (pageType)
            {
                case MenuViewModel.MenuPages.MainPage:
                        return ViewFactory.CreatePage<MainPageViewModel>((vm, v) => vm.Init(_deviceId));
                case MenuViewModel.MenuPages.ChooseDevice:
                    // The device chooser receives ErrorDictionary instead of a device id.
                    return ViewFactory.CreatePage<SelectDeviceViewModel>((m, v) => { m.Init(ErrorDictionary); });
                case MenuViewModel.MenuPages.Temperature:
                    return ViewFactory.CreatePage<TemperatureViewModule>((m, v) => { m.Init(_deviceId); });
                case MenuViewModel.MenuPages.ControlZone:
                    return ViewFactory.CreatePage<ControlZoneViewModel>((m, v) => { m.Init(_deviceId); });
                case MenuViewModel.MenuPages.AreaControlZone:
                    return ViewFactory.CreatePage<CommandAreasViewModel>((m, v) => { m.Init(_deviceId); });
                case MenuViewModel.MenuPages.Photo:
                    // Photo and History pages are created without any Init call.
                    return ViewFactory.CreatePage<PhotoViewModel>();
                case MenuViewModel.MenuPages.State:
                    return ViewFactory.CreatePage<DeviceStateViewModel>((m, v) => { m.Init(_deviceId); });
                case MenuViewModel.MenuPages.History:
                    return ViewFactory.CreatePage<EventJournalViewModel>();
                case MenuViewModel.MenuPages.Settings:
                    // Settings are always opened with the ObsaTecSix device type, whatever
                    // device is selected.
                    return ViewFactory.CreatePage<SettingsViewModel>((m, v) => { m.Init(_deviceId, DeviceType.ObsaTecSix); });
                default:
                    return null;
            }
        }
        /// <summary>
        /// The current navigation stack. After SetMenuPage it is the Detail's stack, not the
        /// menu's.
        /// </summary>
        public NavigationPage Navigation
        {
            get { return Nav; }
        }
        /// <summary>
        /// Updated at the end of each SetMenuPage call with the page that was requested.
        /// </summary>
        public MenuViewModel.MenuPages CurrentPage { get; set; }

        public bool isAfterLogin = true;

        /// <summary>
        /// Если запуск программы от SMS, то выбираем ТОЛЬКО SMS передачу
        /// </summary>
        public bool UseOnlySMS;

        #endregion

        /// <summary>
        /// Replaced in the constructor by the stored account, which may be null. ChangeSIM writes
        /// to this object and saves it.
        /// </summary>
        public AccountInformation acc = new AccountInformation();

        /// <summary>
        /// Выбранная на устройстве SIM — карта. 0: первая симка видима, 1 — вторая видима, 2 — симки не видны.
        /// </summary>
        public static int SimNumber = 0;

        /// <summary>
        /// The order of steps matters. instance is set before GetMainDeviceData, which reads
        /// Instance. String resources and view registrations are set up before SetRootPage asks
        /// ViewFactory for the start page.
        /// </summary>
        public App()
        {
            instance = this;
            Config.Init();
            TranslateCommon.SetResources(new ResourceManager("obsaTec.Styles.ResourceStrings", typeof(App).GetTypeInfo()?.Assembly));
            RegisterMVVM();
            GetMainDeviceData();
            if (!UseOnlySMS)
                SocketHelper = new SocketHelper();

            // On first run no user is stored, so a default phone password of "0000" and an empty
            // account are saved; IsDevicePasswordShow then keeps its default of false. Otherwise
            // the stored user's password and protection flag are loaded.
            var user = DataManager<AspNetUsers>.Instance.GetAllEntries().FirstOrDefault();
            if (user == null)
            {
                PhonePassword = "0000";
                var account = new AccountInformation
                {
                    UserName = "",
                    Password = "",
                    PhoneNumber = "",
                    Region = "",
                    PhonePassword = PhonePassword,
                    IsUserRemembered = false,
                    IsSecuredByPhonePassword = false
                };
                DataHelper.Instance.SaveAccountInformation(account);
            }
            else
            {
                PhonePassword = user.PhonePassword;
                IsDevicePasswordShow = user.IsSecuredByPhonePassword;
            }

            // The start page becomes the root, wrapped in a navigation page with a transparent
            // bar.
            SetRootPage<StartViewModel>();

            acc = DataHelper.Instance.GetAccountInformation();
            // SimNumber becomes -1 when no account information is stored, or the saved SelectedSim
            // otherwise.
            if (acc == null)
            {
                SimNumber = -1;
                return;
            }
            SimNumber = acc.SelectedSim;
        }

        /// <summary>
        /// Saves the chosen SIM in the account record. The static SimNumber is not updated here.
        /// </summary>
        public void ChangeSIM(int simId)
        {
            this.acc.SelectedSim = simId;
            DataHelper.Instance.SaveAccountInformation(this.acc);
        }

        /// <summary>
        /// Старт приложения без логина (как аноним)
        /// </summary>
        public async Task StartAppWithoutLoginProcess()
        {
            // Enters the master-detail layout with the main page as Detail.
            await SetMenuPage(MenuViewModel.MenuPages.MainPage, start: true);
        }

        public async Task StartAppIfSyncError()
        {
            // After a sync error the user lands on device selection, still inside the
            // master-detail layout.
            await SetMenuPage(MenuViewModel.MenuPages.ChooseDevice, start: true);
        }

        /// <summary>
        /// Если выходим из программы, то переходим на страницу авторизации
        /// </summary>
        public void Exit()
        {
            // Clearing master first means a later SetMenuPage builds a new master-detail page
            // instead of swapping the Detail of one that is no longer shown.
            master = null;
            SetRootPage(new AuthoriseViewModel());
        }

        /// <summary>
        /// Регистрирует связи страниц и моделей представлений
        /// </summary>
        protected void RegisterMVVM()
        {
            // Each call links a page type to its view-model type, so ViewFactory.CreatePage for
            // that view model can build the page. Any view model used elsewhere in this class must
            // be listed here.
            ViewFactory.Register<AuthorisePage, AuthoriseViewModel>();
            ViewFactory.Register<RegistrationPage, RegistrationViewModel>();
            ViewFactory.Register<PrivacyPage, PrivacyViewModel>();
            ViewFactory.Register<ItemsPage, ItemsViewModel>();
            ViewFactory.Register<MenuPage, MenuViewModel>();
            ViewFactory.Register<Views.MainPage, MainPageViewModel>();
            ViewFactory.Register<StartPage, StartViewModel>();
            ViewFactory.Register<LoginPage, LoginViewModel>();
            ViewFactory.Register<DeviceRegisterPage, DeviceRegisterViewModel>();
            ViewFactory.Register<AddOrEditDevicePage, AddOrEditDeviceViewModel>();
            ViewFactory.Register<PowerPage, PowerViewModel>();
            ViewFactory.Register<WiredInputPage, WiredInputViewModel>();
            ViewFactory.Register<ExitPage, ExitViewModel>();
            ViewFactory.Register<UnwiredInputPage, UnwiredInputViewModel>();
            ViewFactory.Register<TermoSensorPage, TermoSensorViewModel>();
            ViewFactory.Register<CommandAreasPage, CommandAreasViewModel>();
            ViewFactory.Register<SelectDevicePage, SelectDeviceViewModel>();
            ViewFactory.Register<TemperaturePage, TemperatureViewModule>();
            ViewFactory.Register<EventJournalPage, EventJournalViewModel>();
            ViewFactory.Register<ControlZonePage, ControlZoneViewModel>();
            ViewFactory.Register<SettingsPage, SettingsViewModel>();
            ViewFactory.Register<DeviceStatePage, DeviceStateViewModel>();
            ViewFactory.Register<CommonParameterPage, CommonParameterViewModel>();
            ViewFactory.Register<GeneralSettingsPage, GeneralSettingsViewModel>();
            ViewFactory.Register<UnwiredInputsPage, UnwiredInputsViewModel>();
            ViewFactory.Register<AtGuardOnSettingsPage, AtGuardOnSettingsViewModel>();
            ViewFactory.Register<AtGuardOffSettingsPage, AtGuardOffSettingsViewModel>();
            ViewFactory.Register<WiredInputsPage, WiredInputsViewModel>();
            ViewFactory.Register<WiredInputDetailsPage, WiredInputDetailsViewModel>();
            ViewFactory.Register<TermoSensorsPage, TermoSensorsViewModel>();
            ViewFactory.Register<TermoSensorDetailPage, TermoSensorDetailViewModel>();
            ViewFactory.Register<UnwiredInputDetailPage, UnwiredInputDetailsViewModel>();
            ViewFactory.Register<DailyTemperatureShedulePage, DailyTemperatureSheduleViewModel>();
            ViewFactory.Register<WorkByShedulePage, WorkBySheduleViewModel>();
            ViewFactory.Register<SheduleForExitPage, SheduleForExitViewModel>();
            ViewFactory.Register<EditTempSensorSchedulePage, EditTempSensorScheduleViewModel>();
            ViewFactory.Register<PhotoPage, PhotoViewModel>();
            ViewFactory.Register<DailyShedulePage, DailySheduleViewModel>();
            ViewFactory.Register<GuardTabPage, GuardTabViewModel>();
            ViewFactory.Register<ExitsTabPage, ExitsTabViewModel>();
            ViewFactory.Register<TemperatureTabPage, TemperatureTabViewModel>();
            ViewFactory.Register<StateTabPage, StateTabViewModel>();
            ViewFactory.Register<VideodomophoneTabPage, VideodomophoneTabViewModel>();
            ViewFactory.Register<MainPage9, MainPage9ViewModel>();
        }

        /// <summary>
        /// Устанавливает главную страницу приложения
        /// </summary>
        /// <param name="vm"></param>
        void SetRootPage<T>(T vm = null) where T : ViewModel
        {
            // Builds the page in one of three ways: from the type alone when vm is null, from
            // stored account data for the login screen, or around the given view model.
            Page newPage = new Page();
            if (vm == null)
                newPage = ViewFactory.CreatePage<T>();
            else if (vm is AuthoriseViewModel)
            {
                // When no account is stored, an empty one is passed so the login screen still gets
                // a non-null account.
                var acc = DataHelper.Instance.GetAccountInformation() ?? new AccountInformation
                {
                    UserName = "",
                    Password = "",
                    IsUserRemembered = false,
                };
                var user = acc;
                newPage = ViewFactory.CreatePage<AuthoriseViewModel>((v, p) => v.Init(user, false, true));
            }
            else
            {
                newPage = ViewFactory.CreatePage<T>(vm);
            }
            // The new navigation page replaces MainPage entirely. The master field is kept, so
            // only Exit makes the next menu call rebuild it.
            Nav = new ExtendedNavigationPage(newPage);
            Nav.BarBackgroundColor = Color.Transparent;
            MainPage = Nav;
        }

        public void GoToDeviceRegister()
        {
            // The register page is pushed onto the current stack without awaiting, so in menu mode
            // it goes onto the Detail stack.
            var registerPage = ViewFactory.CreatePage<DeviceRegisterViewModel>((vm, v) => { vm.Init(true); });
            Navigation.PushAsync(registerPage);
        }

        public void GoToRegister()
        {
            // Replaces the root with the registration page. Unlike SetRootPage, this does not set
            // a transparent bar color.
            var newPage = ViewFactory.CreatePage<RegistrationViewModel>();
            Nav = new ExtendedNavigationPage(newPage);
            MainPage = Nav;
        }
        /// <summary>
        /// Создает страницу меню
        /// </summary>
        /// <param name="pageType"></param>
        /// <param name="start"></param>
        /// <param name="afterLogin"></param>
        public async Task SetMenuPage(MenuViewModel.MenuPages pageType, bool start = false, bool afterLogin = false)
        {
            Page page = null;
            // start and afterLogin are passed through to CreateMenuDetail. A null page, for a menu
            // entry with no case, ends the call.
            var newDetailPage = await CreateMenuDetail(pageType, start, afterLogin);
            if (newDetailPage == null)
                return;
            // Marks the page as the root of its menu stack.
            if (newDetailPage is Views.BasicObsaTecPage)
                ((newDetailPage as Views.BasicObsaTecPage)).IsRootMenuPage = true;

            Nav = new ExtendedNavigationPage(newDetailPage);
            page = Nav;
            Nav.BarBackgroundColor = Color.Transparent;

            // The first call creates the master-detail page with the menu as Master, swipe
            // disabled and the menu closed. Later calls only swap the Detail and close the menu.
            if (master == null)
            {
                master = new ExtendedMasterDetailPage
                {
                    Master = ViewFactory.CreatePage<MenuViewModel>(),
                    Detail = page,
                    IsPresented = false,
                    EnableSwipe = false
                };

                // Opening the menu clears the menu's highlighted entry.
                master.IsPresentedChanged += delegate
                {
                    if (master.IsPresented)
                    {
                        ((MenuPage)master.Master).CleanSelection();
                    }
                };

                // The MainPage assignment is posted to the main thread, so this method continues
                // and returns before the master-detail page is actually shown.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainPage = master;
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    master.Detail = page;
                    master.IsPresented = false;
                });
            }
            // The menu receives the enum name, for example "MainPage" or "Settings", as its
            // selected entry.
            if (master.Master is MenuPage)
                (master.Master as MenuPage).SelectedMenu = pageType.ToString();
            CurrentPage = pageType;
        }

        /// <summary>
        /// Открытие меню
        /// </summary>
        public void OpenMenu()
        {
            // Does nothing before the first SetMenuPage call or after Exit, because master is null
            // then.
            if (master != null)
            {
                master.IsPresented = true;
            }
        }

        /// <summary>
        /// Показать или спрятать меню
        /// </summary>
        /// <remarks>
        /// Не используется
        /// </remarks>
        public void ToggleMenu()
        {
            if (master != null && !master.IsPresented)
            {
                master.IsPresented = false;
            }
        }

        /// <summary>
        /// Does nothing while no master-detail page exists.
        /// </summary>
        public void CloseMenu()
        {
            if (master != null)
                master.IsPresented = false;
        }

        public void NewRootPage<T>(T vm = null) where T : ViewModel
        {
            // Builds the new root through the vm == null branch of SetRootPage, which is
            // ViewFactory.CreatePage<T>.
            SetRootPage<T>();
        }

        /// <summary>
        /// Сообщает - показано ли меню
        /// </summary>
        public bool IsMenuShown
        {
            get
            {
                // False whenever no master-detail page exists.
                return master != null && master.IsPresented;
            }
        }
        public event EventHandler Sleeping;
        public event EventHandler Resuming;

        protected override void OnStart()
        {
            // при старте, т.к. сработает resume, ставим все как надо
            var notifyService = DependencyService.Get<INotificationService>();
            // Each notification-service access is guarded, because DependencyService may have no
            // implementation registered.
            if (notifyService != null)
                notifyService.AppIsInBackground = false;
        }

        /// <summary>
        /// Time of day at which the app last went to sleep, recorded by OnSleep.
        /// </summary>
        TimeSpan startSleeping { get; set; }

        protected override void OnSleep()
        {
            // Subscribers are notified before the background flag is set.
            Sleeping?.Invoke(this, new EventArgs());
            var notifyService = DependencyService.Get<INotificationService>();
            startSleeping = DateTime.Now.TimeOfDay;
            if (notifyService != null)
                notifyService.AppIsInBackground = true;
        }

        protected override void OnResume()
        {
            var time = DateTime.Now.TimeOfDay.Subtract(startSleeping);
            // When the device password is enabled and the menu layout is showing, the login page
            // is pushed through the view model of the Detail's current page. The cast chain
            // expects the extended master-detail and navigation pages and a CoreViewModel binding
            // context.
            if (IsDevicePasswordShow && MainPage is MasterDetailPage)
                (((((MainPage as ExtendedMasterDetailPage)
                                .Detail as ExtendedNavigationPage)
                                .CurrentPage).BindingContext) as CoreViewModel)
                                .Navigation.PushAsync<LoginViewModel>((vm, v) => { vm.Init(); }, true);
            var notifyService = DependencyService.Get<INotificationService>();
            if (notifyService != null)
                notifyService.AppIsInBackground = false;
            // Subscribers are notified after the login push and after the background flag is
            // cleared.
            Resuming?.Invoke(this, new EventArgs());
        }
    }
}
