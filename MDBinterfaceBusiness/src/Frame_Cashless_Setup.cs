/*
 * Decodes a cashless setup reply into one-byte fields and skips the first byte. Level is at
 * characters 2-3 and the currency code is kept as raw text at 4-7. Scale, decimal places, maximum
 * response time and option flags follow at 8, 10, 12 and 14. Data shorter than 16 characters
 * fails.
 */
namespace MDBinterfaceBusiness
{
    public class Frame_Cashless_Setup : MDBinterfaceFrame
    {
        public int mdbLevel { get; private set; }
        public string currencyCode { get; private set; }
        public int currencyScale { get; private set; }
        public int decimalPlaces { get; private set; }
        public int maxResponseTime { get; private set; }
        public byte optionsFlags { get; private set; }

        public Frame_Cashless_Setup() { }

        public override bool Parse()
        {
            if (DataStr.Length >= 16)
            {
                mdbLevel = GetByte(2, DataStr);
                currencyCode = DataStr.Substring(4, 4);
                currencyScale = GetByte(8, DataStr);
                decimalPlaces = GetByte(10,DataStr);
                maxResponseTime = GetByte(12,DataStr);
                optionsFlags = GetByte(14,DataStr);
                return true;
            }
            return false;
            
        }

    }
}
