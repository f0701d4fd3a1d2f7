using System.Runtime.InteropServices;
using TORVOTEC.Exceptions;

namespace TORVOTEC.Barcode
{
    /// <summary>
    /// Base of every decoder parameter class: one decoder's parameters as the scanner reported
    /// them. Getters read dec_specific and setters change prvdec_specific; SetBasicData copies
    /// prvdec_specific across before it writes the lengths and dec_specific to the scanner.
    /// </summary>
    public class DecoderParamsAPI
    {
        /// <summary>
        /// Eight slots whose meaning depends on the decoder.
        /// </summary>
        internal struct DEC_SPECIFIC
        {
            public uint dwUntyped0;
            public uint dwUntyped1;
            public uint dwUntyped2;
            public uint dwUntyped3;
            public uint dwUntyped4;
            public uint dwUntyped5;
            public uint dwUntyped6;
            public uint dwUntyped7;
        }

        /// <summary>
        /// The native record is dwMaxLength, dwMinLength and dec_specific, in that order, written
        /// in place through a pointer; prvdec_specific follows it and stays on this side.
        /// </summary>
        internal struct DECODER_PARAMS
        {
            public int dwMaxLength;
            public int dwMinLength;
            public DEC_SPECIFIC dec_specific;
            public DEC_SPECIFIC prvdec_specific;
        }

        [DllImport("scnapi32.dll")]
        private static extern unsafe int SCAN_GetDecoderParams(int hScanner, DecoderTypes decoder, DECODER_PARAMS* pParams);

        [DllImport("scnapi32.dll")]
        private static extern unsafe int SCAN_SetDecoderParams(int hScanner, DecoderTypes decoder, DECODER_PARAMS* pParams);

        internal DECODER_PARAMS CurrentDecoderParams;

        /// <summary>
        /// The name last given to RetrieveBasicData, for the message of a refused SetBasicData.
        /// </summary>
        private string DecoderName;

        /// <summary>
        /// Reads the decoder's parameters from the scanner into CurrentDecoderParams, both slot sets
        /// alike, so a following SetBasicData sends back what the caller did not change.
        /// </summary>
        protected void RetrieveBasicData(Reader clsReader, DecoderTypes decoder, string sName)
        {
            DecoderName = sName;

            int result = SCAN_GetDecoderParams(clsReader.hScanner, decoder);
            if (result != 0)
            {
                throw new OperationFailureException(sName + ": the scanner refused to read the decoder parameters, result " + result, result);
            }

            CurrentDecoderParams.prvdec_specific = CurrentDecoderParams.dec_specific;
        }

        /// <summary>
        /// Copies prvdec_specific into dec_specific and writes the lengths and the slots to the
        /// scanner.
        /// </summary>
        protected void SetBasicData(Reader clsReader, DecoderTypes decoder)
        {
            CurrentDecoderParams.dec_specific = CurrentDecoderParams.prvdec_specific;

            int result = SCAN_SetDecoderParams(clsReader.hScanner, decoder);
            if (result != 0)
            {
                throw new OperationFailureException(DecoderName + ": the scanner refused the decoder parameters, result " + result, result);
            }
        }

        protected bool ConvertUIntToBool(uint value)
        {
            return value != 0;
        }

        protected uint ConvertBoolToUInt(bool value)
        {
            return value ? 1u : 0u;
        }

        /// <summary>
        /// Decoders without an override keep the lengths read by their last RetrieveBasicData; a
        /// value set here stays in this object and is not written to the scanner.
        /// </summary>
        public virtual int MaximumLength
        {
            get
            {
                return CurrentDecoderParams.dwMaxLength;
            }

            set
            {
                CurrentDecoderParams.dwMaxLength = value;
            }
        }

        public virtual int MinimumLength
        {
            get
            {
                return CurrentDecoderParams.dwMinLength;
            }

            set
            {
                CurrentDecoderParams.dwMinLength = value;
            }
        }

        #region Wrapper Stubs .NET <=> Native

        /// <summary>
        /// Each wrapper pins CurrentDecoderParams so native code reads or writes it in place.
        /// </summary>
        private unsafe int SCAN_GetDecoderParams(int hScanner, DecoderTypes decoder)
        {
            fixed (DECODER_PARAMS* p = &CurrentDecoderParams)
            {
                return SCAN_GetDecoderParams(hScanner, decoder, p);
            }
        }

        private unsafe int SCAN_SetDecoderParams(int hScanner, DecoderTypes decoder)
        {
            fixed (DECODER_PARAMS* p = &CurrentDecoderParams)
            {
                return SCAN_SetDecoderParams(hScanner, decoder, p);
            }
        }
        #endregion //API Wrapper Stubs .NET <=> Native
    }
}
