/*
 * Holds a revalue result fixed at construction from the frame's subcommand; parsing reads no data
 * and always succeeds.
 */
namespace MDBinterfaceBusiness
{
    public class Frame_Cashless_RevalueAck : MDBinterfaceFrame
    {

        public bool RevalueOk { get; private set; }
        
        public Frame_Cashless_RevalueAck(bool res){
            RevalueOk = res;
        }


        public override bool Parse()
        {
            return true;
        }
    }
}
