/*
 * Reports the reader as enabled only when the first data byte equals 1; any other value, or empty
 * data, leaves it disabled.
 */
namespace MDBinterfaceBusiness
{
    public class Frame_Cashless_ReaderEnable : MDBinterfaceFrame
    {

        public bool Enabled { get; private set; }

        public Frame_Cashless_ReaderEnable() { }

        public override bool Parse()
        {
            Enabled = false;
            int isEnabled = GetByte(0,DataStr);
            if(isEnabled == 1) Enabled = true;
            return true;
        }
    }
}
