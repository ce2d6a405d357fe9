/*
 * Turns the cashless id reply held in DataStr into manufacturer, serial and model strings plus a
 * raw version string. Parse checks the length first, then reads one byte at every second character
 * and appends each byte as a char.
 */
using System;

namespace MDBinterfaceBusiness
{
    /// <summary>
    /// Cashless id reply: byte 0 is skipped, then fields of 3, 12 and 12 ASCII bytes, then a 2-byte
    /// version.
    /// </summary>
    public class Frame_Cashless_Id : MDBinterfaceFrame
    {
        public string manufacturerCode { get; private set; }
        public string serialNumber { get; private set; }
        public string modelNumber { get; private set; }   
        public string swVersion {get; private set; }

        public Frame_Cashless_Id() { }

        /// <summary>
        /// When DataStr is shorter than 60 characters, this returns false and leaves every field
        /// unset.
        /// </summary>
        public override bool Parse()
        {
            // The reads go up to character 59.
            if (DataStr.Length >= 60)
            {
                manufacturerCode = "";
                // Byte i starts at character i*2, so i=1..3 reads characters 2 to 7.
                for (int i = 1; i < 4; i++)
                {
                    byte val = GetByte(i * 2, DataStr);
                    manufacturerCode = manufacturerCode + Convert.ToString((char)val);
                }

                serialNumber = "";
                for (int i = 4; i < 16; i++)
                {
                    byte val = GetByte(i * 2, DataStr);
                    serialNumber = serialNumber + Convert.ToString((char)val);
                }

                modelNumber = "";
                // The range i=16..27 covers characters 32 to 55, ending just before the version at
                // 56.
                for (int i = 16; i < 28; i++)
                {
                    byte val = GetByte(i * 2, DataStr);
                    modelNumber = modelNumber + Convert.ToString((char)val);
                }

                // The version is kept as four raw characters, not converted to text.
                swVersion = DataStr.Substring(56, 4);
                return true;
            }
            else return false;
        }
    }
}
