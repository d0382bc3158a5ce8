// Stand-in for the barcode library's symbology enum: only the type PrinterJob prints.
namespace OnBarcode.Barcode
{
    public enum BarcodeType
    {
        CODE128
    }
}
