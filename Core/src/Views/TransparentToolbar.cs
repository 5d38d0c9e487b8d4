/*
 * Builds a four-column, 70-unit-high header bar. Two stacked, rounded backdrop boxes span every
 * column. Column 0 holds a menu button and a back button that share one cell, and column 1 holds a
 * centered title. Columns 2 and 3 hold optional right-hand buttons. The menu and back buttons
 * raise MenuPressed and BackPressed. IsMenu switches which of the two is shown, while HideBack
 * changes only the back button. The right-hand buttons are created in the constructor but join the
 * grid only when SetRightButton is called, and whether an image is given picks their layout.
 */
using System;
using Xamarin.Forms;

namespace Core.Views {
    public class TransparentToolbar : Grid {
        Button menuButton;
        Button backButton;
        Label title;
        Button rightButtonImage;
        Button rightButtonText;
        /// <summary>
        /// Public, so code outside the toolbar can reach the front backdrop box directly.
        /// </summary>
        public BoxView box;
        public TransparentToolbar () {
            HeightRequest = 70;
            // Column widths are 70 fixed for the left button and star for the title, which takes
            // the leftover space. Then come auto for the right text and 50 fixed for the right
            // image.
            ColumnDefinitions.Add (new ColumnDefinition () {
                Width = 70
            });
            ColumnDefinitions.Add (new ColumnDefinition () {
                Width = new GridLength (1, GridUnitType.Star)
            });
            ColumnDefinitions.Add (new ColumnDefinition () {
                Width = new GridLength (1, GridUnitType.Auto)
            });
            ColumnDefinitions.Add (new ColumnDefinition () {
                Width = 50
            });
            // Rounded only on its top corners and aligned to the bottom of the row; box1 is added
            // after it, so it is drawn over this box.
            box = new BoxView () {
                CornerRadius = new CornerRadius (20, 20, 0, 0),
                HeightRequest = 70,
                BackgroundColor = Color.FromHex ("#FFFFFF"),
                Opacity = 0.93,
                Margin = new Thickness (15, 0, 15, 0)
            };
            box.VerticalOptions = LayoutOptions.End;
            box.HorizontalOptions = LayoutOptions.FillAndExpand;
            var box1 = new BoxView () {
                CornerRadius = new CornerRadius (20, 20, 0, 0),
                HeightRequest = 70,
                BackgroundColor = Color.FromHex ("#40F7AF48"),
                Margin = new Thickness (15, 0, 15, 0)
            };
            box1.VerticalOptions = LayoutOptions.End;
            box1.HorizontalOptions = LayoutOptions.FillAndExpand;
            // On Android both backdrops get a 15-unit top inset, which leaves a gap above them
            // inside the 70-unit row.
            if (Device.RuntimePlatform == Device.Android) {
                box.Margin = new Thickness (15, 15, 15, 0);
                box1.Margin = new Thickness (15, 15, 15, 0);
            }
            Children.Add (box);
            Grid.SetColumnSpan (box, 4);
            Children.Add (box1);
            Grid.SetColumnSpan (box1, 4);
            menuButton = new Button ();
            menuButton.Image = "menuBlack.png";
            menuButton.Clicked += MenuButton_Clicked;
            menuButton.BackgroundColor = Color.Transparent;
            menuButton.Margin = new Thickness (10, 10, 0, 10);
            // Hidden at start; only the IsMenu setter shows it, and it shares cell (0,0) with
            // backButton.
            menuButton.IsVisible = false;
            Children.Add (menuButton, 0, 0);
            backButton = new Button ();
            backButton.Image = "backBlack.png";
            backButton.Clicked += BackButton_Clicked;
            backButton.BackgroundColor = Color.Transparent;
            backButton.Margin = new Thickness (10, 10, 0, 10);
            backButton.IsVisible = true;
            Children.Add (backButton, 0, 0);
            title = new ExtendedLabel ();
            title.VerticalTextAlignment = TextAlignment.Center;
            title.HorizontalTextAlignment = TextAlignment.Center;
            title.TextColor = Color.Black;
            title.FontSize = 17;
            title.VerticalOptions = LayoutOptions.Center;
            title.FontFamily = "Exo2.0-Bold";
            Children.Add (title, 1, 0);
            // Not added to Children here; SetRightButton places the right-hand buttons in the
            // grid.
            rightButtonImage = new ExtendedButton ();
            rightButtonImage.BackgroundColor = Color.Transparent;
            rightButtonImage.Margin = new Thickness (0, 23, 23, 23);
            rightButtonText = new ExtendedButton ();
            rightButtonText.BackgroundColor = Color.Transparent;
            rightButtonText.TextColor = Color.Black;
            rightButtonText.FontSize = 17;
        }
        public void HideBack (bool isHide) {
            backButton.IsVisible = !isHide;
        }
        public event EventHandler MenuPressed;
        void MenuButton_Clicked (object sender, EventArgs e) {
            MenuPressed?.Invoke (this, new EventArgs ());
        }
        bool isMenu;
        public bool IsMenu {
            get { return isMenu; }
            set {
                isMenu = value;
                menuButton.IsVisible = isMenu;
                backButton.IsVisible = !isMenu;
            }
        }
        /// <summary>
        /// Both buttons run the same command, and a null command makes a click do nothing. With no
        /// image, the text button spans the auto and 50-unit columns. With an image, the text takes
        /// column 2 and the image button takes column 3.
        /// </summary>
        public void SetRightButton (string text, string image, System.Action command) {
            rightButtonText.Text = text;
            rightButtonImage.Image = image;
            rightButtonText.Clicked += (sender, e) => {
                command?.Invoke ();
            };
            rightButtonImage.Clicked += (sender, e) => {
                command?.Invoke ();
            };
            if (string.IsNullOrEmpty (image)) {
                Children.Add (rightButtonText, 2, 0);
                Grid.SetColumnSpan (rightButtonText, 2);
            } else {
                Children.Add (rightButtonText, 2, 0);
                Children.Add (rightButtonImage, 3, 0);
            }
        }
        public event EventHandler BackPressed;

        void BackButton_Clicked (object sender, EventArgs e) {
            BackPressed?.Invoke (this, new EventArgs ());
        }
        public string Title {
            // The constructor always creates the title label, so the empty-string fallback only
            // applies if it is null.
            get {
                if (title != null)
                    return title.Text;
                return "";
            }
            set {
                title.Text = value;
            }
        }
    }
}
