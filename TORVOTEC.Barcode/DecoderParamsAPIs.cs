/*
 * Wraps a Reader's decoder settings for each barcode type in a class derived from
 * DecoderParamsAPI. The postal, coupon and Code 32 classes do one thing: their constructors call
 * RetrieveBasicData with a type and a label. The other classes keep the Reader and call
 * RetrieveBasicData again on every get or set, so each access works on freshly loaded
 * CurrentDecoderParams. Getters read a dec_specific.dwUntypedN slot, while setters write the
 * matching prvdec_specific slot (or dwMinLength/dwMaxLength) and then call SetBasicData. Bool
 * options pass through ConvertUIntToBool and ConvertBoolToUInt, while uint and int values go
 * through unconverted.
 */
using TORVOTEC;

namespace TORVOTEC.Barcode
{
    /// <summary>
    /// Loads the UPU ID tag settings once, at construction, and exposes no options of its own;
    /// nothing in this class reloads them later.
    /// </summary>
    public class dpIDTAG:DecoderParamsAPI
    {
        public dpIDTAG(Reader clsReader)
        {
            RetrieveBasicData(clsReader, DecoderTypes.IDTAG, "UPU 4 State Id Tag");
        }
    }

    /// <summary>
    /// Same one-shot pattern as dpIDTAG: the data is loaded in the constructor with
    /// DecoderTypes.COUPON and never refreshed by this class.
    /// </summary>
    public class dpCOUPON:DecoderParamsAPI
    {
        public dpCOUPON(Reader clsReader)
        {
            RetrieveBasicData(clsReader, DecoderTypes.COUPON, "Coupon");
        }
    }

    /// <summary>
    /// One-shot load for DecoderTypes.DUTCHPOSTAL; the class keeps no Reader, so it cannot reload
    /// or write anything itself.
    /// </summary>
    public class dpDUTCHPOSTAL:DecoderParamsAPI
    {
        public dpDUTCHPOSTAL(Reader clsReader)
        {
            RetrieveBasicData(clsReader, DecoderTypes.DUTCHPOSTAL, "KIX (Netherlands) Post");
        }
    }

    /// <summary>
    /// One-shot load for DecoderTypes.CANPOSTAL, with no properties beyond those of
    /// DecoderParamsAPI.
    /// </summary>
    public class dpCANPOSTAL:DecoderParamsAPI
    {
        public dpCANPOSTAL(Reader clsReader)
        {
            RetrieveBasicData(clsReader, DecoderTypes.CANPOSTAL, "Canada Post");
        }
    }

    /// <summary>
    /// One-shot load for DecoderTypes.AUSPOSTAL; like the other postal wrappers it keeps no Reader
    /// of its own.
    /// </summary>
    public class dpAUSPOSTAL:DecoderParamsAPI
    {
        public dpAUSPOSTAL(Reader clsReader)
        {
            RetrieveBasicData(clsReader, DecoderTypes.AUSPOSTAL, "Aus Post");
        }
    }

    /// <summary>
    /// One-shot load for DecoderTypes.BRITISH, the last of the postal wrappers that only read at
    /// construction.
    /// </summary>
    public class dpBRITISH:DecoderParamsAPI
    {
        public dpBRITISH(Reader clsReader)
        {
            RetrieveBasicData(clsReader, DecoderTypes.BRITISH, "British Post");
        }
    }

    /// <summary>
    /// Code 128 options sit in slots 1 to 6: EAN128 1, ISBT128 2, Other128 3, ISBT128ConcatMode 4,
    /// CheckISBTTable 5, ISBTConcatRedundancy 6; slot 0 is neither read nor written. Each setter
    /// reloads and then writes only its own slot, unlike the Code 39 classes, which write every
    /// option back.
    /// </summary>
    public class dpCODE128:DecoderParamsAPI
    {
        /// <summary>
        /// Stored so that every accessor can reload from and write to the reader given at
        /// construction.
        /// </summary>
        private Reader CurrentReader;
        /// <summary>
        /// Scratch copies of the last value read or written; every getter overwrites its field from
        /// the reader before returning, so these never answer a read on their own.
        /// </summary>
        private bool bEAN128;
        private bool bISBT128;
        private bool bOther128;
        private bool bCheckISBTTable;

