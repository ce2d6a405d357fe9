/*
 * Holds the protocol constants shared by the sender and the listener. These include the
 * one-character replies and frame delimiters of the serial link, the type and sub-command codes
 * matched when received frames are dispatched, the command codes placed in outgoing requests, and
 * the device addresses that head every frame. Several groups reuse the same numbers, so a code
 * means something only together with the field it is compared against.
 */
namespace MDBinterfaceBusiness {
    class MDBinterfaceConst {
        #region MDBinterface Messages

        #region Receive

        /// <summary>
        /// Single-character replies the interface sends outside a frame; the listener forwards
        /// exactly these five, and the sender maps each to success, a resend on busy, or an error.
        /// </summary>
        public const char PC_ACK = '*';
        public const char PC_NACK = '!';
        public const char PC_NOTCONNECTED = '-';
        public const char PC_UNKNOWNCOMMAND = '?';
        public const char PC_BUSY = '.';

        /// <summary>
        /// Frame delimiters: the listener starts buffering at the start character and parses at the
        /// terminator, and buildMessage wraps outgoing payloads in the same pair.
        /// </summary>
        public const char PC_INITCHAR = '$';
        public const char PC_TERMCHAR = '#';
        #endregion

        #region MDB

        /// <summary>
        /// Cashless frame types compared with TypeOfFrame; they start at the reader's address 0x10,
        /// just as the coin and bill types start at their addresses 0x08 and 0x30.
        /// </summary>
        public const byte MDB_TYPE_CASHLESS_RESET = 0x10;
        public const byte MDB_TYPE_CASHLESS_SETUP = 0x11;
        public const byte MDB_TYPE_CASHLESS_POLL = 0x12;
        public const byte MDB_TYPE_CASHLESS_VEND = 0x13;
        public const byte MDB_TYPE_CASHLESS_READER = 0x14;
        public const byte MDB_TYPE_CASHLESS_REVALUE = 0x15;
        public const byte MDB_TYPE_CASHLESS_EXPANSION = 0x17;

        /// <summary>
        /// Sub-command values repeat across groups (0x00 is CONFIG, ID and VENDREQ), so the frame
        /// type decides which name applies: the dispatcher tests CONFIG under SETUP, ID under
        /// EXPANSION and SESSIONCOMPLETE under VEND.
        /// </summary>
        public const byte MDB_TYPE_CASHLESS_SUB_CONFIG = 0x00;
        public const byte MDB_TYPE_CASHLESS_SUB_LIMPRICES = 0x01;

        public const byte MDB_TYPE_CASHLESS_SUB_ID = 0x00;
        public const byte MDB_TYPE_CASHLESS_SUB_READUSERFILE = 0x01;
        public const byte MDB_TYPE_CASHLESS_SUB_WRITEUSERFILE = 0x02;

        public const byte MDB_TYPE_CASHLESS_SUB_VENDREQ = 0x00;
        public const byte MDB_TYPE_CASHLESS_SUB_VENDCANCEL = 0x01;
        public const byte MDB_TYPE_CASHLESS_SUB_VENDSUCCESS = 0x02;
        public const byte MDB_TYPE_CASHLESS_SUB_VENDFAILURE = 0x03;
        public const byte MDB_TYPE_CASHLESS_SUB_SESSIONCOMPLETE = 0x04;
        public const byte MDB_TYPE_CASHLESS_SUB_CASHSALE = 0x05;
        public const byte MDB_TYPE_CASHLESS_SUB_NEGVENDREQ = 0x06;

        /// <summary>
        /// Reader response codes, compared with SubCommand of POLL frames; approved and denied
        /// codes are routed to one event each for vend and for revalue.
        /// </summary>
        public const byte MDB_TYPE_CASHLESS_RES_JUSTRESET = 0x00;
        public const byte MDB_TYPE_CASHLESS_RES_READERCONFIG = 0x01;
        public const byte MDB_TYPE_CASHLESS_RES_DISPLAYREQ = 0x02;
        public const byte MDB_TYPE_CASHLESS_RES_BEGINSESSION = 0x03;
        public const byte MDB_TYPE_CASHLESS_RES_SESSIONCANCELREQ = 0x04;
        public const byte MDB_TYPE_CASHLESS_RES_VENDAPPROVED = 0x05;
        public const byte MDB_TYPE_CASHLESS_RES_VENDDENIED = 0x06;
        public const byte MDB_TYPE_CASHLESS_RES_ENDSESSION = 0x07;
        public const byte MDB_TYPE_CASHLESS_RES_CANCELLED = 0x08;
        public const byte MDB_TYPE_CASHLESS_RES_PERIFERALID = 0x09;
        public const byte MDB_TYPE_CASHLESS_RES_ERROR = 0x0A;
        public const byte MDB_TYPE_CASHLESS_RES_CMDOUTOFSEQ = 0x0B;
        public const byte MDB_TYPE_CASHLESS_RES_REVALUEAPPROVED = 0x0D;
        public const byte MDB_TYPE_CASHLESS_RES_REVALUEDENIED = 0x0E;
        public const byte MDB_TYPE_CASHLESS_RES_REVALUELIMIT = 0x0F;
        public const byte MDB_TYPE_CASHLESS_RES_TIMEREQ = 0x11;
        
