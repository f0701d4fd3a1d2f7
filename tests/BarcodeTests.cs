/*
 * Checks the barcode decoder parameter classes against the scanner's own calls. The tests cover
 * lengths read once, options written and read back across objects, the OCR setup, and the
 * exception for a refused call. SetOnDevice opens its own scanner handle to put a decoder's
 * lengths in place before a Reader reads them. The other tests go only through Reader and the dp
 * classes, where each new object starts from the scanner's current record.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using TORVOTEC.Barcode;
using TORVOTEC.Exceptions;
using Xunit;

namespace TORVOTEC.Tests
{
    public class BarcodeTests
    {
        // The device's own calls, through which a test gives the scanner a decoder's setup.
        [DllImport("scnapi32.dll")]
        static extern int SCAN_Open(out int hScanner);

        /// <summary>
        /// Takes the native record as ten ints: maximum length, minimum length and the eight
        /// decoder slots, matching DECODER_PARAMS without prvdec_specific.
        /// </summary>
        [DllImport("scnapi32.dll")]
        static extern int SCAN_SetDecoderParams(int hScanner, DecoderTypes decoder, int[] maxMinAndSlots);

        /// <summary>
        /// Opens its own handle and writes the lengths with all eight slots zero, so a Reader made
        /// afterwards reads exactly these values.
        /// </summary>
        static void SetOnDevice(DecoderTypes decoder, int maxLength, int minLength)
        {
            int hScanner;
            Assert.Equal(0, SCAN_Open(out hScanner));
            Assert.Equal(0, SCAN_SetDecoderParams(hScanner, decoder, new int[10] { maxLength, minLength, 0, 0, 0, 0, 0, 0, 0, 0 }));
        }

        [Fact]
        public void AFixedDecoderReadsItsLengthsOnceAndKeepsItsOwn()
        {
            SetOnDevice(DecoderTypes.ISBT, 20, 8);
            Reader reader = new Reader();

            dpISBT isbt = new dpISBT(reader);
            Assert.Equal(20, isbt.MaximumLength);
            Assert.Equal(8, isbt.MinimumLength);

            // The base MaximumLength setter only changes the object's field. The change shows on
            // this object, but a new object still reads 20 from the scanner.
            isbt.MaximumLength = 30;
            Assert.Equal(30, isbt.MaximumLength);
            Assert.Equal(20, new dpISBT(reader).MaximumLength);
        }

        [Fact]
        public void AnOptionSetOnOneObjectIsReadBackByANewOne()
        {
            Reader reader = new Reader();

            // Each option is set on a throwaway object; both must reach the scanner for the third
            // object to read them back.
            new dpCODE128(reader).EAN128 = true;
            new dpCODE128(reader).ISBT128ConcatMode = 2;

            dpCODE128 code128 = new dpCODE128(reader);
            Assert.True(code128.EAN128);
            Assert.Equal(2u, code128.ISBT128ConcatMode);

            // Clearing must reach the scanner too, so a new object reads false.
            code128.EAN128 = false;
            Assert.False(new dpCODE128(reader).EAN128);
        }

        [Fact]
        public void SettingOneSlotKeepsTheOtherSlotsAndTheLengths()
        {
            Reader reader = new Reader();
            dpCODE128 code128 = new dpCODE128(reader);
            // The lengths sit only in the object until ISBT128 is set. SetBasicData sends the
            // whole record, lengths included, so the later object is expected to read 40 and 2.
            code128.MaximumLength = 40;
            code128.MinimumLength = 2;
            code128.ISBT128 = true;

            // A new object starts from the scanner's record, so setting Other128 keeps ISBT128 and
            // the lengths already there.
            new dpCODE128(reader).Other128 = true;

            dpCODE128 again = new dpCODE128(reader);
            Assert.True(again.ISBT128);
            Assert.True(again.Other128);
            Assert.Equal(40, again.MaximumLength);
            Assert.Equal(2, again.MinimumLength);
        }

        [Fact]
        public void AClassWithSetDataKeepsTheLengthsAndItsPairedSlots()
        {
            Reader reader = new Reader();
            dpCODE39 code39 = new dpCODE39(reader);
            // The length is expected to go out with the StartStopXmit write. FullAscii is set
            // afterwards on the same object, and CheckEnable, never set, must stay false.
            code39.MaximumLength = 30;
            code39.StartStopXmit = true;

            code39.FullAscii = true;

            dpCODE39 again = new dpCODE39(reader);
            Assert.True(again.StartStopXmit);
            Assert.True(again.FullAscii);
            Assert.False(again.CheckEnable);
            Assert.Equal(30, again.MaximumLength);
        }

        [Fact]
        public void SettingOneOptionOnANewObjectKeepsTheOthers()
        {
            Reader reader = new Reader();

            // Two objects per decoder each set a different option. The second object reads the
            // slots the first left, and SetBasicData copies them back from prvdec_specific, so the
            // first option survives.
            new dpCODE39(reader).FullAscii = true;
            new dpCODE39(reader).CheckXmit = true;
            new dpEAN8(reader).AddendaReq = true;
            new dpEAN8(reader).CheckXmit = true;
            new dpEAN13(reader).ConvertISBN = true;
            new dpEAN13(reader).CheckXmit = true;
            new dpCODABAR(reader).NotisEditing = true;
            new dpCODABAR(reader).VerifyCheckDigit = true;
            new dpINT2OF5(reader).ConvertToEAN13 = true;
            new dpINT2OF5(reader).CheckXmit = true;
            new dpUPCA(reader).Dig5Addenda = true;
            new dpUPCA(reader).CheckXmit = true;
            new dpMATRIX2OF5(reader).Redundancy = true;
            new dpMATRIX2OF5(reader).VerifyCheckDigit = true;

            Assert.True(new dpCODE39(reader).FullAscii);
            Assert.True(new dpEAN8(reader).AddendaReq);
            Assert.True(new dpEAN13(reader).ConvertISBN);
            Assert.True(new dpCODABAR(reader).NotisEditing);
            Assert.True(new dpINT2OF5(reader).ConvertToEAN13);
            Assert.True(new dpUPCA(reader).Dig5Addenda);
            Assert.True(new dpMATRIX2OF5(reader).Redundancy);
        }

        [Fact]
        public void TheOcrSetupIsWrittenAndReadBack()
        {
            Reader reader = new Reader();
            // The character arrays end in a zero char. The mode and direction differ from those
            // passed to Read_OCRSET below, so the asserts can tell values read back from arguments
            // passed in.
            new dpOCR(reader).Write_OCRSET(dpOCR.OCRMode.OCRMODE_B, "ddddd\0".ToCharArray(), "AB\0".ToCharArray(),
                "CD\0".ToCharArray(), "E\0".ToCharArray(), dpOCR.OCRDirection.OCRDIRECTION_RightToLeft);

            dpOCR ocr = new dpOCR(reader);
            // Buffers of 16 chars receive the strings; TrimEnd drops the zero padding before each
            // comparison.
            char[] template = new char[16], groupG = new char[16], groupH = new char[16], checkChar = new char[16];
            ocr.Read_OCRSET(dpOCR.OCRMode.OCRMODE_DISABLED, template, groupG, groupH, checkChar, dpOCR.OCRDirection.OCRDIRECTION_LeftToRight);

            // mode and dir are expected to hold the scanner's values, not the disabled mode and
            // left-to-right direction passed in.
            Assert.Equal(dpOCR.OCRMode.OCRMODE_B, ocr.mode);
            Assert.Equal(dpOCR.OCRDirection.OCRDIRECTION_RightToLeft, ocr.dir);
            Assert.Equal("ddddd", new string(template).TrimEnd('\0'));
            Assert.Equal("AB", new string(groupG).TrimEnd('\0'));
            Assert.Equal("CD", new string(groupH).TrimEnd('\0'));
            Assert.Equal("E", new string(checkChar).TrimEnd('\0'));
        }

        [Fact]
        public void ARefusedCallThrowsOperationFailureNamingTheDecoder()
        {
            Reader reader = new Reader();
            // A handle that the scanner did not hand out.
            typeof(Reader).GetField("hScanner", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(reader, -1);

            // With a handle the scanner never gave out, dpISBT fails as soon as it is made. The
            // dpCODE128 case fails by the time EAN128 is set.
            OperationFailureException fixedDecoder = Assert.Throws<OperationFailureException>(() => new dpISBT(reader));
            OperationFailureException option = Assert.Throws<OperationFailureException>(() => new dpCODE128(reader).EAN128 = true);

            // Each message carries the decoder name given to RetrieveBasicData, and Result carries
            // the scanner's nonzero code.
            Assert.Contains("ISBT", fixedDecoder.Message);
            Assert.Contains("Code 128", option.Message);
            Assert.NotEqual(0, option.Result);
        }
    }
}
