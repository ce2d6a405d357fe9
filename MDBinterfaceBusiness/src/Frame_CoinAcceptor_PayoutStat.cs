/*
 * Turns each data byte into a per-tube coin count and pads the rest of a 16-entry array with
 * zeros; for example, "0A03" gives 10, 3, then fourteen zeros.
 */
namespace MDBinterfaceBusiness
{
    public class Frame_CoinAcceptor_PayoutStat : MDBinterfaceFrame
    {
        public int[] coinQtd { get; private set; }
        public Frame_CoinAcceptor_PayoutStat() { }

        public override bool Parse()
        {
            // More than 16 bytes of data would overflow the 16-entry array.
            int numberOfTubes = DataStr.Length / 2;
            coinQtd = new int[16];
            for (int i = 0; i < numberOfTubes; i++) coinQtd[i] = GetByte(i * 2, DataStr);
            for (int i = numberOfTubes; i < 16; i++) coinQtd[i] = 0;
            return true;
        }
    }
}
