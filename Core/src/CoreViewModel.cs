/*
 * Supplies a shared base view model that screens inherit for busy and title state, cached
 * commands, and static helpers for localized alerts, prompts and action sheets. Every dialog text
 * passes through L, which asks a registered translator first and then falls back to
 * TranslateCommon. A static flag records when a dialog is open, and it is shared by every view
 * model. Network failures reach callers as a NoNetworkException thrown by CheckNoNetworkError.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Acr.UserDialogs;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xam.Forms.Labs.Mvvm;
using Core.Exceptions;
using Core.Services;
using System.Runtime.CompilerServices;

namespace Core
{
    public class CoreViewModel : ViewModel
    {

        protected bool isButtonClicked = false;
        /// <summary>
        /// Static, so one flag covers every view model; the dialog helpers below set it before
        /// showing a dialog and clear it afterwards.
        /// </summary>
        public static bool alertOrPromptIsDisplaying = false;
        protected readonly IRealtimeService _realtimeService;
        private bool isBusy;

        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        #region PropertyChanged

        static ITranslate _translator;


        /// <summary>
        /// The translator is static and used by L for every instance; until it is set, L uses
        /// TranslateCommon only.
        /// </summary>
        public static void SetTranslator(ITranslate translator)
        {
            _translator = translator;
        }
        #endregion
        protected Object buttonLock = new object();

        private string _Title;

        /// <summary>
        /// Holds one command per calling property name, filled lazily by the GetCommand overloads.
        /// </summary>
        protected Dictionary<string, Command> commands = new Dictionary<string, Command>();

        public CoreViewModel()
        {
        }

        #region Utility

        public virtual void Refresh()
        {
        }

        public virtual bool CanClose()
        {
            return true;
        }

        public virtual bool HandleBackPressed(Page page)
        {
            return false;
        }

        #endregion

        #region Properties

        public bool ShouldPopToRoot { get; set; } = false;

        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                SetProperty(ref _Title, value);
            }
        }
        public bool IsModal { get; set; }

        #endregion

        #region PropertyHandling

        /// <summary>
        /// The handling of the INotifyPropertyChange
        /// </summary>
        /// <param name="propertyName">Name of the property that is changing</param>
        protected virtual void raisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }


        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
        }

        #endregion

        #region Methods

        public void RunOnUIThread(Action a)
        {
            Device.BeginInvokeOnMainThread(a);
        }

        /// <summary>
        /// Keeps the displaying flag set for the whole await, so it is cleared only after the user
        /// answers.
        /// </summary>
        public static async Task<bool> DisplayAlertPrompt(string title, string message, string accept = "alertOK", string cancel="cancel")
        {
            alertOrPromptIsDisplaying = true;
            var result = await DisplayPromptAsync(title, message, accept, cancel);
            alertOrPromptIsDisplaying = false;
            return result;
        }

        /// <summary>
        /// The TaskCompletionSource hands the main-thread dialog result to a caller on any thread;
        /// the task yields true when the accept button is chosen.
        /// </summary>
        static Task<bool> DisplayPromptAsync(string title, string message, string accept = "alertOK", string cancel = "cancel")
        {
            var tcs = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                var response = await Application.Current.MainPage.DisplayAlert(L(title), L(message), L(accept), L(cancel));
                tcs.SetResult(response);
            });
            return tcs.Task;
        }

        /// <summary>
        /// When skipTranslate is true, the texts are shown exactly as given instead of being used
        /// as translation keys.
        /// </summary>
        public static async Task DisplayAlert(string title, string message, string alertOk = "OK", bool skipTranslate=false)
        {
            string msgTitle = skipTranslate ? title : L(title);
            string msg = skipTranslate ? message : L(message);
            string ok = skipTranslate ? alertOk : L(alertOk);

            alertOrPromptIsDisplaying = true;

            // The alert is only scheduled on the main thread and is not awaited, so this method
            // finishes and clears the flag without waiting for the alert to close.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.DisplayAlert(msgTitle, msg, ok);
            });

            alertOrPromptIsDisplaying = false;
        }

        /// <summary>
        /// The keys "yes" and "no" are translated by DisplayPromptAsync like any other button text.
        /// </summary>
        public static async Task<bool> DisplayYesNoQuestion(string title, string message)
        {
            return await DisplayAlertPrompt(title, message, "yes", "no");
        }

        /// <summary>
        /// Returns the untranslated key of the chosen button, so callers compare against the keys
        /// they passed rather than against translated text.
        /// </summary>
        public static async Task<string> DisplayActions(string title, string cancel, string destruction, params string[] buttons)
        {
            string t = L(title);
            string c = L(cancel);
            string d = L(destruction);
            List<string> b = new List<string>();

            for(int i = 0; i < buttons.Length; i++)
            {
                var button = L(buttons[i]);

                b.Add(button);
            }
            alertOrPromptIsDisplaying = true;

            var result = await Application.Current.MainPage.DisplayActionSheet(t, c, d, b.ToArray());
            alertOrPromptIsDisplaying = false;

            // Maps the translated answer back to its key by position; for example, if buttons is
            // ["delete"] and L gives "Remove", an answer of "Remove" has index 0 and "delete" is
            // returned.
            var ind = b.IndexOf(result);
            if (ind >= 0)
                return buttons[ind];

            // Cancel and destruction are matched against both the translated and the raw text, and
            // the raw key is returned.
            if (result == c || result == cancel)
                return cancel;

            if (result == d || result == destruction)
                return destruction;

            return result;
        }

        /// <summary>
        /// A null key gives null; a translator result that is blank or equal to the key counts as
        /// missing and falls back to TranslateCommon.
        /// </summary>
        public static string L(string key)
        {
            if (key == null)
                return null;

            if (_translator != null)
            {
                var res = _translator.GetLocalizedString(key);
                if (string.IsNullOrWhiteSpace(res) || res == key)
                {
                    res = TranslateCommon.GetString(key);
                }

                return res;
            }

            return TranslateCommon.GetString(key);
        }


        public static async Task ShowNoNetworkAlert()
        {
            await CoreViewModel.DisplayAlert("Error", "NoNetworkConnection");
        }

        /// <summary>
        /// The dialog is disposed first so it is gone before any exception leaves; a null response
        /// only disposes the dialog.
        /// </summary>
        public static void CheckNoNetworkError(ApiResponse response, IProgressDialog dialog = null)
        {
            if (dialog != null)
            {
                dialog.Dispose();
            }
            if (response != null)
            {
                if (response.NoNetwork)
                {
                    throw new NoNetworkException();

                }

            }

        }


        #endregion

        /// <summary>
        /// Caches by the calling property's name, so a command property's getter returns the same
        /// Command each time; the action given on the first call wins and later actions are
        /// ignored.
        /// </summary>
        protected Command GetCommand(Action action, [CallerMemberName] string propertyName = null)
        {
            if (!commands.ContainsKey(propertyName))
            {
                commands.Add(propertyName, new Command(action));
            }

            return commands[propertyName];
        }

        /// <summary>
        /// The canExecute delegate is likewise kept only from the first call for this name.
        /// </summary>
        protected Command GetCommand(Action action, Func<bool> canExecute, [CallerMemberName] string propertyName = null)
        {
            if (!commands.ContainsKey(propertyName))
            {
                var com = new Command(action, canExecute);
                commands.Add(propertyName, com);
            }

            return commands[propertyName];
        }

        /// <summary>
        /// Shares the dictionary with the other overloads, so a name first used by another overload
        /// returns that non-generic command here.
        /// </summary>
        protected Command GetCommand<T>(Action<T> action, [CallerMemberName] string propertyName = null)
        {
            if (!commands.ContainsKey(propertyName))
            {
                commands.Add(propertyName, new Command<T>(action));
            }

            return commands[propertyName];
        }

        protected void ViewLogPage()
        {
            Navigation.PushModalAsync<LoggingPageViewModel>(null);
        }
    }
}
