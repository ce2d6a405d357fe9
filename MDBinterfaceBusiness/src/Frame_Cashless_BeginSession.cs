/*
 * Decodes a cashless begin-session frame in one of two shapes. Exactly 4 characters carry only the
 * funds and mark level 1, while 18 or more add a payment id, payment type and payment data and
 * mark level 2.
 */
namespace MDBinterfaceBusiness
{
    public class Frame_Cashless_BeginSession : MDBinterfaceFrame
    {
        public int Funds { get; private set; }
        public string PaymentId { get; private set; }
        public byte TypeOfPayment { get; private set; }
        public string PaymentData { get; private set; }
        public int MDBlevel { get; private set; }
        public Frame_Cashless_BeginSession() {}

        public override bool Parse()
        {
            if (DataStr.Length == 4)
            {
                Funds = GetInt(0, DataStr);
                MDBlevel = 1;
            }
            else if (DataStr.Length >= 18)
            {
                Funds = GetInt(0, DataStr);
                // The id and the payment data stay as raw hex text rather than being converted to
                // numbers.
                PaymentId = DataStr.Substring(4, 8);
                TypeOfPayment = GetByte(12, DataStr);
                PaymentData = DataStr.Substring(14, 4);
                MDBlevel = 2;
            }
            else return false;
            return true;
        }

    }
}
