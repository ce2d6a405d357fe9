/*
 * Reads characters from a serial port, assembles them into frames and publishes what it finds
 * through events. The DataReceived handler forwards reply characters seen outside a frame,
 * collects the text between the start and end characters, and passes each complete frame to
 * processRcvMessage. processRcvMessage builds a frame object and routes it by device address,
 * frame type and sub-command. Typed events run on one task queue's thread and character events on
 * others. Frames_Received is the exception: it is raised directly for the reply types a sender
 * waits on.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;

namespace MDBinterfaceBusiness {
    /// <summary>
    /// Delegate types used for the queued tasks and for the events below.
    /// </summary>
    public delegate void Sub();
    public delegate void Sub<T>(T item);
    public delegate void Sub<T, T1>(T item);
    public class rs232listener {

        SerialPort serialPort;
        /// <summary>
        /// Holds the frame being collected, from the start character through the end character.
        /// </summary>
        string terminalBuffer;
        public rs232listener() {
            serialPort = new SerialPort();
            serialPort.DataReceived +=
                new SerialDataReceivedEventHandler(serialPort_DataReceived);
        }

        /// <summary>
        /// Three separate queues, each with its own worker thread, so slow acknowledgement, frame
        /// or debug subscribers do not hold up one another.
        /// </summary>
        TaskQueue ackTasks = new TaskQueue();
        TaskQueue receivedFrameTasks = new TaskQueue();
        TaskQueue debugTasks = new TaskQueue();

        public BoolResult openCOM(string port, int baud) {
            try {
                // Baud rate and name are set before Open; any exception, such as a port that is
                // missing or in use, comes back as an error result and is not thrown.
                serialPort.BaudRate = baud;
                serialPort.PortName = port;
                serialPort.Open();
                return BoolResult.NewOk("Port is openned");
            } catch (Exception e) {
                return BoolResult.Error(e);
            }
        }

        public void closeCOM() {
            // Stopping a queue ends its worker loop after the current task, and tasks still queued
            // are left unrun.
            ackTasks.Stop();
            receivedFrameTasks.Stop();
            debugTasks.Stop();
            serialPort.Close();
            System.Threading.Thread.Sleep(100);
        }

        public bool COMisOpen() {
            return serialPort.IsOpen;
        }

        public string writeOnCOM(string message) {
            if (serialPort.IsOpen) {
                // Returns null after a write, and an error text when the port is closed.
                serialPort.Write(message);
            } else if (!serialPort.IsOpen) {
                return "Error: COM Port is Closed!!!!";
            }
            return null;
        }

        //SERIAL PORT DATA RECEIVED. FIFO LIST
        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e) {
            // Drains every byte available now, one character at a time, because one event can
            // cover several characters.
            while (serialPort.BytesToRead != 0) {
                char newChar = Convert.ToChar(serialPort.ReadChar());
                // newChar is declared inside the loop, so each queued lambda keeps its own
                // character.
                if (rs232Data_Received != null)
                    debugTasks.Add(() => rs232Data_Received(newChar));
                // The five reply characters are checked first. Outside a frame they go to the
                // acknowledgement queue; inside a frame they are dropped, neither forwarded nor
                // buffered, so frame content cannot carry them.
                if (newChar == MDBinterfaceConst.PC_ACK ||
                    newChar == MDBinterfaceConst.PC_BUSY ||
                    newChar == MDBinterfaceConst.PC_NACK ||
                    newChar == MDBinterfaceConst.PC_NOTCONNECTED ||
                    newChar == MDBinterfaceConst.PC_UNKNOWNCOMMAND) {
                    if (comFlags == 0 ) { 
                        if (rs232Ack_Received != null)
                            ackTasks.Add(() => rs232Ack_Received(newChar));
                    }


                } else if (newChar == MDBinterfaceConst.PC_INITCHAR) {
                    // A start character always begins a new buffer, even in the middle of a frame,
                    // and discards what was collected so far.
                    terminalBuffer = Convert.ToString(newChar);  //erase the terminal before adding a new message
                    comFlags = 1;

                } else if (comFlags == 1) {

                    terminalBuffer += Convert.ToString(newChar);

                    //CHAR = #
                    if (newChar == MDBinterfaceConst.PC_TERMCHAR) {
                        // The end character has already been appended, so the buffer handed to
                        // Factory runs from '$' through '#'.
                        comFlags = 0;
                        processRcvMessage();
                    }
                } else {
                    // Any other character outside a frame is ignored and leaves the state idle.
                    comFlags = 0;
                }

            }
        }

        //PROCESS RECEIVED MESSAGE - PARSER
        private bool processRcvMessage() {
            // Factory builds the frame object from the buffer; a null result gives false and
            // raises nothing.
            MDBinterfaceFrame frame = MDBinterfaceFrame.Factory(terminalBuffer);

            if (frame == null)
                return false;

            Debug.WriteLine("RcvMessage : " + frame.ToString());

            // Routing goes by DeviceAddress, then TypeOfFrame, then SubCommand where one type
            // carries several messages. An unknown address or type returns false, while a known
            // type with an unmatched sub-command returns true and raises nothing.
            if (frame.DeviceAddress == MDBinterfaceConst.ADD_MDB_CASHLESS_1) {

                switch (frame.TypeOfFrame) {
                    // Each cast assumes Factory built the class that matches the address, type and
                    // sub-command; any other class throws InvalidCastException when the queued
                    // task runs, and TaskQueue prints it.
                    case MDBinterfaceConst.MDB_TYPE_CASHLESS_SETUP:
                        if (frame.SubCommand == MDBinterfaceConst.MDB_TYPE_CASHLESS_SUB_CONFIG)
                            if (Frame_Cashless_Setup_Received != null)
                                receivedFrameTasks.Add(() => Frame_Cashless_Setup_Received((Frame_Cashless_Setup)frame));
                        break;
                    // Vend approved and denied share one event and frame class, and so do revalue
                    // approved and denied.
                    case MDBinterfaceConst.MDB_TYPE_CASHLESS_POLL:
                        if (frame.SubCommand == MDBinterfaceConst.MDB_TYPE_CASHLESS_RES_BEGINSESSION) {
                            if (Frame_Cashless_BeginSession_Received != null)
                                receivedFrameTasks.Add(() => Frame_Cashless_BeginSession_Received((Frame_Cashless_BeginSession)frame));
                        } else if (frame.SubCommand == MDBinterfaceConst.MDB_TYPE_CASHLESS_RES_SESSIONCANCELREQ) {
                            if (Frame_Cashless_CancelSession_Received != null)
                                receivedFrameTasks.Add(() => Frame_Cashless_CancelSession_Received((Frame_Cashless_CancelSession)frame));
                        } else if (frame.SubCommand == MDBinterfaceConst.MDB_TYPE_CASHLESS_RES_REVALUEAPPROVED ||
                            frame.SubCommand == MDBinterfaceConst.MDB_TYPE_CASHLESS_RES_REVALUEDENIED) {
                            if (Frame_Cashless_RevalueAck_Received != null)
                                receivedFrameTasks.Add(() => Frame_Cashless_RevalueAck_Received((Frame_Cashless_RevalueAck)frame));
                        } else if (frame.SubCommand == MDBinterfaceConst.MDB_TYPE_CASHLESS_RES_VENDAPPROVED ||
                            frame.SubCommand == MDBinterfaceConst.MDB_TYPE_CASHLESS_RES_VENDDENIED) {
                            if (Frame_Cashless_VendReqAck_Received != null)
                                receivedFrameTasks.Add(() => Frame_Cashless_VendReqAck_Received((Frame_Cashless_VendReqAck)frame));
                        }
                        break;
                    // Session completion arrives as a VEND frame with the SESSIONCOMPLETE
                    // sub-command, not as a POLL response.
                    case MDBinterfaceConst.MDB_TYPE_CASHLESS_VEND:
                        if (frame.SubCommand == MDBinterfaceConst.MDB_TYPE_CASHLESS_SUB_SESSIONCOMPLETE) {
                            if (Frame_Cashless_EndSession_Received != null)
                                receivedFrameTasks.Add(() => Frame_Cashless_EndSession_Received((Frame_Cashless_EndSession)frame));
                        }
                        break;
                    // Every READER frame is routed, whatever its sub-command.
                    case MDBinterfaceConst.MDB_TYPE_CASHLESS_READER:
                        if (Frame_Cashless_ReaderEnable_Received != null)
                            receivedFrameTasks.Add(() => Frame_Cashless_ReaderEnable_Received((Frame_Cashless_ReaderEnable)frame));
                        break;
                    case MDBinterfaceConst.MDB_TYPE_CASHLESS_EXPANSION:
                        if (frame.SubCommand == MDBinterfaceConst.MDB_TYPE_CASHLESS_SUB_ID)
                            if (Frame_Cashless_Id_Received != null)
                                receivedFrameTasks.Add(() => Frame_Cashless_Id_Received((Frame_Cashless_Id)frame));
                        break;
                    default:
                        return false;
                }
            } else if (frame.DeviceAddress == MDBinterfaceConst.ADD_MDB_MDBINTERFACE) {
                // For this address the type byte holds the PC_MDBINTERFACE command codes, the same
                // values that requests send.
                switch (frame.TypeOfFrame) {
                    case MDBinterfaceConst.PC_MDBINTERFACE_VERSION:
                        if (Frame_MDBinterfaceVersion_Received != null)
                            receivedFrameTasks.Add(() => Frame_MDBinterfaceVersion_Received((Frame_MDBinterface_Version)frame));
                        break;
                    case MDBinterfaceConst.PC_MDBINTERFACE_STATUS:
                        // Frames_Received is raised at once on the thread handling the serial port
                        // event, ahead of the queued typed event, so a waiting sender does not
                        // depend on the frame queue.
                        if (Frames_Received != null)
                            Frames_Received((Frame_MDBinterface_Status)frame);
                        if (Frame_MDBinterfaceStatus_Received != null)
                            receivedFrameTasks.Add(() => Frame_MDBinterfaceStatus_Received((Frame_MDBinterface_Status)frame));
                        break;
                    case MDBinterfaceConst.PC_MDBINTERFACE_CARDID:
                        if (Frame_MDBinterfaceCardId_Received != null)
                            receivedFrameTasks.Add(() => Frame_MDBinterfaceCardId_Received((Frame_MDBinterface_CardId)frame));
                        break;
                    case MDBinterfaceConst.PC_MDBINTERFACE_DOOREVENT:
                        if (Frame_MDBinterfaceDoorStatus_Received != null)
                            receivedFrameTasks.Add(() => Frame_MDBinterfaceDoorStatus_Received((Frame_MDBinterface_DoorStatus)frame));
                        break;

                    default:
                        return false;
                }

            } else if (frame.DeviceAddress == MDBinterfaceConst.ADD_MDB_COINACCEPTOR) {
                switch (frame.TypeOfFrame) {
                    case MDBinterfaceConst.MDB_TYPE_COIN_SETUP:
                        if (Frames_Received != null)
                            Frames_Received((Frame_CoinAcceptor_Setup)frame);
                        if (Frame_CoinAcceptorSetup_Received != null)
                            receivedFrameTasks.Add(() => Frame_CoinAcceptorSetup_Received((Frame_CoinAcceptor_Setup)frame));
                        break;
                    case MDBinterfaceConst.MDB_TYPE_COIN_TUBESTATUS:
                        if (Frames_Received != null)
                            Frames_Received((Frame_CoinAcceptor_TubeStatus)frame);
                        if (Frame_CoinAcceptorTubeStatus_Received != null)
                            receivedFrameTasks.Add(() => Frame_CoinAcceptorTubeStatus_Received((Frame_CoinAcceptor_TubeStatus)frame));
                        break;
                    case MDBinterfaceConst.MDB_TYPE_COIN_POLL:
                        if (Frame_CoinAcceptorPoll_Received != null)
                            receivedFrameTasks.Add(() => Frame_CoinAcceptorPoll_Received((Frame_CoinAcceptor_Poll)frame));
                        break;
                    case MDBinterfaceConst.MDB_TYPE_COIN_COINTYPE:
                        if (Frames_Received != null)
                            Frames_Received((Frame_CoinAcceptor_CoinType)frame);
                        if (Frame_CoinAcceptorCoinType_Received != null)
                            receivedFrameTasks.Add(() => Frame_CoinAcceptorCoinType_Received((Frame_CoinAcceptor_CoinType)frame));
                        break;
                    case MDBinterfaceConst.MDB_TYPE_COIN_EXPANSION:
                        // Only ID, PAYOUTPOLL and PAYOUTSTAT are routed; other expansion
                        // sub-commands fall through and return true.
                        if (frame.SubCommand == MDBinterfaceConst.MDB_TYPE_COIN_SUB_ID) {
                            if (Frames_Received != null)
                                Frames_Received((Frame_CoinAcceptor_Version)frame);
                            if (Frame_CoinAcceptorVersion_Received != null)
                                receivedFrameTasks.Add(() => Frame_CoinAcceptorVersion_Received((Frame_CoinAcceptor_Version)frame));
                        } else if (frame.SubCommand == MDBinterfaceConst.MDB_TYPE_COIN_SUB_PAYOUTPOLL) {
                            if (Frames_Received != null)
                                Frames_Received((Frame_CoinAcceptor_PayoutPool)frame);
                            if (Frame_CoinAcceptorPayoutPool_Received != null)
                                receivedFrameTasks.Add(() => Frame_CoinAcceptorPayoutPool_Received((Frame_CoinAcceptor_PayoutPool)frame));
                        } else if (frame.SubCommand == MDBinterfaceConst.MDB_TYPE_COIN_SUB_PAYOUTSTAT) {
                            if (Frames_Received != null)
                                Frames_Received((Frame_CoinAcceptor_PayoutStat)frame);
                            if (Frame_CoinAcceptorPayoutStat_Received != null)
                                receivedFrameTasks.Add(() => Frame_CoinAcceptorPayoutStat_Received((Frame_CoinAcceptor_PayoutStat)frame));
                        }
                        break;
                    default:
                        return false;
                }


            } else if (frame.DeviceAddress == MDBinterfaceConst.ADD_MDB_BILLVALIDATOR) {
                switch (frame.TypeOfFrame) {
                    case MDBinterfaceConst.MDB_TYPE_BILL_SETUP:
                        if (Frames_Received != null)
                            Frames_Received((Frame_BillValidator_Setup)frame);
                        if (Frame_BillValidatorSetup_Received != null)
                            receivedFrameTasks.Add(() => Frame_BillValidatorSetup_Received((Frame_BillValidator_Setup)frame));
                        break;
                    case MDBinterfaceConst.MDB_TYPE_BILL_BILLTYPE:
                        if (Frames_Received != null)
                            Frames_Received((Frame_BillValidator_BillType)frame);
                        if (Frame_BillValidatorBillType_Received != null)
                            receivedFrameTasks.Add(() => Frame_BillValidatorBillType_Received((Frame_BillValidator_BillType)frame));
                        break;
                    // Bill POLL frames also go to Frames_Received, unlike coin POLL frames, which
                    // raise only their typed event.
                    case MDBinterfaceConst.MDB_TYPE_BILL_POLL:
                        if (Frames_Received != null)
                            Frames_Received((Frame_BillValidator_Poll)frame);
                        if (Frame_BillValidatorPoll_Received != null)
                            receivedFrameTasks.Add(() => Frame_BillValidatorPoll_Received((Frame_BillValidator_Poll)frame));
                        break;
                    default:
                        return false;
                }


            } else {
                // Frames from any other address, such as 0x18, are not routed.
                return false;
            }
            return true;

        }

        /// <summary>
        /// Raised on the acknowledgement queue with each reply character seen outside a frame.
        /// </summary>
        public event Sub<char> rs232Ack_Received;
        /// <summary>
        /// Raised on the debug queue with every character read, including those inside frames.
        /// </summary>
        public event Sub<char> rs232Data_Received;
        /// <summary>
        /// Raised synchronously with the frame object for the reply types a sender may wait on.
        /// </summary>
        public event Sub<object> Frames_Received;

        //BillValidator
        public event Sub<Frame_BillValidator_Setup> Frame_BillValidatorSetup_Received;
        public event Sub<Frame_BillValidator_BillType> Frame_BillValidatorBillType_Received;
        public event Sub<Frame_BillValidator_Poll> Frame_BillValidatorPoll_Received;

        //CoinAcceptor
        public event Sub<Frame_CoinAcceptor_Setup> Frame_CoinAcceptorSetup_Received;
        public event Sub<Frame_CoinAcceptor_TubeStatus> Frame_CoinAcceptorTubeStatus_Received;
        public event Sub<Frame_CoinAcceptor_Poll> Frame_CoinAcceptorPoll_Received;
        public event Sub<Frame_CoinAcceptor_Version> Frame_CoinAcceptorVersion_Received;
        public event Sub<Frame_CoinAcceptor_PayoutPool> Frame_CoinAcceptorPayoutPool_Received;
        public event Sub<Frame_CoinAcceptor_PayoutStat> Frame_CoinAcceptorPayoutStat_Received;
        public event Sub<Frame_CoinAcceptor_CoinType> Frame_CoinAcceptorCoinType_Received;

        //Cashless
        public event Sub<Frame_Cashless_Setup> Frame_Cashless_Setup_Received;
        public event Sub<Frame_Cashless_Id> Frame_Cashless_Id_Received;
        public event Sub<Frame_Cashless_BeginSession> Frame_Cashless_BeginSession_Received;
        public event Sub<Frame_Cashless_CancelSession> Frame_Cashless_CancelSession_Received;
        public event Sub<Frame_Cashless_EndSession> Frame_Cashless_EndSession_Received;
        public event Sub<Frame_Cashless_ReaderEnable> Frame_Cashless_ReaderEnable_Received;
        public event Sub<Frame_Cashless_RevalueAck> Frame_Cashless_RevalueAck_Received;
        public event Sub<Frame_Cashless_VendReqAck> Frame_Cashless_VendReqAck_Received;

        //MDBinterface
        public event Sub<Frame_MDBinterface_Version> Frame_MDBinterfaceVersion_Received;
        public event Sub<Frame_MDBinterface_Status> Frame_MDBinterfaceStatus_Received;
        public event Sub<Frame_MDBinterface_CardId> Frame_MDBinterfaceCardId_Received;
        public event Sub<Frame_MDBinterface_DoorStatus> Frame_MDBinterfaceDoorStatus_Received;

        /// <summary>
        /// 0 while waiting for a start character, 1 while collecting a frame.
        /// </summary>
        byte comFlags = 0;
    }
}
