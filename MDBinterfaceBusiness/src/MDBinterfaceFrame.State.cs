/*
 * Validates a received text frame and splits it into address, type, sub-command and data before
 * handing off to the subclass's Parse. Set checks the length, the start and end markers, and the
 * checksum in that order. It records the first failure in State and fills the fields only when
 * every check passes.
 */
using System;


namespace MDBinterfaceBusiness
{
    public partial class MDBinterfaceFrame
    {
        public enum FrameStates
        {
            Unknown,
            Successful,
            FailedChecksum,
            InvalidLine,
            InvalidStart,
            InvalidType,
            InvalidBetweenCharacter,
            InvalidEnd,
            InvalidFrameLength,
            TooShort,
            None
        }

        #region Accessors
        public string Message
        {
            get;
            private set;
        }

        public String MessageData
        {
            // Needs a Message of at least 8 characters; it drops 4 characters from the front and 4
            // from the end.
            get { return Message.Substring(4, Message.Length - 8); }
        }

        public FrameStates State
        {
            get;
            private set;
        }
        #endregion


        #region Object overriding
        public override String ToString()
        {
            return string.Format("Addr {3:X2}, Type {2:X2}, Content = \"{0}\" : {1}", MessageData, State, TypeOfFrame, DeviceAddress);
        }
        #endregion

        #region General Frame handling

        public bool Set(string frame)
        {
            Message = frame;

            State = FrameStates.None;

            int messagelen = frame.Length;

            // 12 is the smallest frame with no data: the start, three two-character fields, a
            // two-character checksum, the terminator and two characters after it.
            if (messagelen < 12)
            {
                State = FrameStates.InvalidFrameLength;
            } else
            {
                if (frame[0] != '$')
                    State = FrameStates.InvalidStart;
                else if (frame[frame.Length - 3] != '#')
                    State = FrameStates.InvalidEnd;
                else
                {
                    int chksum = GetByte(frame.Length - 5, frame, 2);
                    // check Checksum
                    int sum = 0;
                    // Sums each character from the one after the start up to the checksum and
                    // keeps the low byte; for "0801" that is 0x30+0x38+0x30+0x31 = 0xC9.
                    for (int i = 1; i < (frame.Length - 5); ++i)
                    {
                        sum += (byte)frame[i];
                    }
                    sum &= 0xFF;
                    if (sum != chksum)
                        State = FrameStates.FailedChecksum;
                    else
                        State = FrameStates.Successful;
                }

                if (State == FrameStates.Successful)
                {
                    DeviceAddress = (byte)GetByte(1, frame, 2);
                    TypeOfFrame = (byte)GetByte(3, frame, 2);
                    SubCommand = (byte)GetByte(5, frame, 2);
                    // The data runs from after the sub-command to the checksum.
                    DataStr = frame.Substring(7, frame.Length - 12);
                    // The result is whatever the subclass's Parse reports, so a frame that is well
                    // formed can still give false.
                    return Parse();
                } else
                {
                    return false;
                }
            }

            return false;
        }

        #endregion
    }
}
