/*
 * Extends the label renderer for ExtendedLabel. On attach it reformats phone-pattern text, applies
 * the MaxLines and ellipsis rules, renders HtmlText through Android's HTML parser with a bullet
 * tag handler, and sets a text size that cancels the system font scale. For any Label whose
 * FormattedText has a span naming a font family, it builds a SpannableStringBuilder with per-span
 * spans and returns before the general typeface step. When MaxLines changes later, the line rules
 * are reapplied and the element is resized to the control's measured height.
 */
using System;
using System.Text.RegularExpressions;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Core.Droid.Renderers;
using Core.Helpers;
using Core.Views;
using Java.Lang;
using Org.Xml.Sax;
using obsaTec.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Xamarin.Forms.Color;
using ListView = Android.Widget.ListView;
using View = Android.Views.View;
using TextView = Android.Widget.TextView;

namespace Core.Droid.Renderers
{
    public class ExtendedLabelRenderer : LabelRenderer
    {
        public ExtendedLabelRenderer(Android.Content.Context cont) : base(cont)
        {
        }

        /// <summary>
        /// Divides pixels by density: 30 px at density 2 gives 15 dp.
        /// </summary>
        public float PxToDp(Android.Content.Context context, float px)
        {
            var density = context.Resources.DisplayMetrics.Density;
            return px / density;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e?.NewElement != null)
            {
                var view = e.NewElement as Views.ExtendedLabel;
                if (view != null)
                {
                    // Phone formatting runs first so the later steps see the regrouped text;
                    // HtmlText, when set, then replaces whatever the control shows.
                    ValidatePhoneNumber(view);
                    MaxLinesNumber(view);
                    ShowHtmlFormattedText(view);
                    var size = view.FontSize;
                    // Dividing by FontScale undoes the user's text scaling: FontSize 14 with
                    // FontScale 1.3 sets about 10.77 sp, which the system scales back to about 14
                    // px-equivalent sp.
                    Control.TextSize = (float)size / Context.Resources.Configuration.FontScale;
                }

                var label = e.NewElement;

                if (label != null)
                {
                    if (label.FormattedText != null)
                    {
                        // The return happens even when HandleFormattedText exits without building
                        // anything, so formatted labels never get the Font typeface below.
                        HandleFormattedText(label);
                        return;
                    }
                    else
                    {
                        // Tail truncation maps to an end ellipsis only for plain, unformatted
                        // text.
                        if (label.LineBreakMode == LineBreakMode.TailTruncation) Control.Ellipsize = TextUtils.TruncateAt.End;
                    }
                }
            }

            var textView = Control;
            // A non-default Font is turned into an Android typeface by the ToExtendedTypeface
            // extension.
            if (Element.Font != Font.Default && textView != null)
            {
                textView.Typeface = Element.Font.ToExtendedTypeface(Context);
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Taken before the base call; it is null for a plain Label, so the MaxLines branch
            // below needs an ExtendedLabel.
            var element = Element as Views.ExtendedLabel;
            base.OnElementPropertyChanged(sender, e);
            var textPaint = Control.Paint;

            var bounds = new Rect();
            textPaint.GetTextBounds(Control.Text, 0, Control.Text.Length, bounds);
            var paintSize = textPaint.TextSize;

            if (e.PropertyName == "MaxLines")
            {
                MaxLinesNumber(element);
                // MeasuredHeight is the value from the control's last measure pass.
                var measuredHeight = Control.MeasuredHeight;

                element.Resize(measuredHeight);
            }
        }

        /// <summary>
        /// Acts only when Template is PhonePattern and the text has no Latin letters. It strips
        /// every non-digit and regroups by count: "5551234" gives 555-1234, "5551234567" gives
        /// 555-123-4567, and "15551234567" gives +1 555-123-4567.
        /// </summary>
        private static void ValidatePhoneNumber(Views.ExtendedLabel view)
        {
            if (view.Template == TextTemplateEnum.PhonePattern)
            {
                var text = view.Text;
                if (text != null && !Regex.IsMatch(text, @"[a-zA-Z]"))
                {
                    var onlyDigits = Regex.Replace(text, @"\D", "");
                    // Three digits or fewer, including none, are kept as bare digits, so an input
                    // made only of symbols becomes an empty string.
                    if (onlyDigits.Length <= 3)
                    {
                        view.Text = onlyDigits;
                        return;
                    }

                    if (onlyDigits.Length <= 7)
                    {
                        view.Text = $"{onlyDigits.Substring(0, 3)}-{onlyDigits.Substring(3)}";
                        return;
                    }

                    if (onlyDigits.Length <= 10)
                    {
                        view.Text = $"{onlyDigits.Substring(0, 3)}-{onlyDigits.Substring(3, 3)}-{onlyDigits.Substring(6)}";
                        return;
                    }

                    view.Text = $"+{onlyDigits.Substring(0, 1)} {onlyDigits.Substring(1, 3)}-{onlyDigits.Substring(4, 3)}-{onlyDigits.Substring(7)}";
                }
            }
        }

        /// <summary>
        /// MaxLines above 0 caps the lines with an end ellipsis. Zero or less lifts the cap to
        /// int.MaxValue and clears any ellipsis.
        /// </summary>
        private void MaxLinesNumber(Views.ExtendedLabel element)
        {
            if (element.MaxLines > 0)
            {
                Control.Ellipsize = TextUtils.TruncateAt.End;
                Control.SetMaxLines(element.MaxLines);
            }
            else
            {
                // Writes back to the element, so ShowEllipsis set to true is reset whenever
                // MaxLines is 0 or less; the check below can therefore only act in the capped
                // case.
                element.ShowEllipsis = false;
                Control.Ellipsize = null;
                Control.SetMaxLines(int.MaxValue);
            }

            if (element.ShowEllipsis)
            {
                Control.Ellipsize = TextUtils.TruncateAt.End;
            }
        }

