/*
 * Shows the logger's entries as a list of small word-wrapped labels, after first writing a marker
 * line to the log.
 */
using Xamarin.Forms;
using Core.Logging;

namespace Core
{
    public partial class LoggingPage : ContentPage
    {
        public LoggingPage ()
        {
			InitializeComponent ();

            Core.Logging.Logger.Write("-----------123----------");

            // Adds one label per entry to the main layout, in the order Logs yields them.
            foreach (var log in Core.Logging.Logger.Logs)
            {
                var lbl = new Label() { Text = log, FontSize=8, LineBreakMode=LineBreakMode.WordWrap };

                main.Children.Add(lbl);
            }
        }
    }
}
