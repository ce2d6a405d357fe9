/*
 * Marks a cancel-session event; it carries no data and parsing always succeeds.
 */
namespace MDBinterfaceBusiness
{
    public class Frame_Cashless_CancelSession : MDBinterfaceFrame
    {

        public Frame_Cashless_CancelSession() {}

        public override bool Parse()
        {
                return true;
        }
    }
}