        /// <summary>
        /// Construction loads nothing here; the first property access makes the first
        /// RetrieveBasicData call.
        /// </summary>
        public dpCODE128(Reader clsReader)
        {
            CurrentReader = clsReader;
        }

        public bool EAN128
        {
            get 
            {
                // Reloading before the read makes the result reflect the reader now, not what this
                // object last saw.
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE128, "Code 128");
                bEAN128 = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped1);
                return bEAN128;
            }
            set 
            {
                // The field is set before the reload, which is harmless: RetrieveBasicData lives
                // in the base class and cannot touch this private field.
                bEAN128 = value; 
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE128, "Code 128");
                // The write goes to prvdec_specific, while the getter reads dec_specific.
                CurrentDecoderParams.prvdec_specific.dwUntyped1 = ConvertBoolToUInt(bEAN128);
                // Called after the slot is written so that CurrentDecoderParams already holds the
                // new value when SetBasicData uses it.
                SetBasicData(CurrentReader, DecoderTypes.CODE128);
            }
        }
        /// <summary>
        /// Slot 2, following the same reload, write and SetBasicData order as EAN128.
        /// </summary>
        public bool ISBT128
        {
            get 
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE128, "Code 128");
                bISBT128 = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped2);
                return bISBT128;
            }
            set 
            {
                bISBT128 = value;
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE128, "Code 128");
                CurrentDecoderParams.prvdec_specific.dwUntyped2 = ConvertBoolToUInt(bISBT128);
                SetBasicData(CurrentReader, DecoderTypes.CODE128);
            }
        }
        /// <summary>
        /// Slot 3, handled the same way as the other Code 128 flags.
        /// </summary>
        public bool Other128
        {
            get 
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE128, "Code 128");
                bOther128 = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped3);
                return bOther128;
            }
            set 
            {
                bOther128 = value;
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE128, "Code 128");
                CurrentDecoderParams.prvdec_specific.dwUntyped3 = ConvertBoolToUInt(bOther128);
                SetBasicData(CurrentReader, DecoderTypes.CODE128);
            }
        }
        /// <summary>
        /// A raw uint in slot 4 with no range check here; any value is written as given.
        /// </summary>
        public uint ISBT128ConcatMode
        {
            get 
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE128, "Code 128");
                return CurrentDecoderParams.dec_specific.dwUntyped4;
            }
            set 
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE128, "Code 128");
                CurrentDecoderParams.prvdec_specific.dwUntyped4 = value;
                SetBasicData(CurrentReader, DecoderTypes.CODE128);
            }
        }
        /// <summary>
        /// Slot 5, a bool flag converted through ConvertBoolToUInt like the others.
        /// </summary>
        public bool CheckISBTTable
        {
            get 
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE128, "Code 128");
                bCheckISBTTable = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped5);
                return bCheckISBTTable;
            }
            set 
            {
                bCheckISBTTable = value;
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE128, "Code 128");
                CurrentDecoderParams.prvdec_specific.dwUntyped5 = ConvertBoolToUInt(bCheckISBTTable);
                SetBasicData(CurrentReader, DecoderTypes.CODE128);
            }
        }

        /// <summary>
        /// A raw uint in slot 6; like the concat mode it is passed through unchanged, so for
        /// example 3 is stored as 3.
        /// </summary>
        public uint ISBTConcatRedundancy
        {
            get 
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE128, "Code 128");
                return CurrentDecoderParams.dec_specific.dwUntyped6;
            }
            set 
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE128, "Code 128");
                CurrentDecoderParams.prvdec_specific.dwUntyped6 = value;
                SetBasicData(CurrentReader, DecoderTypes.CODE128);
            }
        }

                                        
        /// <summary>
        /// Length limits live in dwMaxLength and dwMinLength, not in a dec_specific slot, and are
        /// set directly on CurrentDecoderParams rather than through prvdec_specific.
        /// </summary>
        public override int MaximumLength
        {
            get
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE128, "Code 128");
                return CurrentDecoderParams.dwMaxLength;
            }

            set
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE128, "Code 128");
                // Nothing compares this with MinimumLength, so a maximum below the minimum is
                // written as given.
                CurrentDecoderParams.dwMaxLength = value;
                SetBasicData(CurrentReader, DecoderTypes.CODE128);
            }
        }

        /// <summary>
        /// Same pattern as MaximumLength, bound to dwMinLength and DecoderTypes.CODE128.
        /// </summary>
        public override int MinimumLength
        {
            get
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE128, "Code 128");
                return CurrentDecoderParams.dwMinLength;
            }

            set
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE128, "Code 128");
                CurrentDecoderParams.dwMinLength = value;
                SetBasicData(CurrentReader, DecoderTypes.CODE128);
            }
        }
    }
    /// <summary>
    /// Code 39 loads and writes the whole option set: RetrieveData copies seven slots into fields,
    /// a setter changes one field, and SetData writes all seven back. Slot map: CheckEnable 0,
    /// CheckXmit 1, AppendMode 2, FullAscii 3, Code32Conv 5, Code32Prefix 6, StartStopXmit 7. Slot
    /// 4 is neither read nor written.
    /// </summary>
    public class dpCODE39:DecoderParamsAPI
    {
        private Reader CurrentReader;
        private bool bCheckEnable;
        private bool bCheckXmit;
        private bool bStartStopXmit;
        private bool bAppendMode;
        private bool bFullAscii;
        private bool bCode32Conv;
        private bool bCode32Prefix;
      
        /// <summary>
        /// Refreshes CurrentDecoderParams and then every field from dec_specific, so afterwards the
        /// fields mirror the reader. StartStopXmit is read third but comes from slot 7.
        /// </summary>
        private void RetrieveData()
        {
            RetrieveBasicData(CurrentReader, DecoderTypes.CODE39, "Code 39");
            
            bCheckEnable = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped0);
            bCheckXmit = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped1);
            bStartStopXmit = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped7);
            bAppendMode = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped2);
            bFullAscii = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped3);
            bCode32Conv = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped5);
            bCode32Prefix = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped6);
        }

        /// <summary>
        /// Writes every field, not just the one that changed. Each setter loads the fields from the
        /// reader first, so the options it does not change go back as the reader has them.
        /// </summary>
        private void SetData()
        {
            // This reload refills CurrentDecoderParams but leaves the private fields alone, so the
            // values the setter just placed in the fields are the ones written.
            RetrieveBasicData(CurrentReader, DecoderTypes.CODE39, "Code 39");
            
            CurrentDecoderParams.prvdec_specific.dwUntyped0 = ConvertBoolToUInt(bCheckEnable);
            CurrentDecoderParams.prvdec_specific.dwUntyped1 = ConvertBoolToUInt(bCheckXmit);
            CurrentDecoderParams.prvdec_specific.dwUntyped7 = ConvertBoolToUInt(bStartStopXmit);
            CurrentDecoderParams.prvdec_specific.dwUntyped2 = ConvertBoolToUInt(bAppendMode);
            CurrentDecoderParams.prvdec_specific.dwUntyped3 = ConvertBoolToUInt(bFullAscii);
            CurrentDecoderParams.prvdec_specific.dwUntyped5 = ConvertBoolToUInt(bCode32Conv);
            CurrentDecoderParams.prvdec_specific.dwUntyped6 = ConvertBoolToUInt(bCode32Prefix);

            SetBasicData(CurrentReader, DecoderTypes.CODE39);
        }

        public dpCODE39(Reader clsReader)
        {
            CurrentReader = clsReader;
        }

        /// <summary>
        /// For example, if the reader has CheckEnable 0 and FullAscii 1, setting CheckEnable to
        /// true loads both, sets bCheckEnable, and SetData writes 1 to slot 0 and 1 again to slot
        /// 3.
        /// </summary>
        public bool CheckEnable
        {
            get 
            {
                RetrieveData();
                return bCheckEnable;
            }
            set 
            {
                // Skipping this load would leave the other six fields at whatever this object last
                // saw, and SetData would write those values back over the reader's.
                RetrieveData();
                bCheckEnable = value;
                SetData();
            }
        }
        public bool CheckXmit
        {
            get 
            {
                RetrieveData();
                return bCheckXmit;                
            }
            set 
            {
                RetrieveData();
                bCheckXmit = value;
                SetData();
            }
        }
        /// <summary>
        /// Slot 7, the highest slot Code 39 uses.
        /// </summary>
        public bool StartStopXmit
        {
            get 
            {
                RetrieveData();
                return bStartStopXmit;
            }
            set 
            {
                RetrieveData();
                bStartStopXmit = value;
                SetData();
            }
        }
        public bool AppendMode
        {
            get 
            {
                RetrieveData();
                return bAppendMode;
            }
            set 
            {
                RetrieveData();
                // Like every Code 39 setter, this also rewrites the other six options, from the
                // fields RetrieveData has just loaded.
                bAppendMode = value;
                SetData();
            }
        }
        public bool FullAscii
        {
            get 
            {
                RetrieveData();
                return bFullAscii;
            }
            set 
            {
                RetrieveData();
                bFullAscii = value;
                SetData();
            }
        }
        /// <summary>
        /// Slot 5, paired with Code32Prefix in slot 6; both are Code 39 options and are set apart
        /// from dpCODE32, which exposes nothing.
        /// </summary>
        public bool Code32Conv
        {
            get 
            {
                RetrieveData();
                return bCode32Conv;
            }
            set 
            {
                RetrieveData();
                bCode32Conv = value;
                SetData();
            }
        }
        public bool Code32Prefix
        {
            get 
            {
                RetrieveData();
                return bCode32Prefix;
            }
            set 
            {
                RetrieveData();
                bCode32Prefix = value;
                SetData();
            }
        }
        /// <summary>
        /// The length accessors bypass RetrieveData and SetData and touch only dwMaxLength or
        /// dwMinLength, so the seven option fields are not refreshed by them.
        /// </summary>
        public override int MaximumLength
        {
            get
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE39, "Code 39");
                return CurrentDecoderParams.dwMaxLength;
            }

            set
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE39, "Code 39");
                CurrentDecoderParams.dwMaxLength = value;
                SetBasicData(CurrentReader, DecoderTypes.CODE39);
            }
        }

        /// <summary>
        /// Writes dwMinLength only; it is not checked against dwMaxLength here.
        /// </summary>
        public override int MinimumLength
        {
            get
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE39, "Code 39");
                return CurrentDecoderParams.dwMinLength;
            }

            set
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE39, "Code 39");
                CurrentDecoderParams.dwMinLength = value;
                SetBasicData(CurrentReader, DecoderTypes.CODE39);
            }
        }
    }

    /// <summary>
    /// Loads the Code 32 data once in the constructor and exposes no options of its own.
    /// </summary>
    public class dpCODE32:DecoderParamsAPI
    {
        public dpCODE32(Reader clsReader)
        {
            RetrieveBasicData(clsReader, DecoderTypes.CODE32, "Code 32");
        }
    }

    /// <summary>
    /// EAN-8 uses the same load-all, write-all pattern over slots 0 to 5: ConvertToEAN13 0,
    /// CheckXmit 1, AddendaReq 2, AddendaSep 3, Dig2Addenda 4, Dig5Addenda 5. It has no length
    /// overrides, so any MinimumLength or MaximumLength comes from DecoderParamsAPI.
    /// </summary>
    public class dpEAN8:DecoderParamsAPI
    {
        private Reader CurrentReader;
        private bool bCheckXmit;
        private bool bConvertToEAN13;
        private bool bDig2Addenda;
        private bool bDig5Addenda;
        private bool bAddendaReq;
        private bool bAddendaSep;
       


        public dpEAN8(Reader clsReader)
        {
            CurrentReader = clsReader;
        }
        /// <summary>
        /// The same option names sit in different slots in dpEAN13, so slot numbers cannot be
        /// copied from one class to the other.
        /// </summary>
        private void RetrieveData()
        {
            RetrieveBasicData(CurrentReader, DecoderTypes.EAN8, "EAN-8");
            
            bConvertToEAN13 = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped0);
            bCheckXmit = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped1);
            bAddendaReq = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped2);
            bAddendaSep = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped3);
            bDig2Addenda = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped4);
            bDig5Addenda = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped5);
        }
        /// <summary>
        /// All six slots are written from the fields, which each setter loads from the reader
        /// first.
        /// </summary>
        private void SetData()
        {
            RetrieveBasicData(CurrentReader, DecoderTypes.EAN8, "EAN-8");
            
            CurrentDecoderParams.prvdec_specific.dwUntyped0 = ConvertBoolToUInt(bConvertToEAN13);
            CurrentDecoderParams.prvdec_specific.dwUntyped1 = ConvertBoolToUInt(bCheckXmit);
            CurrentDecoderParams.prvdec_specific.dwUntyped2 = ConvertBoolToUInt(bAddendaReq);
            CurrentDecoderParams.prvdec_specific.dwUntyped3 = ConvertBoolToUInt(bAddendaSep);
            CurrentDecoderParams.prvdec_specific.dwUntyped4 = ConvertBoolToUInt(bDig2Addenda);
            CurrentDecoderParams.prvdec_specific.dwUntyped5 = ConvertBoolToUInt(bDig5Addenda);

            SetBasicData(CurrentReader, DecoderTypes.EAN8);
        }


        /// <summary>
        /// Slot 0, which in dpEAN13 holds CheckXmit instead.
        /// </summary>
        public bool ConvertToEAN13
        {
            get 
            {
                RetrieveData();
                return bConvertToEAN13;
            }
            set 
            {
                RetrieveData();
                bConvertToEAN13 = value;
                SetData();
            }
        }
        public bool CheckXmit
        {
            get 
            {
                RetrieveData();
                return bCheckXmit;
            }
            set 
            {
                RetrieveData();
                bCheckXmit = value;
                SetData();
            }
        }

        /// <summary>
        /// Dig2Addenda (slot 4) and Dig5Addenda (slot 5) are separate flags, and nothing here stops
        /// both from being on at once.
        /// </summary>
        public bool Dig2Addenda
        {
            get 
            {
                RetrieveData();
                return bDig2Addenda;
            }
            set 
            {
                RetrieveData();
                bDig2Addenda = value;
                SetData();
            }
        }
        public bool Dig5Addenda
        {
            get 
            {
                RetrieveData();
                return bDig5Addenda;
            }
            set 
            {
                RetrieveData();
                bDig5Addenda = value;
                SetData();
            }
        }
        /// <summary>
        /// Slot 2, written back together with the other five after a reload.
        /// </summary>
        public bool AddendaReq
        {
            get 
            {
                RetrieveData();
                return bAddendaReq;
            }
            set 
            {
                RetrieveData();
                bAddendaReq = value;
                SetData();
            }
        }
        public bool AddendaSep
        {
            get 
            {
                RetrieveData();
                return bAddendaSep;                
            }
            set 
            {
                RetrieveData();
                bAddendaSep = value;
                SetData();
            }
        }
    }

    /// <summary>
    /// EAN-13 follows the EAN-8 pattern over slots 0 to 5: CheckXmit 0, AddendaReq 1, AddendaSep 2,
    /// Dig2Addenda 3, Dig5Addenda 4, ConvertISBN 5. It has no length overrides.
    /// </summary>
    public class dpEAN13:DecoderParamsAPI
    {
        private Reader CurrentReader;
        private bool bCheckXmit;
        private bool bDig2Addenda;
        private bool bDig5Addenda;
        private bool bAddendaReq;
        private bool bAddendaSep;
        private bool bConvertISBN;

        public dpEAN13(Reader clsReader)
        {
            CurrentReader = clsReader;
        }
        /// <summary>
        /// With CheckXmit at slot 0, each shared option sits one slot lower than in EAN-8; for
        /// example, AddendaSep is slot 2 here and slot 3 there.
        /// </summary>
        private void RetrieveData()
        {
            RetrieveBasicData(CurrentReader, DecoderTypes.EAN13, "EAN-13");
            
            bCheckXmit = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped0);
            bAddendaReq = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped1);
            bAddendaSep = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped2);
            bDig2Addenda = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped3);
            bDig5Addenda = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped4);
            bConvertISBN = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped5);
        }

        /// <summary>
        /// Every option is rewritten on each set. Each setter loads the fields first, so the other
        /// fields hold the reader's values.
        /// </summary>
        private void SetData()
        {
            RetrieveBasicData(CurrentReader, DecoderTypes.EAN13, "EAN-13");
            
            CurrentDecoderParams.prvdec_specific.dwUntyped0 = ConvertBoolToUInt(bCheckXmit);
            CurrentDecoderParams.prvdec_specific.dwUntyped1 = ConvertBoolToUInt(bAddendaReq);
            CurrentDecoderParams.prvdec_specific.dwUntyped2 = ConvertBoolToUInt(bAddendaSep);
            CurrentDecoderParams.prvdec_specific.dwUntyped3 = ConvertBoolToUInt(bDig2Addenda);
            CurrentDecoderParams.prvdec_specific.dwUntyped4 = ConvertBoolToUInt(bDig5Addenda);
            CurrentDecoderParams.prvdec_specific.dwUntyped5 = ConvertBoolToUInt(bConvertISBN);

            SetBasicData(CurrentReader, DecoderTypes.EAN13);
        }

        public bool CheckXmit
        {
            get 
            {
                RetrieveData();
                return bCheckXmit;
            }
            set
            {
                RetrieveData();
                bCheckXmit = value;
                SetData();
            }
        }
        public bool Dig2Addenda
        {
            get 
            {
                RetrieveData();
                return bDig2Addenda;
            }
            set
            {
                RetrieveData();
                bDig2Addenda = value;
                SetData();
            }
        }
        public bool Dig5Addenda
        {
            get 
            {
                RetrieveData();
                return bDig5Addenda;
            }
            set
            {
                RetrieveData();
                bDig5Addenda = value;
                SetData();
            }
        }
        public bool AddendaReq
        {
            get 
            {
                RetrieveData();
                return bAddendaReq;
            }
            set
            {
                RetrieveData();
                bAddendaReq = value;
                SetData();
            }
        }
        public bool AddendaSep
        {
            get 
            {
                RetrieveData();
                return bAddendaSep;
            }
            set
            {
                RetrieveData();
                bAddendaSep = value;
                SetData();
            }
        }
        /// <summary>
        /// Slot 5, the same slot that dpEAN8 uses for Dig5Addenda.
        /// </summary>
        public bool ConvertISBN
        {
            get 
            {
                RetrieveData();
                return bConvertISBN;
            }
            set
            {
                RetrieveData();
                bConvertISBN = value;
                SetData();
            }
        }
    }

    /// <summary>
    /// Codabar options use slots 1 to 4: ClsiEditing 1, NotisEditing 2, VerifyCheckDigit 3,
    /// ReportCheckDigit 4. Slot 0 is neither read nor written, so nothing in it is set through this
    /// class.
    /// </summary>
    public class dpCODABAR:DecoderParamsAPI
    {
        private bool bClsiEditing;
        private bool bNotisEditing;
        private bool bVerifyCheckDigit;
        private bool bReportCheckDigit;
        private Reader CurrentReader;
        /// <summary>
        /// Reloads and copies all four flags, so a setter that calls this first only changes the
        /// one field it assigns.
        /// </summary>
        private void RetrieveData()
        {
            RetrieveBasicData(CurrentReader, DecoderTypes.CODABAR, "Codabar");
            
            bClsiEditing = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped1);
            bNotisEditing = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped2);
            bVerifyCheckDigit = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped3);
            bReportCheckDigit = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped4);
        }
        /// <summary>
        /// Writes the four fields back after a reload; the setter's earlier RetrieveData is what
        /// keeps the three untouched flags at the reader's values.
        /// </summary>
        private void SetData()
        {
            RetrieveBasicData(CurrentReader, DecoderTypes.CODABAR, "Codabar");
            
            CurrentDecoderParams.prvdec_specific.dwUntyped1 = ConvertBoolToUInt(bClsiEditing);
            CurrentDecoderParams.prvdec_specific.dwUntyped2 = ConvertBoolToUInt(bNotisEditing);
            CurrentDecoderParams.prvdec_specific.dwUntyped3 = ConvertBoolToUInt(bVerifyCheckDigit);
            CurrentDecoderParams.prvdec_specific.dwUntyped4 = ConvertBoolToUInt(bReportCheckDigit);

            SetBasicData(CurrentReader, DecoderTypes.CODABAR);
        }

        public dpCODABAR(Reader clsReader)
        {
            CurrentReader = clsReader;
        }

        /// <summary>
        /// Slot 1, following the RetrieveData, assign, SetData order of every Codabar setter.
        /// </summary>
        public bool ClsiEditing
        {
            get 
            {
                RetrieveData();
                return bClsiEditing;
            }
            set 
            {
                RetrieveData();
                bClsiEditing = value;
                SetData();
            }
        }
        public bool NotisEditing
        {
            get 
            {
                RetrieveData();
                return bNotisEditing;
            }
            set 
            {
                RetrieveData();
                bNotisEditing = value;
                SetData();
            }
        }
        /// <summary>
        /// ReportCheckDigit and VerifyCheckDigit are separate slots (4 and 3). Setting one rewrites
        /// the other as the reader has it.
        /// </summary>
        public bool ReportCheckDigit
        {
            get 
            {
                RetrieveData();
                return bReportCheckDigit;
            }
            set 
            {
                RetrieveData();
                bReportCheckDigit = value;
                SetData();
            }
        }
        public bool VerifyCheckDigit
        {
            get 
            {
                RetrieveData();
                return bVerifyCheckDigit;
            }
            set 
            {
                RetrieveData();
                bVerifyCheckDigit = value;
                SetData();
            }
        }
        
        /// <summary>
        /// Bound to DecoderTypes.CODABAR; like the other length accessors it leaves the four flag
        /// fields unrefreshed.
        /// </summary>
        public override int MaximumLength
        {
            get
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODABAR, "Codabar");
                return CurrentDecoderParams.dwMaxLength;
            }

            set
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODABAR, "Codabar");
                CurrentDecoderParams.dwMaxLength = value;
                SetBasicData(CurrentReader, DecoderTypes.CODABAR);
            }
        }

        /// <summary>
        /// Writes dwMinLength with no comparison against dwMaxLength.
        /// </summary>
        public override int MinimumLength
        {
            get
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODABAR, "Codabar");
                return CurrentDecoderParams.dwMinLength;
            }

            set
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODABAR, "Codabar");
                CurrentDecoderParams.dwMinLength = value;
                SetBasicData(CurrentReader, DecoderTypes.CODABAR);
            }
        }
    }

    /// <summary>
    /// Code 11 mixes a raw uint count in slot 1 with a bool in slot 2. As in dpCODE128, each setter
    /// reloads and then writes only its own slot.
    /// </summary>
    public class dpCODE11:DecoderParamsAPI
    {
        private bool bReportCheckDigit;
        private Reader CurrentReader;
        
        public dpCODE11(Reader clsReader)
        {
            CurrentReader = clsReader;
        }

        
        /// <summary>
        /// Passed through as a uint with no range check, so 0 or any larger number goes to slot 1
        /// as given.
        /// </summary>
        public uint CheckDigitCount
        {
            get 
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE11, "Code 11");
                return CurrentDecoderParams.dec_specific.dwUntyped1;
            }
            set 
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE11, "Code 11");
                CurrentDecoderParams.prvdec_specific.dwUntyped1 = value;
                SetBasicData(CurrentReader, DecoderTypes.CODE11);
            }
        }
        public bool ReportCheckDigit
        {
            get 
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE11, "Code 11");
                bReportCheckDigit = ConvertUIntToBool(CurrentDecoderParams.dec_specific.dwUntyped2);
                return bReportCheckDigit;
            }
            set
            {
                // The field is set before the reload; RetrieveBasicData cannot reach this private
                // field, so the value survives to the conversion below.
                bReportCheckDigit = value;
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE11, "Code 11");
                CurrentDecoderParams.prvdec_specific.dwUntyped2 = ConvertBoolToUInt(bReportCheckDigit);
                SetBasicData(CurrentReader, DecoderTypes.CODE11);
            }
        }
       
        /// <summary>
        /// Same pattern as the other length overrides, bound to DecoderTypes.CODE11.
        /// </summary>
        public override int MaximumLength
        {
            get
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE11, "Code 11");
                return CurrentDecoderParams.dwMaxLength;
            }

            set
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE11, "Code 11");
                CurrentDecoderParams.dwMaxLength = value;
                SetBasicData(CurrentReader, DecoderTypes.CODE11);
            }
        }

        /// <summary>
        /// Writes dwMinLength only; it is not compared with MaximumLength here.
        /// </summary>
        public override int MinimumLength
        {
            get
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE11, "Code 11");
                return CurrentDecoderParams.dwMinLength;
            }

            set
            {
                RetrieveBasicData(CurrentReader, DecoderTypes.CODE11, "Code 11");
                CurrentDecoderParams.dwMinLength = value;
                SetBasicData(CurrentReader, DecoderTypes.CODE11);
            }
        }

    }

}
