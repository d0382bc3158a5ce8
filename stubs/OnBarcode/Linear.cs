// Stand-in for the barcode library's linear barcode: the members PrinterJob sets and calls,
// handing on to ZXing.Net for the CODE128 image.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ZXing;
using ZXing.Common;

namespace OnBarcode.Barcode
{
    public class Linear
    {
        public BarcodeType Type { get; set; }
        public string Data { get; set; }
        public bool ShowText { get; set; }
        // Wide-to-narrow bar ratio; CODE128 has fixed bar widths, so it does not change the image.
        public float N { get; set; }
        public UnitOfMeasure UOM { get; set; }
        // Narrowest bar width and bar height, in pixels.
        public float X { get; set; }
        public float Y { get; set; }
        public float LeftMargin { get; set; }
        public float RightMargin { get; set; }
        public float TopMargin { get; set; }
        public float BottomMargin { get; set; }
        // Dots per inch stored in the image.
        public int Resolution { get; set; }
        public Rotate Rotate { get; set; }

        /// <summary>
        /// Draws the barcode of Data and returns it as PNG bytes.
        /// </summary>
        public byte[] drawBarcodeAsBytes()
        {
            BarcodeWriter writer = new BarcodeWriter
            {
                Format = BarcodeFormat.CODE_128,
                Options = new EncodingOptions { Height = (int)Y, Margin = 0, PureBarcode = !ShowText }
            };
            int modules = writer.Encode(Data).Width;
            writer.Options.Width = modules * Math.Max(1, (int)Math.Round(X, MidpointRounding.AwayFromZero));
            using (Bitmap bars = writer.Write(Data))
            using (Bitmap image = new Bitmap(bars.Width + (int)(LeftMargin + RightMargin), bars.Height + (int)(TopMargin + BottomMargin)))
            using (MemoryStream stream = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.Clear(Color.White);
                    g.DrawImage(bars, LeftMargin, TopMargin, bars.Width, bars.Height);
                }
                image.SetResolution(Resolution, Resolution);
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
