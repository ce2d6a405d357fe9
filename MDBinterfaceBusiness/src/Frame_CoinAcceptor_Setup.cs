/*
 * Decodes a coin acceptor setup reply into level, currency, scale and decimal places. A 16-bit
 * routing mask is spread over 16 flags, and the credits fill a 16-entry table.
 */
namespace MDBinterfaceBusiness
{
    public class Frame_CoinAcceptor_Setup : MDBinterfaceFrame
    {
        public int mdbLevel { get; private set; }
        public string currencyCode { get; private set; }
        public int coinScale { get; private set; }
        public int decimalPlaces { get; private set; }
        public bool[] coinTypeRouting { get; private set; }
        public int[] coinTypeCredit { get; private set; }
        
        public Frame_CoinAcceptor_Setup()
        {
            coinTypeCredit = new int[16];
            coinTypeRouting = new bool[16];
        }

        public override bool Parse()
        {
            if ((DataStr.Length) >= 10)
            {
                mdbLevel = GetByte(0, DataStr);
                currencyCode = DataStr.Substring(2, 4);
                coinScale = GetByte(6, DataStr);
                decimalPlaces = GetByte(8, DataStr);

                // Bit i of the mask at characters 10-13 marks coin type i as routable; for
                // example, 0x0005 marks types 0 and 2. Flags are only ever set to true, so the
                // others keep the false set by the constructor.
                int t = GetInt(10, DataStr);
                int bit=1;
                for (int i = 0; i < 16; i++)
                {
                    if ((t & bit) != 0) coinTypeRouting[i] = true;
                    bit = bit << 1;
                }

                // Credits start at character 14; shorter data makes this count zero or negative,
                // which leaves every credit at zero.
                int numberOfCoins = ((DataStr.Length) -14) / 2;
                for (int i = 0; i < 16; i++)
                {
                    if(i<numberOfCoins) coinTypeCredit[i] = GetByte(14 + (i * 2), DataStr);
                    else coinTypeCredit[i] = 0;
                }
                return true;
            }
            return false;
        }

     }
}
