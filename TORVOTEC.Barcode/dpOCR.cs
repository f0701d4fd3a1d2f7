/*
 * Exposes the scanner's OCR setup through two native calls in scnapi32_extend.dll, alongside the
 * common decoder parameters the constructor loads for DecoderTypes.OCR. Read_OCRSET and
 * Write_OCRSET each pass their arguments to a private wrapper with the same name as the native
 * function. The wrapper pins the char arrays and makes the native call with the reader's scanner
 * handle. A read stores the font mode and direction in the public mode and dir fields. Any nonzero
 * native result becomes an OperationFailureException carrying that code.
 */
namespace TORVOTEC.Barcode
{
    #region Using Directives

    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    using TORVOTEC.Exceptions;

    #endregion Using Directives

    /// <summary>
    /// dpOCR is used to control the way that the OCR works.
    /// </summary>
    public class dpOCR : DecoderParamsAPI
    {
        #region Member Variables

        /// <summary>
        /// Supplies the hScanner handle for both native calls. Only the constructor sets it, so the
        /// OCR methods need an instance built with a reader.
        /// </summary>
        private Reader CurrentReader;

        #region OCR functions

        /// <summary>
        /// Members take the default numbering 0 to 4 and cross to native code as int, so their
        /// order sets the value the scanner sees; for example, OCRMODE_MONEY is sent as 3.
        /// </summary>
        public enum OCRMode : int
        {
            OCRMODE_DISABLED,
            OCRMODE_A,
            OCRMODE_B,
            OCRMODE_MONEY,
            OCRMODE_MICR_UNSUPPORTED
        }

        /// <summary>
        /// Receives the font mode read by Read_OCRSET; the native call writes through a pointer
        /// pinned to this field.
        /// </summary>
        public OCRMode mode;

        /// <summary>
        /// Numbered 0 to 3 in declared order, so OCRDIRECTION_RightToLeft is sent as 2, and
        /// reordering changes what the scanner gets.
        /// </summary>
        public enum OCRDirection : int
        {
            OCRDIRECTION_LeftToRight,
            OCRDIRECTION_TopToBottom,
            OCRDIRECTION_RightToLeft,
            OCRDIRECTION_BottomToTop
        }

        public OCRDirection dir; 

        /// <summary>
        /// Font and direction go by pointer so the native side can write them; the char pointers
        /// address 16-bit C# chars.
        /// </summary>
        [DllImport("scnapi32_extend.dll", EntryPoint = "SCAN_GetSetupOCR")]
        private static extern unsafe int SCAN_GetSetupOCR(
            int hScanner,
            OCRMode* pnFont, 
            char* ptcTemplate, 
            char* ptcGroupG,
            char* ptcGroupH, 
            char* ptcCheckChar, 
            OCRDirection* pnDirection);

        [DllImport("scnapi32_extend.dll", EntryPoint = "SCAN_SetupOCR")]
        private static extern unsafe int SCAN_SetupOCR(
            int hScanner,
            OCRMode nFont,
            char* tcTemplate,
            char* tcGroupG,
            char* tcGroupH,
            char* tcCheckChar,
            OCRDirection nDirection);

        #endregion OCR functions

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// The constructor which takes a reader is used to create a link
        /// between this decoder parameter and the reader createing the
        /// decoder.
        /// </summary>
        /// <param name="clsReader">
        /// The reader which is creating this decoder.
        /// </param>
        public dpOCR(Reader clsReader)
        {
            // Loads the common parameters from clsReader directly, before the reader is stored.
            RetrieveBasicData(clsReader, DecoderTypes.OCR, "OCR");

            this.CurrentReader = clsReader;
        }

        #endregion Constructors

        #region OCR function def

        /// <summary>
        /// The font and direction results land in mode and dir, not in the arguments, and every
        /// array must hold at least one element.
        /// </summary>
        public void Read_OCRSET(
            OCRMode pnFont, 
            char[] ptcTemplate,
            char[] ptcGroupG,
            char[] ptcGroupH,
            char[] ptcCheckChar, 
            OCRDirection pnDirection
        )
        {
			// Overload resolution picks the private instance wrapper rather than the extern,
			// because the arguments are an enum and char arrays, not pointers.
			int result = this.SCAN_GetSetupOCR(
                pnFont, ptcTemplate, ptcGroupG, 
                ptcGroupH,ptcCheckChar,pnDirection);
            // Zero is the only result treated as success.
            if (result != 0)
            {
                throw new OperationFailureException("OCR: the scanner refused to read the OCR setup, result " + result, result);
            }
        }

        public void Write_OCRSET(
            OCRMode pnFont, 
            char[] ptcTemplate,
            char[] ptcGroupG,
            char[] ptcGroupH,
            char[] ptcCheckChar, 
            OCRDirection pnDirection
        )
        {
			int result = this.SCAN_SetupOCR(
                pnFont, ptcTemplate, ptcGroupG, 
                ptcGroupH,ptcCheckChar,pnDirection);
            if (result != 0)
            {
                throw new OperationFailureException("OCR: the scanner refused the OCR setup, result " + result, result);
            }
        }

        private unsafe int SCAN_GetSetupOCR(
            dpOCR.OCRMode  pnFont, 
            char[] ptcTemplate,
            char[] ptcGroupG,
            char[] ptcGroupH,
            char[] ptcCheckChar, 
            dpOCR.OCRDirection pnDirection
        )
        {
            // Taking the address of element 0 throws IndexOutOfRangeException on an empty array,
            // before the scanner is reached.
            fixed (char * t = &ptcTemplate[0])
            {
                fixed (char* g = &ptcGroupG[0])
                {
                    fixed (char* h = &ptcGroupH[0])
                    {
                        fixed (char* c = &ptcCheckChar[0])
                        {
                            // mode and dir are fields of this heap object, so they must be pinned
                            // too, or the garbage collector could move them while native code
                            // writes.
                            fixed (dpOCR.OCRMode* f = &this.mode)
                            {
                                fixed (dpOCR.OCRDirection* d = &this.dir)
                                {
                                    return SCAN_GetSetupOCR(
                                        this.CurrentReader.hScanner,
                                        f,
                                        t,
                                        g,
                                        h,
                                        c,
                                        d
                                    );
                                }
                            }
                        }
                     }
                }
            }
        }
         /// <summary>
         /// Pins the arrays in the same way as the read wrapper, but font and direction go by
         /// value, so only the four arrays are fixed.
         /// </summary>
         private unsafe int SCAN_SetupOCR(
            dpOCR.OCRMode  pnFont, 
            char[] ptcTemplate,
            char[] ptcGroupG,
            char[] ptcGroupH,
            char[] ptcCheckChar, 
            dpOCR.OCRDirection pnDirection

        )
        {
            fixed (char * t = &ptcTemplate[0])
            {
                fixed (char* g = &ptcGroupG[0])
                {
                    fixed (char* h = &ptcGroupH[0])
                    {
                        fixed (char* c = &ptcCheckChar[0])
                        {
                            return SCAN_SetupOCR(
                                this.CurrentReader.hScanner,
                                pnFont,
                                t,
                                g,
                                h,
                                c,
                                pnDirection
                            );
                        }
                    }
                }
            }
        }

        #endregion OCR function def	
    }
}
