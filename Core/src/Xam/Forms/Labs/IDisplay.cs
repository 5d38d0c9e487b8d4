namespace Xam.Forms.Labs
{
    /// <summary>
    ///  Device display capabilities
    /// </summary>
    public interface IDisplay
    {
        /// <summary>
        /// Gets the height of the display.
        /// </summary>
        /// <value>The height of the display.</value>
        int Height { get; }

        /// <summary>
        /// Gets the width of the screen.
        /// </summary>
        /// <value>The width of the screen.</value>
        int Width { get; }

        /// <summary>
        /// Gets the ppi for X.
        /// </summary>
        /// <value>The ppi for X.</value>
        double Xdpi { get; }

        /// <summary>
        /// Gets the ppi for Y.
        /// </summary>
        /// <value>The ppi for Y.</value>
        double Ydpi { get; }

        /// <summary>
        /// Converts width to pixels.
        /// </summary>
        /// <returns>The request in pixels.</returns>
        /// <param name="inches">Inches.</param>
        double WidthRequestInInches (double inches);

        /// <summary>
        /// Converts height to pixels.
        /// </summary>
        /// <returns>The request in pixels.</returns>
        /// <param name="inches">Inches.</param>
        double HeightRequestInInches (double inches);
    }
}
