// Stands in for ZXing.Net.Mobile (ZXing.Mobile and ZXing.Net.Mobile.Forms): the camera scanner
// view. The Host shows it a QR code through ZXingScannerView.Scan; the served ZXing.Net reads it.
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using ZXing;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        /// <summary>The barcode formats the scanner reads; null or empty: all.</summary>
        public List<BarcodeFormat> PossibleFormats { get; set; }
    }
}

namespace ZXing.Net.Mobile.Forms
{
    using ZXing.Mobile;

    public delegate void ScanResultDelegate(Result result);

    /// <summary>The camera view that reads barcodes while it is scanning and analyzing.</summary>
    public class ZXingScannerView : View
    {
        private const int CODE_SIZE = 300;

        private static readonly List<ZXingScannerView> _attachedViews = new List<ZXingScannerView>();

        public static readonly BindableProperty OptionsProperty =
            BindableProperty.Create(nameof(Options), typeof(MobileBarcodeScanningOptions), typeof(ZXingScannerView));

        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);

        public static readonly BindableProperty IsAnalyzingProperty =
            BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true);

        /// <summary>Raised with each barcode read.</summary>
        public event ScanResultDelegate OnScanResult;

        public MobileBarcodeScanningOptions Options
        {
            get => (MobileBarcodeScanningOptions)GetValue(OptionsProperty);
            set => SetValue(OptionsProperty, value);
        }

        /// <summary>Whether the camera runs.</summary>
        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        /// <summary>Whether the camera's frames are read for barcodes.</summary>
        public bool IsAnalyzing
        {
            get => (bool)GetValue(IsAnalyzingProperty);
            set => SetValue(IsAnalyzingProperty, value);
        }

        /// <summary>
        /// Host hook: holds a QR code with <paramref name="text"/> in front of the camera of the
        /// scanner view last put on screen. The view reads it when it is scanning and analyzing and
        /// its options allow QR codes, and raises <see cref="OnScanResult"/> with the read result.
        /// Returns whether a view read it.
        /// </summary>
        public static bool Scan(string text)
        {
            ZXingScannerView view;
            lock (_attachedViews)
            {
                view = _attachedViews.LastOrDefault(x => x.IsScanning && x.IsAnalyzing);
            }
            return view?.Read(text) ?? false;
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            lock (_attachedViews)
            {
                _attachedViews.Remove(this);
                if (Parent != null)
                {
                    _attachedViews.Add(this);
                }
            }
        }

        private bool Read(string text)
        {
            var matrix = new MultiFormatWriter().encode(text, BarcodeFormat.QR_CODE, CODE_SIZE, CODE_SIZE, new Dictionary<EncodeHintType, object> { { EncodeHintType.CHARACTER_SET, "UTF-8" } });
            var pixels = new byte[matrix.Width * matrix.Height];
            for (var y = 0; y < matrix.Height; y++)
            {
                for (var x = 0; x < matrix.Width; x++)
                {
                    pixels[y * matrix.Width + x] = matrix[x, y] ? (byte)0 : (byte)255;
                }
            }

            var reader = new BarcodeReaderGeneric();
            if (Options?.PossibleFormats?.Count > 0)
            {
                reader.Options.PossibleFormats = Options.PossibleFormats;
            }
            var result = reader.Decode(new RGBLuminanceSource(pixels, matrix.Width, matrix.Height, RGBLuminanceSource.BitmapFormat.Gray8));
            if (result == null)
            {
                return false;
            }
            OnScanResult?.Invoke(result);
            return true;
        }
    }
}
