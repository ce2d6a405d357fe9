namespace MDBinterfaceBusiness
{
    /// <summary>
    /// Poll reply from the bill validator, split into either a bill event or a status code.
    /// </summary>
    public class Frame_BillValidator_Poll : MDBinterfaceFrame
    {
        
        /* No activity in this poll */
        public const int POOL_STATUS_NONE = 0;  
        
        /* New Bill Accepted */
        public const int POOL_TYPE_BILLEVENT = 1;
        
        /* StatusMessage */
        public const int POOL_TYPE_STATUSMESSAGE = 2;
        
        /* There is something wrong with validator motor */
        public const int MDBCOMMON_BV_ERROR_DEFECTIVEMOTOR = 0x01;
        
        /* The validator sensor failed a calibration */
        public const int MDBCOMMON_BV_ERROR_SENSORPROBLEM = 0x02;
        
        /*CPU is busy */
        public const int MDBCOMMON_BV_ERROR_VALIDATORBUSY = 0x03;

        /* ROM check sum error */
        public const int MDBCOMMON_BV_ERROR_ROMCHECKSUMERROR = 0x04;
        
        /* Validator is jammed*/
        public const int MDBCOMMON_BV_ERROR_VALIDATORJAMMED = 0x05;
        
        /* There where a power down while bill was in the validator */
        public const int MDBCOMMON_BV_ERROR_VALIDATORWASRESET = 0x06;
        
        /* Bill was remouved from sensor */
        public const int MDBCOMMON_BV_ERROR_BILLREMOVED = 0x07;
        
        /* Cache not ok */
        public const int MDBCOMMON_BV_ERROR_CASHBOXOUT = 0x08;
        
        /* Validator is OFF */
        public const int MDBCOMMON_BV_ERROR_VALIDATORDISABLED = 0x09;
        
        /* Something wrong with the Escrow Req*/
        public const int MDBCOMMON_BV_ERROR_INVALIDESCROWREQ = 0x0a;
        
        /* Bill Rejected */
        public const int MDBCOMMON_BV_ERROR_BILLREJECTED = 0x0b;
        
        /* Someone tried to remeve the bills from the sensor */
        public const int MDBCOMMON_BV_ERROR_BILLREMOVALATTEMPT = 0x0c;
        

        /* Bill Stacked if OK */
        public const int MDBCOMMON_BV_BILLROUTE_BILLSTACKED = 0x00;
        
        /*Bill on Escrow position - signalize ? if not */
        public const int MDBCOMMON_BV_BILLROUTE_ESCROWPOSITION = 0x01;
        
        /* Bill Returned */
        public const int MDBCOMMON_BV_BILLROUTE_BILLRETURNED = 0x02;
        
        /* Bill to recicler ( Not Used ) */
        public const int MDBCOMMON_BV_BILLROUTE_BILLTORECYCLER = 0x03;
        
        /* Bill Rejected - Stacker in enabled */
        public const int MDBCOMMON_BV_BILLROUTE_DISABLEDBILLREJECTED = 0x04;
        
        /* Fillin the reciclers tubes ( Not used) */
        public const int MDBCOMMON_BV_BILLROUTE_RECYCLERMANUALFILL = 0x05;
        
        /* Manual dispense from recyclers tubes ( Not used )*/
        public const int MDBCOMMON_BV_BILLROUTE_MANUALDISPENSE = 0x06;
        
        /* Value of the recycler sent to bill box ( Not Used ) */
        public const int MDBCOMMON_BV_BILLROUTE_RECYCLERTOCASHBOX = 0x07;
        
        /// <summary>
        /// Bit 7 marks a bill event, bits 6 to 4 hold the route and bits 3 to 0 the bill type. For
        /// example, 0x93 gives route 1 and type 3.
        /// </summary>
        public const int MDBCOMMON_BV_MASK_POLLBILL = 0x80;    
        public const int MDBCOMMON_BV_MASK_POLLBILLROUTE = 0x70;     
        public const int MDBCOMMON_BV_MASK_POLLBILLTYPE = 0x0f;
        
        public int poolType { get; private set; }
        public int billType { get; private set; }
        public int billRoute { get; private set; }
        public int statusType { get; private set; }

        public Frame_BillValidator_Poll() { }

        public override bool Parse()
        {
            // Only the first byte is decoded: the loop body always returns on its first pass.
            int ifs = 0;
            while((ifs) < DataStr.Length/2)
            {
                int aux = GetByte(ifs * 2, DataStr);
                // Reset on each byte so a bill event reports no status.
                statusType = POOL_STATUS_NONE;
                if ( (aux & MDBCOMMON_BV_MASK_POLLBILL) != 0)
                {
                    poolType = POOL_TYPE_BILLEVENT;
                    billRoute = (aux & MDBCOMMON_BV_MASK_POLLBILLROUTE) >> 4;
                    billType = aux & MDBCOMMON_BV_MASK_POLLBILLTYPE;
                } else {
                    poolType = POOL_TYPE_STATUSMESSAGE;
                    // Without bit 7 the whole byte is the status, to be matched against the
                    // MDBCOMMON_BV_ERROR values.
                    statusType = aux;
                }
                return true;
            }
          // An empty poll still succeeds and keeps the previous poolType, billType and billRoute
          // values.
          return true;
        }
    }
}
