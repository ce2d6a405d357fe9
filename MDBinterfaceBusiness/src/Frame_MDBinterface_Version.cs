/*
 * Parse rebuilds version from the data field, reading two characters at a time through GetByte and
 * appending each value as one character; it always reports success.
 */
using System;


namespace MDBinterfaceBusiness
{
    public class Frame_MDBinterface_Version : MDBinterfaceFrame
    {
        #region accessors
        public string version {
            get; 
            private set;
        }
        #endregion

        public Frame_MDBinterface_Version()
        {
        }
        public override bool Parse() {
            version = "";
            int data;
            for (int i = 0; i < DataStr.Length/2; i++) {
                data = GetByte(i * 2, DataStr, 2);
                version += Convert.ToString((char)data);
            }
            return true;
        }
    }
}