        /// <summary>
        /// Returns null when there is no span or it has no font attributes, so no StyleSpan is
        /// added. Otherwise Bold and Italic together map to BoldItalic and each alone maps to its
        /// own style.
        /// </summary>
        private StyleSpan GetSpanStyle(Span span)
        {
            if (span == null || span.FontAttributes == FontAttributes.None)
            {
                return null;
            }

            var style = TypefaceStyle.Normal;
            if ((span.FontAttributes & FontAttributes.Bold) != 0 && (span.FontAttributes & FontAttributes.Italic) != 0)
            {
                style = TypefaceStyle.BoldItalic;
            }
            else if ((span.FontAttributes & FontAttributes.Bold) != 0)
            {
                style = TypefaceStyle.Bold;
            }
            else if ((span.FontAttributes & FontAttributes.Italic) != 0)
            {
                style = TypefaceStyle.Italic;
            }

            return new StyleSpan(style);
        }

        /// <summary>
        /// Builds text only when at least one span names a font family; otherwise the base
        /// renderer's formatted text stays as it is.
        /// </summary>
        private void HandleFormattedText(Label label)
        {
            if (label == null || !UsesCustomFonts(label))
            {
                return;
            }

            var str = new Android.Text.SpannableStringBuilder();
            foreach (var span in label.FormattedText.Spans)
            {
                var colorSpan = span.ForegroundColor != Color.Default ? new ForegroundColorSpan(span.ForegroundColor.ToAndroid()) : null;
                var backgroundSpan = span.BackgroundColor != Color.Default ? new BackgroundColorSpan(span.BackgroundColor.ToAndroid()) : null;
                var styleSpan = GetSpanStyle(span);
                // NaN means no size was set; otherwise the size is in dip and truncated to an int,
                // so 15.7 becomes 15.
                var fontSizeSpan = !double.IsNaN(span.FontSize) ? new AbsoluteSizeSpan((int)span.FontSize, true) : null;
                // Spans without a family use the default typeface, and the others go through
                // FontCache.
                var customTypeface = string.IsNullOrEmpty(span.FontFamily) ? Android.Graphics.Typeface.Default : GetCustomFont(span.FontFamily, span.FontAttributes);

                var customSpan = new CustomTypefaceSpan(span.FontFamily, customTypeface);
                if (customSpan != null)
                {
                    // Each set of spans covers exactly this span's text: after "Hello " (6 chars),
                    // appending "world" gives start 6 and end 11. ExclusiveExclusive keeps the
                    // spans from spreading onto text appended later.
                    var start = str.Length();
                    str.Append(span.Text);
                    var end = str.Length();

                    if (colorSpan != null)
                    {
                        str.SetSpan(colorSpan, start, end, SpanTypes.ExclusiveExclusive);
                    }

                    if (backgroundSpan != null)
                    {
                        str.SetSpan(backgroundSpan, start, end, SpanTypes.ExclusiveExclusive);
                    }

                    if (customSpan != null)
                    {
                        str.SetSpan(customSpan, start, end, SpanTypes.ExclusiveExclusive);
                    }

                    if (styleSpan != null)
                    {
                        str.SetSpan(styleSpan, start, end, SpanTypes.ExclusiveExclusive);
                    }

                    if (fontSizeSpan != null)
                    {
                        str.SetSpan(fontSizeSpan, start, end, SpanTypes.ExclusiveExclusive);
                    }
                }
            }
            Control.TextFormatted = str;
        }

        /// <summary>
        /// Returns null for an empty family; otherwise it asks FontCache for the typeface that
        /// matches the family and attributes.
        /// </summary>
        private Android.Graphics.Typeface GetCustomFont(string fontFamily, FontAttributes attributes)
        {
            if (string.IsNullOrEmpty(fontFamily))
            {
                return null;
            }
            return FontCache.Instance.GetTypeFaceForFontFamily(fontFamily, attributes, true);
        }

        /// <summary>
        /// Returns true at the first span with a non-empty FontFamily, and false when there is no
        /// formatted text, no spans, or no named family.
        /// </summary>
        private bool UsesCustomFonts(Label label)
        {
            if (label == null || label.FormattedText == null || label.FormattedText.Spans == null)
            {
                return false;
            }

            foreach (var span in label.FormattedText.Spans)
            {
                if (!string.IsNullOrEmpty(span.FontFamily))
                {
                    return true;
                }
            }

            return false;
        }
        private void ShowHtmlFormattedText(Core.Views.ExtendedLabel label)
        {
            if (!string.IsNullOrEmpty(label.HtmlText))
            {
                // Strips newline, tab and carriage-return characters before parsing, so layout
                // whitespace in the source adds no stray gaps.
                string text = System.Text.RegularExpressions.Regex.Replace(label.HtmlText, @"[\n|\t|\r]", string.Empty);
               // No image getter is passed; ListTegsHandler receives the tags the parser hands to
               // its tag handler.
               Control.TextFormatted = Html.FromHtml(text, null, new ListTegsHandler());
            }
        }

        public class ListTegsHandler : Java.Lang.Object, Html.ITagHandler
        {
            /// <summary>
            /// Each opening li tag appends a newline, a tab, a bullet and a tab, so every item
            /// starts on its own indented line; closing tags and other tags add nothing.
            /// </summary>
            public void HandleTag(bool opening, string tag, IEditable output, IXMLReader xmlReader)
            {
                if (opening && (tag == "li"))
                {
                    output.Append("\n\t•\t");
                }
            }
        }
    }
}
