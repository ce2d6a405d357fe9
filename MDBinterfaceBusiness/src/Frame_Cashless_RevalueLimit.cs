/*
 * Empty internal class with no members, and it does not derive from MDBinterfaceFrame.
 */
namespace MDBinterfaceBusiness
{
    class Frame_Cashless_RevalueLimit
    {
        public Frame_Cashless_RevalueLimit()
        {
        }
    }
}
