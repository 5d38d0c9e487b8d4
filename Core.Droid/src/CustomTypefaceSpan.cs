/*
 * Applies one fixed Typeface to the paint Android uses both to measure and to draw the spanned
 * text. Measured widths and rendered glyphs therefore come from the same font, whatever typeface
 * the paint carried before.
 */
using Android.Graphics;
using Android.Text.Style;
using Android.Text;

namespace Core.Droid
{
    public class CustomTypefaceSpan : TypefaceSpan
    {
        private readonly Typeface _typeFace;
        public CustomTypefaceSpan(string fontFamily, Typeface typeFace) : base(fontFamily)
        {
            this._typeFace = typeFace;
        }

        public override void UpdateDrawState(TextPaint ds)
        {
            ApplyCustomTypeFace(ds, _typeFace);
        }

        public override void UpdateMeasureState(TextPaint paint)
        {
            ApplyCustomTypeFace(paint, _typeFace);
        }

        /// <summary>
        /// The paint's typeface is replaced outright. The old style is read but not combined into
        /// the new typeface, so bold or italic carried by the previous typeface is not kept.
        /// </summary>
        private static void ApplyCustomTypeFace(TextPaint paint, Typeface typeFace)
        {
            var oldStyle = TypefaceStyle.Normal;

            var old = paint.Typeface;

            if (old != null)
                oldStyle = old.Style;

            paint.SetTypeface(typeFace);
        }

    }
}
