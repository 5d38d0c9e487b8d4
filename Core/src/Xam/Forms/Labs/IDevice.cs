namespace Xam.Forms.Labs
{
    using System.Threading.Tasks;

    /// <summary>
    /// Represents the device interface.
    /// </summary>
    public interface IDevice
    {
        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        /// <value>The unique identifier.</value>
        string Id { get; }

        /// <summary>
        /// Gets the device display information.
        /// </summary>
        /// <remarks>This is useful if you need to know the physical device size.</remarks>
        /// <value>The device display information.</value>
        IDisplay Display { get; }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        /// <value>The name of the device.</value>
        string Name { get; }

        /// <summary>
        /// Gets the firmware version.
        /// </summary>

        /// <value>The firmware version.</value>
		string FirmwareVersion { get; }

        /// <summary>
        /// Gets the hardware version.
        /// </summary>
        /// <value>The hardware version.</value>
		string HardwareVersion { get; }

        /// <summary>
        /// Gets the manufacturer.
        /// </summary>
        /// <value>The manufacturer.</value>
		string Manufacturer { get; }

        /// <summary>
        /// Hands the URI to the platform to open; the bool comes from the platform implementation.
        /// </summary>
        Task<bool> LaunchUriAsync(System.Uri uri);
    }    
}
