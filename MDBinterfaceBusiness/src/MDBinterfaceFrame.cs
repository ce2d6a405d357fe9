/*
 * Turns one hex-text message into a typed frame object. Factory checks the length and checksum,
 * reads the device address and frame type, and picks a subclass for that pair, sometimes also
 * using a subcommand. It then copies the header fields onto that subclass and calls its Parse
 * override to decode the data. GetByte and GetInt are the hex readers the subclasses use on
 * DataStr.
 */
using System.Globalization;

namespace MDBinterfaceBusiness
{
    public partial class MDBinterfaceFrame
    {
        public int TypeOfFrame { get; private set; }
        public int DeviceAddress { get; private set; }
        public int SubCommand { get; private set; }
        public int CheckSum { get; private set;}
        /// <summary>
        /// Data part of the message as hex text, between the type (or subcommand) and the checksum;
        /// subclasses parse only this.
        /// </summary>
        public string DataStr { get; private set;}


        /// <summary>
        /// Returns null when the message is under 8 characters, fails the checksum, or has an
        /// unknown address, type or subcommand. It also returns null when Parse returns false.
        /// Non-hex text in a field makes the parse calls throw FormatException, which is not caught
        /// here.
        /// </summary>
        public static MDBinterfaceFrame Factory(string msg)
        {


            int checkSum = 0;
            char[] charArray = msg.ToCharArray();
            // auxFrame holds the header values while the concrete type is still unknown. Every
            // branch below either replaces frame with a subclass or returns null, so the base
            // instance is never returned.
            MDBinterfaceFrame auxFrame = new MDBinterfaceFrame();
            MDBinterfaceFrame frame = new MDBinterfaceFrame();

            // Eight characters is the smallest frame: one leading character, two each for address,
            // type and checksum, one trailing character, and no data.
            if (msg.Length < 8)
            {
                return null;
            }
            // Check Sum Calculus
            for (int i = 1; i < msg.Length - 3; i++) checkSum = checkSum + (byte)charArray[i];
            // The sum covers the character codes from index 1 up to just before the checksum,
            // leaving out the leading character. Only the low 8 bits are kept, so codes summing to
            // 0x1A3 must match the checksum characters "A3".
            checkSum = checkSum & 0xff;
            // Create frame 
            auxFrame.CheckSum = GetByte(msg.Length - 3, msg);
            // Check Sum Test
            if (checkSum != auxFrame.CheckSum)
            {
                return null;
            }

            auxFrame.DeviceAddress = GetByte(1, msg);
            auxFrame.TypeOfFrame = GetByte(3, msg);
            // Data runs from character 5 up to the checksum; for a 10-character message that is
            // characters 5-6.
            auxFrame.DataStr = msg.Substring(5, msg.Length - 8);

            // Going by the classes each branch builds, address 0x08 selects coin acceptor frames,
            // 0x00 interface frames, 0x10 cashless frames and 0x30 bill validator frames.
            if (auxFrame.DeviceAddress == 0x08)
            {
                switch (auxFrame.TypeOfFrame)
                {
                    case 0x09:
                        frame = new Frame_CoinAcceptor_Setup();
                        break;
                    case 0x0a:
                        frame = new Frame_CoinAcceptor_TubeStatus();
                        break;
                    case 0x0b:
                        frame = new Frame_CoinAcceptor_Poll();
                        break;
                    case 0x0c:
                        frame = new Frame_CoinAcceptor_CoinType();
                        break;
                    case 0x0f:
                        // Frames with a subcommand take it from the first data byte, so data
                        // starts two characters later and still ends before the checksum.
                        auxFrame.SubCommand = GetByte(5, msg);
                        auxFrame.DataStr = msg.Substring(7, msg.Length - 10);
                        if (auxFrame.SubCommand == 0x00) frame = new Frame_CoinAcceptor_Version();
                        else if (auxFrame.SubCommand == 0x04) frame = new Frame_CoinAcceptor_PayoutPool();
                        else if (auxFrame.SubCommand == 0x03) frame = new Frame_CoinAcceptor_PayoutStat();
                        else return null;
                        break;
                    default:
                        return null;
                }
            }
            else if (auxFrame.DeviceAddress == 0x00)
            {
                switch (auxFrame.TypeOfFrame)
                {
                    case 0x01:
                        frame = new Frame_MDBinterface_Version();
                        break;
                    case 0x02:
                        frame = new Frame_MDBinterface_Status();
                        break;
                    case 0x03:
                        frame = new Frame_MDBinterface_CardId();
                        break;
                    case 0x05:
                        frame = new Frame_MDBinterface_DoorStatus();
                        break;
                    default:
                        return null;
                }
            }
            else if (auxFrame.DeviceAddress == 0x10)
            {
                switch (auxFrame.TypeOfFrame)
                {
                    case 0x11:
                        auxFrame.SubCommand = GetByte(5, msg);
                        auxFrame.DataStr = msg.Substring(7, msg.Length - 10);
                        if (auxFrame.SubCommand == 0x00) frame = new Frame_Cashless_Setup();
                        else return null;
                        break;
                    case 0x12:
                        auxFrame.SubCommand = GetByte(5, msg);
                        auxFrame.DataStr = msg.Substring(7, msg.Length - 10);
                        // Subcommands come in pairs: 0x0d and 0x05 build approved revalue and vend
                        // acknowledgements, while 0x0e and 0x06 build the refused ones.
                        if (auxFrame.SubCommand == 0x03) frame = new Frame_Cashless_BeginSession();
                        else if (auxFrame.SubCommand == 0x04) frame = new Frame_Cashless_CancelSession();
                        else if (auxFrame.SubCommand == 0x0e) frame = new Frame_Cashless_RevalueAck(false);
                        else if (auxFrame.SubCommand == 0x0d) frame = new Frame_Cashless_RevalueAck(true);
                        else if (auxFrame.SubCommand == 0x06) frame = new Frame_Cashless_VendReqAck(false);
                        else if (auxFrame.SubCommand == 0x05) frame = new Frame_Cashless_VendReqAck(true);
                        else return null;
                        break;
                    case 0x13:
                        auxFrame.SubCommand = GetByte(5, msg);
                        auxFrame.DataStr = msg.Substring(7, msg.Length - 10);
                        if (auxFrame.SubCommand == 0x04) frame = new Frame_Cashless_EndSession();
                        else return null;
                        break;
                    case 0x14:
                        frame = new Frame_Cashless_ReaderEnable();
                        break;
                    case 0x17:
                        auxFrame.SubCommand = GetByte(5, msg);
                        auxFrame.DataStr = msg.Substring(7, msg.Length - 10);
                        if (auxFrame.SubCommand == 0x00) frame = new Frame_Cashless_Id();
                        else return null;
                        break;
                    default:
                        return null;
                }
            }
            else if (auxFrame.DeviceAddress == 0x30)
            {
                switch (auxFrame.TypeOfFrame)
                {
                    case 0x31:
                        frame = new Frame_BillValidator_Setup();
                        break;
                    case 0x34:
                        frame = new Frame_BillValidator_BillType();
                        break;
                    case 0x33:
                        frame = new Frame_BillValidator_Poll();
                        break;
                    default:
                        return null;
                }

            }
            else return null;

            // Header values are copied so that Parse on the concrete frame sees the adjusted
            // DataStr and subcommand; a failed parse discards the frame.
            frame.DeviceAddress = auxFrame.DeviceAddress;
            frame.DataStr = auxFrame.DataStr;
            frame.CheckSum = auxFrame.CheckSum;
            frame.SubCommand = auxFrame.SubCommand;
            frame.TypeOfFrame = auxFrame.TypeOfFrame;
            frame.Message = msg;
            if (frame.Parse()) return frame;
            return null;
        }

        /// <summary>
        /// Default for frames with no payload fields; an override returns false to make Factory
        /// reject the message.
        /// </summary>
        public virtual bool Parse(){
            return true;
        }

        /// <summary>
        /// Reads size hex characters (two by default) at index as a byte. If fewer remain, size
        /// shrinks to what is left, so GetByte(2, "0A1") parses "1" as 1, and an index exactly at
        /// the end returns 0. An index past the end makes size negative, and Substring throws.
        /// </summary>
        public static byte GetByte(int index, string msg, int size = 2){
            if (msg.Length < size + index) size = msg.Length - index;
            var value = msg.Substring(index, size);
            if(!string.IsNullOrEmpty(value))
                return byte.Parse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return 0;
        }

        /// <summary>
        /// Same clamping as GetByte, but reads four characters by default as a 16-bit value; for
        /// example, "01F4" gives 500.
        /// </summary>
        public static int GetInt(int index, string msg, int size = 4){
            if (msg.Length < size + index) size = msg.Length - index;
            var value = msg.Substring(index, size);
            if(!string.IsNullOrEmpty(value))
                return int.Parse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return 0;
        }
    }
}
