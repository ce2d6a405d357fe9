/*
 * Reports the door as open only when the first data byte is 1; data under two characters fails the
 * parse.
 */
namespace MDBinterfaceBusiness
{
    public class Frame_MDBinterface_DoorStatus : MDBinterfaceFrame
    {
        public bool DoorOpened { get; private set; }

        public Frame_MDBinterface_DoorStatus() { }

        public override bool Parse()
        {
            if (DataStr.Length < 2) return false;
            if (GetByte(0, DataStr) == 1) DoorOpened = true;
            else DoorOpened = false;
            return true;
        }
    }
}
