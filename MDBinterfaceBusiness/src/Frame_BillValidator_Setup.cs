/*
 * Decodes a bill validator setup reply from hex text into level, currency, scaling, stacker and
 * escrow fields, plus a fixed 16-entry credit table.
 */
namespace MDBinterfaceBusiness
{
    public class Frame_BillValidator_Setup : MDBinterfaceFrame
    {
        public int mdbLevel { get; private set; }
        public string currencyCode { get; private set; }
        public int currencyScale { get; private set; }
        public int decimalPlaces { get; private set; }
        public int stackerCapacity { get; private set; }
        public int securityLevels { get; private set; }
        public byte escrow { get; private set; }
        public int[] billTypeCredit { get; private set; }
        
        public Frame_BillValidator_Setup()
        {
            billTypeCredit = new int[16];
        }

        public override bool Parse()
        {
            if (DataStr.Length >= 16)
            {
                // Layout by character: level 0-1, currency code kept as raw text 2-5, scale 6-9,
                // decimals 10-11, stacker capacity 12-15, security levels 16-19, escrow 20-21,
                // then one credit byte per bill type from 22.
                mdbLevel = GetByte(0, DataStr);
                currencyCode = DataStr.Substring(2, 4);
                currencyScale = GetInt(6, DataStr);
                decimalPlaces = GetByte(10, DataStr);
                stackerCapacity = GetInt(12, DataStr);
                securityLevels = GetInt(16, DataStr);
                escrow = GetByte(20, DataStr);
                // For example, 30 characters give (30-22)/2 = 4 bill types, and entries 4 to 15
                // are set to zero.
                int numberOfBills = ((DataStr.Length) - 22) / 2;
                for (int i = 0; i < 16; i++)
                {
                    if (i < numberOfBills)
                    {
                        billTypeCredit[i] = GetByte(22 + (i * 2), DataStr);
                    }
                    else
                    {
                        billTypeCredit[i] = 0;

                    }
                }
                return true;
            }
            return false;
        }
     }
}
