/*
 * Stores the first data byte as the value; empty data yields zero and parsing always succeeds.
 */
namespace MDBinterfaceBusiness
{
    public class Frame_CoinAcceptor_PayoutPool : MDBinterfaceFrame
    {
        public int value { get; private set; }

        public Frame_CoinAcceptor_PayoutPool() {}

        public override bool Parse()
        {
            value = GetByte(0, DataStr);
            return true;
        }
    }
}
