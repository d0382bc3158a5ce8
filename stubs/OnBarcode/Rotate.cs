// Stand-in for the barcode library's rotation enum: tickets print the barcode unrotated.
namespace OnBarcode.Barcode
{
    public enum Rotate
    {
        Rot0
    }
}
