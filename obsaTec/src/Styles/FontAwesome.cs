namespace obsaTec.Styles
{
    /// <summary>
    /// The icon font that FontAwesomeStyle's labels are drawn in.
    /// </summary>
    public static class FontAwesome
    {
        public const string FontName = "FontAwesome";
    }
}
