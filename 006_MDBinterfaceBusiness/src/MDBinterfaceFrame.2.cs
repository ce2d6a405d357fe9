using System;


namespace MDBinterfaceBusiness
{
    /// <summary>
    /// Base for parsed incoming frames. The layout is $, address, type and sub-command as hex
    /// pairs, the data, then the checksum, #, and two trailing characters.
    /// </summary>
    public abstract class MDBinterfaceFrame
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
            // Drops the $ and address at the front and the checksum and # at the end. This throws
            // if Message is shorter than 8 characters.
            get { return Message.Substring(4, Message.Length - 8); }
        }

        public byte DeviceAddress
        {
            get;
            private set;
        }

        public byte TypeOfFrame
        {
            get;
            private set;
        }
        public byte SubCommand
        {
            get;
            private set;
        }
        protected string DataStr
        {
            get;
            private set;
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
            return string.Format("Type {3:X2}, Cmd {2:X2}, Content = \"{0}\" : {1}", MessageData, State, TypeOfFrame, DeviceAddress);
        }
        #endregion

        #region General Frame handling

        /// <summary>
        /// Reads cnt characters from index as hexadecimal. It throws if they are not hex or fall
        /// out of range.
        /// </summary>
        protected static int GetByte(int index, string st, int cnt)
        {
            string subst = st.Substring(index, cnt);
            return int.Parse(subst, System.Globalization.NumberStyles.HexNumber);
        }

        /// <summary>
        /// Picks the subclass from the address, type and sub-command. Unhandled combinations give
        /// null, which the caller treats as "ignore".
        /// </summary>
        public static MDBinterfaceFrame Factory(String frame)
        {
            MDBinterfaceFrame mdbFrame = null;

            // These are read before Set checks the length, so a frame shorter than 7 characters
            // throws here.
            int DeviceAdd = GetByte(1, frame, 2);
            int FrameType = GetByte(3, frame, 2);
            int SubCommand = GetByte(5, frame, 2);

            if (DeviceAdd == MDBinterfaceConst.ADD_MDB_CASHLESS_1)
            {
                switch (FrameType)
                {
                    case MDBinterfaceConst.MDB_TYPE_CASHLESS_RESET:
                    case MDBinterfaceConst.MDB_TYPE_CASHLESS_SETUP:
                    case MDBinterfaceConst.MDB_TYPE_CASHLESS_POLL:
                    case MDBinterfaceConst.MDB_TYPE_CASHLESS_VEND:
                    case MDBinterfaceConst.MDB_TYPE_CASHLESS_READER:
                    case MDBinterfaceConst.MDB_TYPE_CASHLESS_REVALUE:
                    case MDBinterfaceConst.MDB_TYPE_CASHLESS_EXPANSION:
                        break;
                }
            } else if (DeviceAdd == MDBinterfaceConst.ADD_MDB_BILLVALIDATOR)
            {
                switch (FrameType)
                {
                    case MDBinterfaceConst.MDB_TYPE_BILL_RESET:
                    case MDBinterfaceConst.MDB_TYPE_BILL_SETUP:
                    case MDBinterfaceConst.MDB_TYPE_BILL_SECURITY:
                    case MDBinterfaceConst.MDB_TYPE_BILL_POLL:
                    case MDBinterfaceConst.MDB_TYPE_BILL_BILLTYPE:
                    case MDBinterfaceConst.MDB_TYPE_BILL_ESCROW:
                    case MDBinterfaceConst.MDB_TYPE_BILL_STACKER:
                    case MDBinterfaceConst.MDB_TYPE_BILL_EXPANSION:
                        break;
                }

            } else if (DeviceAdd == MDBinterfaceConst.ADD_MDB_COINACCEPTOR)
            {
                switch (FrameType)
                {
                    // Reset and setup fall through to TubeStatus, so frames of those types are
                    // built as TubeStatus objects.
                    case MDBinterfaceConst.MDB_TYPE_COIN_RESET:
                    case MDBinterfaceConst.MDB_TYPE_COIN_SETUP:
                    case MDBinterfaceConst.MDB_TYPE_COIN_TUBESTATUS:
                        mdbFrame = new Frame_CoinAcceptor_TubeStatus();
                        break;
                    case MDBinterfaceConst.MDB_TYPE_COIN_POLL:
                        mdbFrame = new Frame_CoinAcceptor_Poll();
                        break;
                    case MDBinterfaceConst.MDB_TYPE_COIN_COINTYPE:
                    case MDBinterfaceConst.MDB_TYPE_COIN_DISPENSE:
                        break;
                    case MDBinterfaceConst.MDB_TYPE_COIN_EXPANSION:
                        switch (SubCommand)
                        {
                            case MDBinterfaceConst.MDB_TYPE_COIN_SUB_ID:
                                mdbFrame = new Frame_CoinAcceptor_Version();
                                break;
                            case MDBinterfaceConst.MDB_TYPE_COIN_SUB_FEATUREENABLE:
                            case MDBinterfaceConst.MDB_TYPE_COIN_SUB_PAYOUT:
                                break;
                            case MDBinterfaceConst.MDB_TYPE_COIN_SUB_PAYOUTSTAT:
                                mdbFrame = new Frame_CoinAcceptor_PayoutStat();
                                break;
                            case MDBinterfaceConst.MDB_TYPE_COIN_SUB_PAYOUTPOLL:
                                mdbFrame = new Frame_CoinAcceptor_PayoutPool();
                                break;
                            case MDBinterfaceConst.MDB_TYPE_COIN_SUB_DIAGNOSTIC:
                                break;
                        }
                        break;
                }
            } else if (DeviceAdd == MDBinterfaceConst.ADD_MDB_GATEWAY)
            {
                switch (FrameType)
                {
                    // This switch is reached only for the gateway address 0x18. Reset falls
                    // through to the Version frame.
                    case MDBinterfaceConst.PC_MDBINTERFACE_RESET:
                    case MDBinterfaceConst.PC_MDBINTERFACE_VERSION:
                        mdbFrame = new Frame_MDBinterface_Version();
                        break;
                    case MDBinterfaceConst.PC_MDBINTERFACE_STATUS:
                        mdbFrame = new Frame_MDBinterface_Status();
                        break;
                    case MDBinterfaceConst.PC_MDBINTERFACE_CARDID:
                        mdbFrame = new Frame_MDBinterface_CardId();
                        break;
                    case MDBinterfaceConst.PC_MDBINTERFACE_PING:
                        break;
                    case MDBinterfaceConst.PC_MDBINTERFACE_DOOREVENT:
                        mdbFrame = new Frame_MDBinterface_DoorStatus();
                        break;
                }
            }

            if (mdbFrame != null)
            {
                mdbFrame.Set(frame);
            }

            return mdbFrame;
        }

        /// <summary>
        /// Sets State for every input and returns true only when the checksum matches and the
        /// subclass Parse succeeds.
        /// </summary>
        public bool Set(string frame)
        {
            Message = frame;

            State = FrameStates.None;

            int messagelen = frame.Length;

            if (messagelen < 8)
            {
                State = FrameStates.InvalidFrameLength;
            } else
            {
                // The terminator is expected three characters from the end, so two characters
                // follow #.
                if (frame[0] != '$')
                    State = FrameStates.InvalidStart;
                else if (frame[frame.Length - 3] != '#')
                    State = FrameStates.InvalidEnd;
                else
                {
                    // The checksum is the two hex digits just before #.
                    int chksum = GetByte(frame.Length - 6, frame, 2);
                    // check Checksum
                    int checkNode = 0;
                    // Sums the characters between $ and the checksum, the same range buildMessage
                    // sums on send. Only the low byte is compared.
                    for (int i = 1; i < (frame.Length - 6); ++i)
                    {
                        checkNode += (byte)MessageData[i - 1];
                    }
                    checkNode &= 0xFF;
                    if (checkNode != chksum)
                        State = FrameStates.FailedChecksum;
                    else
                        State = FrameStates.Successful;
                }

                if (State == FrameStates.Successful)
                {
                    DeviceAddress = (byte)GetByte(1, frame, 2);
                    TypeOfFrame = (byte)GetByte(3, frame, 2);
                    SubCommand = (byte)GetByte(5, frame, 2);
                    // This keeps everything from index 2 except the last 4 characters, so it still
                    // includes the type, sub-command and checksum digits.
                    DataStr = frame.Substring(2, frame.Length - 4);
                    return Parse();
                } else
                {
                    return false;
                }
            }

            return false;
        }

        public abstract bool Parse();

        #endregion
    }
}
