/*
 * Holds whether the vend was approved, set by the constructor from the subcommand. An approved
 * frame reads a 16-bit value from the first four characters; otherwise the value is zero.
 */
namespace MDBinterfaceBusiness
{
    public class Frame_Cashless_VendReqAck : MDBinterfaceFrame
    {

        public bool VendReqOk { get; private set; }
        public int VendValue { get; private set; }
        
        public Frame_Cashless_VendReqAck(bool ok){
            VendReqOk = ok;
        }


        public override bool Parse()
        {
            if(VendReqOk) VendValue = GetInt(0,DataStr);
            else VendValue = 0;
            return true;
        }
    }
}
