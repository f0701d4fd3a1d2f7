namespace TORVOTEC.Barcode
{
    /// <summary>
    /// The scanner's decoders, numbered from 0 in this order as the native decoder parameter calls
    /// receive them.
    /// </summary>
    public enum DecoderTypes
    {
        IDTAG,
        COUPON,
        DUTCHPOSTAL,
        CANPOSTAL,
        AUSPOSTAL,
        BRITISH,
        CODE128,
        CODE39,
        CODE32,
        EAN8,
        EAN13,
        CODABAR,
        CODE11,
        INT2OF5,
        ISBT,
        JAPPOSTAL,
        TLC39,
        MSI,
        OCR,
        RSS14,
        RSSLIMITED,
        TRIOPTIC39,
        TELEPEN,
        UPCA,
        MATRIX2OF5,
        PLESSEY
    }
}
