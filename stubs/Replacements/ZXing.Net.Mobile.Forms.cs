// Replacement for ZXing.Net.Mobile.Forms' scanner view (not served). The camera is a device: the
// view is handed camera frames (RGB24 pixels) and, while it scans, decodes them with ZXing.Net
// and raises OnScanResult for each barcode found.
using Xamarin.Forms;
using ZXing;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public bool IsScanning { get; set; }

        public ZXingScannerView()
        {
        }

        /// <summary>A frame from the camera; returns what was decoded, or null.</summary>
        public Result HandleFrame(byte[] rgb, int width, int height)
        {
            if (!IsScanning)
                return null;

            var reader = new BarcodeReaderGeneric { Options = { TryHarder = true } };
            var result = reader.Decode(new RGBLuminanceSource(rgb, width, height, RGBLuminanceSource.BitmapFormat.RGB24));
            if (result != null)
                OnScanResult?.Invoke(result);
            return result;
        }
    }
}
