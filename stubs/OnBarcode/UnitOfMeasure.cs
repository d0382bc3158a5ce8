// Stand-in for the barcode library's unit enum: sizes are given in pixels.
namespace OnBarcode.Barcode
{
    public enum UnitOfMeasure
    {
        PIXEL
    }
}
