using Xamarin.Forms;

namespace Core.Views
{
    /// <summary>
    /// Keyboard position data passed to the page when the keyboard shows or hides
    /// </summary>
    public class KeyboardVisibleEventArgs
    {
        /// <summary>
        /// The keyboard start position
        /// </summary>
        /// <value>The start position.</value>
        public Rectangle StartPosition { get; set; }

        /// <summary>
        /// The keyboard end position
        /// </summary>
        /// <value>The end position.</value>
        public Rectangle EndPosition { get; set; }
    }
    
}