        #endregion

        #region PC

        /// <summary>
        /// Command codes written as the second byte of a request, after the device address; address
        /// 0x10 with ACTIVATE gives the payload "1003".
        /// </summary>
        public const byte PC_CASHLESS_CONNECTED = 0x00;
        public const byte PC_CASHLESS_SETUP = 0x01;
        public const byte PC_CASHLESS_CONFIG = 0x02;
        public const byte PC_CASHLESS_ACTIVATE = 0x03;
        public const byte PC_CASHLESS_DEACTIVATE = 0x04;
        public const byte PC_CASHLESS_SESSIONCOMPLETE = 0x05;
        public const byte PC_CASHLESS_CANCEL = 0x06;
        public const byte PC_CASHLESS_REVALUE = 0x07;
        public const byte PC_CASHLESS_VEND = 0x08;
        public const byte PC_CASHLESS_VENDSUCCESS = 0x09;

        public const byte PC_BILLVALIDATOR_CONNECTED = 0x00;
        public const byte PC_BILLVALIDATOR_SETUP = 0x01;
        public const byte PC_BILLVALIDATOR_CONFIG = 0x02;
        public const byte PC_BILLVALIDATOR_ACTIVATE = 0x03;
        public const byte PC_BILLVALIDATOR_DEACTIVATE = 0x04;

        public const byte PC_COINACCEPTOR_CONNECTED = 0x00;
        public const byte PC_COINACCEPTOR_SETUP = 0x01;
        public const byte PC_COINACCEPTOR_VERSION = 0x02;
        public const byte PC_COINACCEPTOR_TUBESTATUS = 0x03;
        public const byte PC_COINACCEPTOR_ACTIVATE = 0x04;
        public const byte PC_COINACCEPTOR_DEACTIVATE = 0x05;
        public const byte PC_COINACCEPTOR_DISPENSECOIN = 0x06;
        public const byte PC_COINACCEPTOR_DISPENSEVALUE = 0x07;
        public const byte PC_COINACCEPTOR_RESET = 0x08;

        public const byte MDB_TYPE_COIN_RESET = 0x08;
        public const byte MDB_TYPE_COIN_SETUP = 0x09;
        public const byte MDB_TYPE_COIN_TUBESTATUS = 0x0A;
        public const byte MDB_TYPE_COIN_POLL = 0x0B;
        public const byte MDB_TYPE_COIN_COINTYPE = 0x0C;
        public const byte MDB_TYPE_COIN_DISPENSE = 0x0D;
        public const byte MDB_TYPE_COIN_EXPANSION = 0x0F;

        public const byte MDB_TYPE_BILL_RESET = 0x30;
        public const byte MDB_TYPE_BILL_SETUP = 0x31;
        public const byte MDB_TYPE_BILL_SECURITY = 0x32;
        public const byte MDB_TYPE_BILL_POLL = 0x33;
        public const byte MDB_TYPE_BILL_BILLTYPE = 0x34;
        public const byte MDB_TYPE_BILL_ESCROW = 0x35;
        public const byte MDB_TYPE_BILL_STACKER = 0x36;
        public const byte MDB_TYPE_BILL_EXPANSION = 0x37;


        /// <summary>
        /// Coin EXPANSION sub-commands; the dispatcher routes ID, PAYOUTPOLL and PAYOUTSTAT, each
        /// to its own frame class.
        /// </summary>
        public const byte MDB_TYPE_COIN_SUB_ID = 0x00;
        public const byte MDB_TYPE_COIN_SUB_FEATUREENABLE = 0x01;
        public const byte MDB_TYPE_COIN_SUB_PAYOUT = 0x02;
        public const byte MDB_TYPE_COIN_SUB_PAYOUTSTAT = 0x03;
        public const byte MDB_TYPE_COIN_SUB_PAYOUTPOLL = 0x04;
        public const byte MDB_TYPE_COIN_SUB_DIAGNOSTIC = 0x05;


        /// <summary>
        /// Used as the command byte of requests to address 0x00 and also as TypeOfFrame when that
        /// address replies; the dispatcher has cases only for VERSION, STATUS, CARDID and
        /// DOOREVENT.
        /// </summary>
        public const byte PC_MDBINTERFACE_RESET = 0x00;
        public const byte PC_MDBINTERFACE_VERSION = 0x01;
        public const byte PC_MDBINTERFACE_STATUS = 0x02;
        public const byte PC_MDBINTERFACE_CARDID = 0x03;
        public const byte PC_MDBINTERFACE_PING = 0x04;
        public const byte PC_MDBINTERFACE_DOOREVENT = 0x05;

        #endregion
        #endregion

        #region MDBinterface Raw Messages
        /// <summary>
        /// Device addresses, written first in each request and matched against DeviceAddress to
        /// choose a dispatch branch.
        /// </summary>
        public const byte ADD_MDB_CASHLESS_1 = 0x10;
        public const byte ADD_MDB_BILLVALIDATOR = 0x30;
        public const byte ADD_MDB_GATEWAY = 0x18;
        public const byte ADD_MDB_COINACCEPTOR = 0x08;

        public const byte ADD_MDB_MDBINTERFACE = 0x00;
        #endregion
    }
}
