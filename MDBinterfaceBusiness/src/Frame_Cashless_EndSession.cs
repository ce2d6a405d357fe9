/*
 * Marks an end-session event; no data is read and parsing always succeeds.
 */
namespace MDBinterfaceBusiness
{
    public class Frame_Cashless_EndSession : MDBinterfaceFrame
    {

        public Frame_Cashless_EndSession() {}

        public override bool Parse()
        {
                return true;
        }
    }
}
