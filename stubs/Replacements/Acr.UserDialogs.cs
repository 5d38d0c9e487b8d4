// Replacement for Acr.UserDialogs (not served): the loading dialog and the toast, which this
// headless phone shows by writing them to standard output.
using System;

namespace Acr.UserDialogs
{
    public enum MaskType { None, Clear, Black, Gradient }

    public enum ToastPosition { Bottom, Top }

    public interface IProgressDialog : IDisposable
    {
        string Title { get; set; }
        bool IsShowing { get; }
    }

    public class ToastConfig
    {
        public string Message { get; }
        public TimeSpan Duration { get; private set; }
        public ToastPosition Position { get; private set; }

        public ToastConfig(string message)
        {
            Message = message;
        }

        public ToastConfig SetDuration(int millis)
        {
            Duration = TimeSpan.FromMilliseconds(millis);
            return this;
        }

        public ToastConfig SetPosition(ToastPosition position)
        {
            Position = position;
            return this;
        }
    }

    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        /// <summary>
        /// The onCancel, cancelText and maskType arguments are ignored here, unlike
        /// Acr.UserDialogs, which uses them for a cancel button and a backdrop mask.
        /// </summary>
        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            var dialog = new ProgressDialog { Title = title };
            if (show)
                dialog.Show();
            return dialog;
        }

        /// <summary>
        /// Duration and Position go unused, and the message is printed at once.
        /// </summary>
        public IDisposable Toast(ToastConfig config)
        {
            Console.WriteLine("Toast: " + config.Message);
            return new ProgressDialog();
        }

        class ProgressDialog : IProgressDialog
        {
            public string Title { get; set; }
            public bool IsShowing { get; private set; }

            public void Show()
            {
                IsShowing = true;
                Console.WriteLine("Loading: " + Title);
            }

            public void Dispose()
            {
                IsShowing = false;
            }
        }
    }
}
