/*
 * Enumerations behind WayBillHeader's computed type and unit type. Each ends in Unknown, which
 * stands for text that was not recognized.
 */
namespace CalvaRa.Logic.Model
{
    public enum WayBillType
    {
        WBReturnToMe,
        WBInvoiceToMe,
        WBReturnFromMe,
        WBInvoiceFromMe,
        Unknown
    }

    public enum WayBillUnitType
    {
        Packed,
        Unpacked,
        Unknown
    }
}
