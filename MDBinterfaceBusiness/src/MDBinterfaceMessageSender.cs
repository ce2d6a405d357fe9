/*
 * Sends commands to the interface through an rs232listener and blocks the caller until the reply
 * arrives. Each public method builds a frame, or uses a ready-made one, and calls WaitForData,
 * which holds a lock shared by all instances so that one request is in flight at a time.
 * DoWaitForData writes the frame and polls for the one-character reply raised through
 * rs232Ack_Received. When a reply frame type is named, it then polls for the matching frame raised
 * through Frames_Received. The handlers store what arrived in fields that the polling loops read,
 * and each outcome comes back as a BoolResult.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace MDBinterfaceBusiness {
    public class MDBinterfaceMessageSender {
        /// <summary>
        /// Static, so the lock spans every sender instance and not just this one.
        /// </summary>
        private static object _syncdata = new object();
        rs232listener listener;
        public MDBinterfaceMessageSender(rs232listener listener) {
            this.listener = listener;
            // Both handlers only store the value and raise a flag; DoWaitForData picks these up on
            // the caller's thread.
            listener.rs232Ack_Received += listener_rs232Ack_Received;
            listener.Frames_Received += new Sub<object>(listener_Frames_Received);
        }

        void listener_Frames_Received(object item) {
            // Stores the frame before setting the flag that the second polling loop in
            // DoWaitForData watches.
            responsedata = item;
            receivedresponse = true;
        }
        #region ASync

        private bool receivedAnswer = false;
        private bool receivedresponse = false;
        /// <summary>
        /// Coin acceptor requests use prebuilt frames that equal what buildMessage would produce;
        /// "0800" sums to 0xC8, which gives "$0800C8#". The name passed second chooses which frame
        /// type to wait for after the acknowledgement.
        /// </summary>
        public BoolResult Request_CA_IsConnected() {
            return WaitForData("$0800C8#", "");
        }
        public BoolResult Request_CA_TubeStatus() {
            return WaitForData("$0803CB#", "TubeStatus");
        }
        public BoolResult Request_CA_Version() {
            return WaitForData("$0802CA#", "");
        }
        public BoolResult Request_CA_Setup() {
            return WaitForData("$0801C9#", "CA_Setup");
        }
        /// <summary>
        /// Enabling and disabling both wait for a CoinType frame as confirmation.
        /// </summary>
        public BoolResult Disable_CA_CoinAcceptance() {
            return WaitForData("$0805CD#", "CoinType");
        }
        public BoolResult Enable_CA_CoinAcceptance() {
            return WaitForData("$0804CC#", "CoinType");
        }
        public BoolResult Disable_BV_BillAcceptance() {
            // Address 0x30 and DEACTIVATE give "3004", whose characters add up to 0xC7, so the
            // frame sent is "$3004C7#".
            string Str = String.Format("{0:X2}{1:X2}", MDBinterfaceConst.ADD_MDB_BILLVALIDATOR, MDBinterfaceConst.PC_BILLVALIDATOR_DEACTIVATE);
            return WaitForData(buildMessage(Str), "BillType");
        }
        public BoolResult Enable_BV_BillAcceptance() {
            string Str = String.Format("{0:X2}{1:X2}", MDBinterfaceConst.ADD_MDB_BILLVALIDATOR, MDBinterfaceConst.PC_BILLVALIDATOR_ACTIVATE);
            return WaitForData(buildMessage(Str), "BillType");
        }
        public BoolResult Request_CA_DispenseCoin(int index) {
            // Indices from 16 up are refused without sending anything; the index goes out as two
            // hex digits.
            if (index < 16) {
                string Str = String.Format("{0:X2}{1:X2}{2:X2}", MDBinterfaceConst.ADD_MDB_COINACCEPTOR, MDBinterfaceConst.PC_COINACCEPTOR_DISPENSECOIN, index);
                return WaitForData(buildMessage(Str), "");
            } else
                return BoolResult.Error("Invalid Value");
        }

        public BoolResult Request_CA_DispenseValue(int value) {
            // Waits for a PayoutStat frame; DoWaitForData keeps the wait open while PayoutPool
            // frames keep arriving.
            string Str = String.Format("{0:X2}{1:X2}{2:X2}", MDBinterfaceConst.ADD_MDB_COINACCEPTOR, MDBinterfaceConst.PC_COINACCEPTOR_DISPENSEVALUE, value);
            return WaitForData(buildMessage(Str), "PayoutStat");
        }
        public BoolResult Request_MI_Version() {
            string Str = String.Format("{0:X2}{1:X2}", MDBinterfaceConst.ADD_MDB_MDBINTERFACE, MDBinterfaceConst.PC_MDBINTERFACE_VERSION);
            return WaitForData(buildMessage(Str), "");
        }
        public BoolResult Request_MI_Reset() {
            string Str = String.Format("{0:X2}{1:X2}", MDBinterfaceConst.ADD_MDB_MDBINTERFACE, MDBinterfaceConst.PC_MDBINTERFACE_RESET);
            return WaitForData(buildMessage(Str), "");
        }
        public BoolResult Request_MI_Status() {
            string Str = String.Format("{0:X2}{1:X2}", MDBinterfaceConst.ADD_MDB_MDBINTERFACE, MDBinterfaceConst.PC_MDBINTERFACE_STATUS);
            return WaitForData(buildMessage(Str), "");
        }
        public BoolResult Request_MI_Ping() {
            string Str = String.Format("{0:X2}{1:X2}", MDBinterfaceConst.ADD_MDB_MDBINTERFACE, MDBinterfaceConst.PC_MDBINTERFACE_PING);
            return WaitForData(buildMessage(Str), "");
        }
        public BoolResult Request_BILLVALIDATOR_IsConnected() {
            string Str = String.Format("{0:X2}{1:X2}", MDBinterfaceConst.ADD_MDB_BILLVALIDATOR, MDBinterfaceConst.PC_BILLVALIDATOR_CONNECTED);
            return WaitForData(buildMessage(Str), "");
        }
        public BoolResult Request_BILLVALIDATOR_Setup() {
            string Str = String.Format("{0:X2}{1:X2}", MDBinterfaceConst.ADD_MDB_BILLVALIDATOR, MDBinterfaceConst.PC_BILLVALIDATOR_SETUP);
            return WaitForData(buildMessage(Str), "");
        }
        

        /// <summary>
        /// Cashless requests pass no reply name, so each one finishes at the acknowledgement.
        /// </summary>
        public BoolResult Request_CASHLESS_IsConnected() {
            string Str = String.Format("{0:X2}{1:X2}", MDBinterfaceConst.ADD_MDB_CASHLESS_1, MDBinterfaceConst.PC_CASHLESS_CONNECTED);
            return WaitForData(buildMessage(Str), "");
        }
        public BoolResult Request_CASHLESS_Setup() {
            string Str = String.Format("{0:X2}{1:X2}", MDBinterfaceConst.ADD_MDB_CASHLESS_1, MDBinterfaceConst.PC_CASHLESS_SETUP);
            return WaitForData(buildMessage(Str), "");
        }
        public BoolResult Request_CASHLESS_Config() {
            string Str = String.Format("{0:X2}{1:X2}", MDBinterfaceConst.ADD_MDB_CASHLESS_1, MDBinterfaceConst.PC_CASHLESS_CONFIG);
            return WaitForData(buildMessage(Str), "");
        }
        public BoolResult Request_CASHLESS_Activate() {
            string Str = String.Format("{0:X2}{1:X2}", MDBinterfaceConst.ADD_MDB_CASHLESS_1, MDBinterfaceConst.PC_CASHLESS_ACTIVATE);
            return WaitForData(buildMessage(Str), "");
        }
        public BoolResult Request_CASHLESS_Deactivate() {
            string Str = String.Format("{0:X2}{1:X2}", MDBinterfaceConst.ADD_MDB_CASHLESS_1, MDBinterfaceConst.PC_CASHLESS_DEACTIVATE);
            return WaitForData(buildMessage(Str), "");
        }
        public BoolResult Request_CASHLESS_Cancel() {
            string Str = String.Format("{0:X2}{1:X2}", MDBinterfaceConst.ADD_MDB_CASHLESS_1, MDBinterfaceConst.PC_CASHLESS_CANCEL);
            return WaitForData(buildMessage(Str), "");
        }
        public BoolResult Request_CASHLESS_SessionComplete() {
            string Str = String.Format("{0:X2}{1:X2}", MDBinterfaceConst.ADD_MDB_CASHLESS_1, MDBinterfaceConst.PC_CASHLESS_SESSIONCOMPLETE);
            return WaitForData(buildMessage(Str), "");
        }
        public BoolResult Request_CASHLESS_Revalue(int value) {
            // The value is written as four hex digits, so 300 becomes "012C" and the payload is
            // "1007012C".
            string Str = String.Format("{0:X2}{1:X2}{2:X4}", MDBinterfaceConst.ADD_MDB_CASHLESS_1, MDBinterfaceConst.PC_CASHLESS_REVALUE, value);
            return WaitForData(buildMessage(Str), "");
        }
        public BoolResult Request_CASHLESS_VendReq(int value, int product) {
            // Price and product each take four hex digits: price 150 and product 3 give
            // "100800960003".
            string Str = String.Format("{0:X2}{1:X2}{2:X4}{3:X4}", MDBinterfaceConst.ADD_MDB_CASHLESS_1, MDBinterfaceConst.PC_CASHLESS_VEND, value, product);
            return WaitForData(buildMessage(Str), "");
        }
        public BoolResult Request_CASHLESS_VendSuccess() {
            string Str = String.Format("{0:X2}{1:X2}", MDBinterfaceConst.ADD_MDB_CASHLESS_1, MDBinterfaceConst.PC_CASHLESS_VENDSUCCESS);
            return WaitForData(buildMessage(Str), "");
        }


        /// <summary>
        /// Serialises requests on the shared lock, so a second caller blocks until the first has
        /// its result.
        /// </summary>
        BoolResult WaitForData(String str, string response = "") {
            lock (_syncdata) {
                return DoWaitForData(str, response);
            }
        }
        /// <summary>
        /// Clears both flags before writing, so flags left set by an earlier request are not read
        /// as replies to this one; busy counts the resends caused by BUSY replies.
        /// </summary>
        BoolResult DoWaitForData(String str, string response = "", int busy = 0) {
            receivedresponse = false;
            receivedAnswer = false;
            // Logs the outgoing frame and the awaited reply name to the debug output.
            Debug.WriteLine(str + "|" + response);
            listener.writeOnCOM(str);
            bool answerReceived = false;
            // First wait: up to 100 checks 25 ms apart, about 2.5 s, for the one-character reply.
            for (int i = 0; i < 100; i++) {
                Thread.Sleep(25);
                if (receivedAnswer) {
                    switch (answer) {
                        case MDBinterfaceConst.PC_NOTCONNECTED:
                            return BoolResult.Error("Device not Connected");
                        case MDBinterfaceConst.PC_NACK:
                            return BoolResult.Error("Wrong checksum");
                        case MDBinterfaceConst.PC_ACK:
                            // With no reply frame named, the acknowledgement is the whole result;
                            // otherwise the break leaves only the switch, and answerReceived ends
                            // the loop below.
                            if (string.IsNullOrEmpty(response)) {
                                return BoolResult.NewOk("Message Sent");
                            } else {
                                answerReceived = true;
                                break;
                            }
                        case MDBinterfaceConst.PC_BUSY:
                            // On BUSY the whole command is sent again and the wait starts over,
                            // up to 100 times, about as long as the reply window.
                            if (busy < 100)
                                return DoWaitForData(str, response, busy + 1);
                            return BoolResult.Error("Device Busy");
                        case MDBinterfaceConst.PC_UNKNOWNCOMMAND:
                            return BoolResult.Error("Unknown Command");
                    }
                }
                if (answerReceived) {
                    break;
                }
            }
            if (answerReceived) {
                // Second wait, again about 2.5 s, for a frame. Each named case checks the frame's
                // class, and a frame of another class sends the whole command again with a fresh
                // busy count.
                for (int i = 0; i < 100; i++) {
                    Thread.Sleep(25);
                    if (receivedresponse) {
                        switch (response) {
                            case "CA_Setup":
                                if (responsedata is Frame_CoinAcceptor_Setup) {
                                    return BoolResult.NewOk("Message Sent", responsedata);
                                } else {
                                    receivedresponse = false;
                                    return DoWaitForData(str, response);
                                }
                            case "CoinType":
                                if (responsedata is Frame_CoinAcceptor_CoinType) {
                                    return BoolResult.NewOk("Message Sent", responsedata);
                                } else {
                                    receivedresponse = false;
                                    return DoWaitForData(str, response);
                                }
                            case "TubeStatus":
                                if (responsedata is Frame_CoinAcceptor_TubeStatus) {
                                    return BoolResult.NewOk("Message Sent", responsedata);
                                } else {
                                    receivedresponse = false;
                                    return DoWaitForData(str, response);
                                }
                            case "PayoutStat":
                                if (responsedata is Frame_CoinAcceptor_PayoutStat) {
                                    return BoolResult.NewOk("Message Sent", responsedata);
                                } else {
                                    if (responsedata is Frame_CoinAcceptor_PayoutPool) {
                                        // Resetting i restarts the 2.5 s window each time a
                                        // PayoutPool frame arrives, so a payout can run past one
                                        // window while progress frames keep coming.
                                        i = 0;
                                        receivedresponse = false;
                                        continue;
                                    }
                                }
                                // Any other frame is passed over: sending the command again
                                // would pay out a second time.
                                receivedresponse = false;
                                continue;
                            case "BillType":
                                if (responsedata is Frame_BillValidator_BillType) {
                                    return BoolResult.NewOk("Message Sent", responsedata);
                                } else {
                                    receivedresponse = false;
                                    return DoWaitForData(str, response);
                                }
                            // A name with no case leaves the flag set and runs out the window,
                            // which ends as "No Answer Received".
                            default:
                                break;
                        }
                    }
                }
            }
            // Reached when either wait times out, including when no acknowledgement came at all.
            return BoolResult.Error("No Answer Received");
        }

        /// <summary>
        /// Last one-character reply passed on by the listener.
        /// </summary>
        char answer;
        /// <summary>
        /// Last frame passed on by Frames_Received; read only after receivedresponse is set.
        /// </summary>
        object responsedata;

        private void listener_rs232Ack_Received(char ch) {
            // answer is stored before receivedAnswer is raised, and DoWaitForData reads answer
            // only after it sees the flag.
            answer = ch;
            receivedAnswer = true;
        }

        string buildMessage(string message) {
            // The checksum is the low byte of the sum of the payload's character codes: "0801"
            // gives 0xC9 and so the frame "$0801C9#", the same as the literal that
            // Request_CA_Setup uses.
            int checksum = 0;
            char[] data = message.ToCharArray();
            for (int i = 0; i < message.Length; i++) {
                checksum += (byte)data[i];
            }
            char start = MDBinterfaceConst.PC_INITCHAR;
            char end = MDBinterfaceConst.PC_TERMCHAR;

            string str = start + message;
            str += string.Format("{0:X2}{1}", checksum & 0xFF, end);
            return str;
        }
        #endregion

    }
}
