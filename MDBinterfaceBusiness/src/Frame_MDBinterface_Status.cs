/*
 * Decodes a device status report with four one-byte fields per device: on, busy, state and
 * enabled. It covers the coin acceptor, cashless and, when present, the bill validator. Each flag
 * is true only when its byte equals exactly 1, and any other value reads as false.
 */
namespace MDBinterfaceBusiness
{
    public class Frame_MDBinterface_Status : MDBinterfaceFrame
    {
        public bool CoinAcceptorOn { get; private set; }
        public bool CoinAcceptorBusy { get; private set; }
        public int CoinAcceptorState { get; private set; }
        public bool CoinAcceptorEnabled { get; private set; }
        public bool CashlessOn { get; private set; }
        public bool CashlessBusy { get; private set; }
        public int CashlessState { get; private set; }
        public bool CashlessEnabled { get; private set; }
        public bool BillValidatorOn { get; private set; }
        public bool BillValidatorBusy { get; private set; }
        public int BillValidatorState { get; private set; }
        public bool BillValidatorEnabled { get; private set; }

        public Frame_MDBinterface_Status() { }

        public override bool Parse()
        {
            // The first 16 characters hold the coin acceptor group (0-7) and the cashless group
            // (8-15), so shorter data fails.
            if (DataStr.Length < 16) return false;
            if (GetByte(0, DataStr) == 1) CoinAcceptorOn = true;
            else CoinAcceptorOn = false;
            if (GetByte(2, DataStr) == 1) CoinAcceptorBusy = true;
            else CoinAcceptorBusy = false;
            // State is kept as the raw byte value, unlike the flags.
            CoinAcceptorState = GetByte(4, DataStr);
            if (GetByte(6, DataStr) == 1) CoinAcceptorEnabled = true;
            else CoinAcceptorEnabled = false;

            if (GetByte(8, DataStr) == 1) CashlessOn = true;
            else CashlessOn = false;
            if (GetByte(10, DataStr) == 1) CashlessBusy = true;
            else CashlessBusy = false;
            CashlessState = GetByte(12, DataStr);
            if (GetByte(14, DataStr) == 1) CashlessEnabled = true;
            else CashlessEnabled = false;

            // The bill validator group at characters 16-23 is optional. Without it the three flags
            // are false, and BillValidatorState keeps its previous value, which is zero on a new
            // instance.
            if (DataStr.Length < 24)
            {
                BillValidatorOn = false;
                BillValidatorBusy = false;
                BillValidatorEnabled = false;
            }
            else
            {
                if (GetByte(16, DataStr) == 1) BillValidatorOn = true;
                else BillValidatorOn = false;
                if (GetByte(18, DataStr) == 1) BillValidatorBusy = true;
                else BillValidatorBusy = false;
                BillValidatorState = GetByte(20, DataStr);
                if (GetByte(22, DataStr) == 1) BillValidatorEnabled = true;
                else BillValidatorEnabled = false;
            }
            return true;
            
        }

     }
}
