/*
 * Returns fixed version strings set in the field initializers, with "N.A." for the firmware
 * manufacturing date and the serial number. Nothing is read from the reader, so every instance
 * returns the same values.
 */
using System;

namespace TORVOTEC.RFID
{
    public class Version
    {
        readonly string iAPIVersion = "1.0.0";

        readonly string iAssembly = "1.0.0";

        readonly string iFWMfgDate = "N.A.";

        readonly string iFWVersion = "1.0.0";

        readonly string iSerialNumber = "N.A.";

        public Version()
        {
        }

        public string APIVersion
        {
            get
            {
                return iAPIVersion;
            }
        }

        public string Assembly
        {
            get
            {
                return iAssembly;
            }
        }

        public string FWMfgDate
        {
            get
            {
                return iFWMfgDate;
            }
        }

        public string FWVersion
        {
            get
            {
                return iFWVersion;
            }
        }

        public string SerialNumber
        {
            get
            {
                return iSerialNumber;
            }
        }

    }
}
