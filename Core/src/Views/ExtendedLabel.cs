using Xamarin.Forms;

namespace Core.Views
{
    /// <summary>
    /// Label that carries template, ellipsis, line-limit, HTML and sponsor settings. This class
    /// only stores them; it applies none of them to the displayed text itself.
    /// </summary>
    public class ExtendedLabel : Label
    {
        #region Properties

        /// <summary>
        /// Bindable property for property Template
        /// </summary>
        public static readonly BindableProperty TemplateProperty =
            BindableProperty.Create(
                propertyName: nameof(Template),
                returnType: typeof(TextTemplateEnum),
                declaringType: typeof(ExtendedLabel),
                defaultValue: TextTemplateEnum.None);

        /// <summary>
        /// Gets or sets the template.
        /// </summary>
        /// <value>The template.</value>
        public TextTemplateEnum Template
        {
            get { return (TextTemplateEnum)GetValue(TemplateProperty); }
            set { SetValue(TemplateProperty, value); }
        }

        /// <summary>
        /// Bindable property for property ShowEllipsis
        /// </summary>
        public static readonly BindableProperty ShowEllipsisProperty =
            BindableProperty.Create(
                propertyName: nameof(ShowEllipsis),
                returnType: typeof(bool),
                declaringType: typeof(ExtendedLabel),
                defaultValue: false);

        /// <summary>
        /// Gets or sets if the label should show ellipsis on the end
        /// </summary>
        /// <value><c>true</c> show ellipsis; otherwise, <c>false</c>.</value>
        public bool ShowEllipsis
        {
            get { return (bool)GetValue(ShowEllipsisProperty); }
            set { SetValue(ShowEllipsisProperty, value); }
        }

        /// <summary>
        /// Bindable property for property MaxLines
        /// </summary>
        public static readonly BindableProperty MaxLinesProperty =
            BindableProperty.Create(
                propertyName: nameof(MaxLines),
                returnType: typeof(int),
                declaringType: typeof(ExtendedLabel),
                defaultValue: -1);

        /// <summary>
        /// Gets or sets the maximum lines.
        /// </summary>
        /// <value>The maximum lines.</value>
        public int MaxLines
        {
            // The -1 default lies outside any real line count, so readers can tell an unset limit
            // from a chosen one. Values are stored without range checks.
            get { return (int)GetValue(MaxLinesProperty); }
            set { SetValue(MaxLinesProperty, value); }
        }

        /// <summary>
        /// Bindable property for property HtmlText
        /// </summary>
        public static readonly BindableProperty HtmlTextProperty =
            BindableProperty.Create(
                propertyName: nameof(HtmlText),
                returnType: typeof(string),
                declaringType: typeof(ExtendedLabel),
                defaultValue: string.Empty);

        /// <summary>
        /// Gets or sets the bind html text.
        /// </summary>
        /// <value>The bind html text.</value>
        public string HtmlText
        {
            // Defaults to an empty string rather than null. It is kept apart from Label.Text, so
            // setting one never changes the other.
            get { return (string)GetValue(HtmlTextProperty); }
            set { SetValue(HtmlTextProperty, value); }
        }

        /// <summary>
        /// Bindable property for property IsSponsor
        /// </summary>
        public static readonly BindableProperty IsSponsorProperty =
            BindableProperty.Create(
                propertyName: nameof(IsSponsor),
                returnType: typeof(bool),
                declaringType: typeof(ExtendedLabel),
                defaultValue: false);

        /// <summary>
        /// Gets or sets whether the label belongs to a sponsor.
        /// </summary>
        /// <value><c>true</c> if sponsor; otherwise, <c>false</c>.</value>
        public bool IsSponsor
        {
            get { return (bool)GetValue(IsSponsorProperty); }
            set { SetValue(IsSponsorProperty, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only sets HeightRequest and leaves the width alone. The new height takes effect on the
        /// next layout pass and stays requested until it is changed again.
        /// </summary>
        public void Resize(double height)
        {
            HeightRequest = height;
        }

        #endregion
    }
}
