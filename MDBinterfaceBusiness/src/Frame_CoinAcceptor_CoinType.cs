/*
 * Reads the first data byte of a coin-type frame. Any nonzero value means dispensing is enabled,
 * while zero, including empty data, means disabled.
 */
namespace MDBinterfaceBusiness
{
    public class Frame_CoinAcceptor_CoinType : MDBinterfaceFrame
    {
        public bool dispenseEnabled { get; private set;}

        public Frame_CoinAcceptor_CoinType() { }

        public override bool Parse()
        {
            int dispense = GetByte(0,DataStr);
            if (dispense == 00)
            {
                dispenseEnabled = false;
            }
            else
            {
                dispenseEnabled = true;
            }
            return true;
        }

    }
}
