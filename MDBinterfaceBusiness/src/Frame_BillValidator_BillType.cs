/*
 * Reads the first data byte of a bill-type frame. Any nonzero value marks acceptance as enabled,
 * while zero, or empty data that reads as zero, marks it disabled.
 */
namespace MDBinterfaceBusiness
{
    public class Frame_BillValidator_BillType : MDBinterfaceFrame
    {
        public bool acceptanceEnabled { get; private set;}

        public Frame_BillValidator_BillType() { }

        public override bool Parse()
        {
            int acceptance = GetByte(0,DataStr);
            if (acceptance == 00)
            {
                acceptanceEnabled = false;
            }
            else
            {
                acceptanceEnabled = true;
            }
            return true;
        }

    }
}
