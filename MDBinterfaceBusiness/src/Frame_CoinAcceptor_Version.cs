/*
 * Decodes a coin acceptor identification reply by turning runs of bytes into text, one character
 * per byte. Three bytes form the manufacturer code, twelve the serial number and eleven the model
 * number.
 */
using System;

namespace MDBinterfaceBusiness
{
    public class Frame_CoinAcceptor_Version : MDBinterfaceFrame
    {
        public string manufacturerCode { get; private set; }
        public string serialNumber { get; private set; }
        public string modelNumber { get; private set; }
        public string swVersion { get; private set; }
        
        public Frame_CoinAcceptor_Version() { }

        public override bool Parse()
        {
            // 28 bytes: the software version is read at characters 52 to 55.
            if (DataStr.Length >= 56)
            {
                // Convert Manufacturer Code to string
                manufacturerCode = "";
                for (int i = 0; i < 3; i++)
                {
                    byte val = GetByte(i * 2, DataStr);
                    // Each byte is cast straight to a char, so byte values 0-255 become the
                    // matching UTF-16 code units.
                    manufacturerCode = manufacturerCode + Convert.ToString((char)val);
                }

                // Convert Serial Number Code to string
                serialNumber = "";
                // Byte indexes 3-14 occupy characters 6-29, directly after the manufacturer bytes
                // at characters 0-5.
                for (int i = 3; i < 15; i++)
                {
                    byte val = GetByte(i * 2, DataStr);
                    serialNumber = serialNumber + Convert.ToString((char)val);
                }

                // Convert Model Number to string
                modelNumber = "";
                for (int i = 15; i < 26; i++)
                {
                    byte val = GetByte(i * 2, DataStr);
                    modelNumber = modelNumber + Convert.ToString((char)val);
                }
                // The version stays as four hex characters rather than being converted to text.
                swVersion = DataStr.Substring(52, 4);
                return true;
            }
            return false;
        }

     }
}
