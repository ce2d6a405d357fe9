/*
 * Starts a Python script that plays the MDB interface board on a pseudo-terminal and opens
 * rs232listener on the port the script prints. The tests check port handling, each sender request
 * against its answer frame, the board's refusals and busy replies, the device start-up sequences,
 * and the events raised for frames the board pushes. Board owns the script process, the listener
 * and the sender for one test. Push steers the script through its stdin, and Wait polls a field
 * that an event handler sets. Frame parsing and money conversion are tested without a board.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using MDBinterfaceBusiness;
using Xunit;

namespace MDBinterfaceTests
{
    // One board stand-in (stubs/MDBBoard) per test, on its own pseudo-terminal.
    public sealed class Board : IDisposable
    {
        private readonly Process _process;
        public readonly rs232listener Listener = new rs232listener();
        public readonly MDBinterfaceMessageSender Sender;
        public readonly string Port;

        public Board()
        {
            // MDB_BOARD overrides the script's path; otherwise the script is looked for five
            // folders above the test binaries' folder.
            var script = Environment.GetEnvironmentVariable("MDB_BOARD")
                ?? Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/MDBBoard/mdbboard.py");
            // stdin is redirected so Push can steer the script, and stdout so the constructor can
            // read the port name.
            _process = Process.Start(new ProcessStartInfo("python3", script) { RedirectStandardInput = true, RedirectStandardOutput = true });
            // The script's first output line is the pseudo-terminal's device path. ReadLine blocks
            // until it appears, so the port exists before it is opened.
            Port = _process.StandardOutput.ReadLine();
            // A port that will not open fails the test here, before any test body runs.
            Assert.True(Listener.openCOM(Port, 9600).Ok);
            Sender = new MDBinterfaceMessageSender(Listener);
        }

        /// <summary>
        /// The 100 ms pause lets the script act on the line before the test sends its next request.
        /// </summary>
        public void Push(string line) { _process.StandardInput.WriteLine(line); _process.StandardInput.Flush(); Thread.Sleep(100); }

        /// <summary>
        /// Polls for about 2 seconds (100 × 20 ms) until an event handler sets the field.
        /// Volatile.Read is used because the handler may run on the listener's thread. On timeout
        /// it returns null, so a missed event fails at the caller's next member access.
        /// </summary>
        public static T Wait<T>(ref T seen) where T : class
        {
            for (int i = 0; i < 100 && Volatile.Read(ref seen) == null; i++) Thread.Sleep(20);
            return seen;
        }

        public void Dispose()
        {
            // A test may already have closed the port itself. The script is killed rather than
            // asked to stop.
            if (Listener.COMisOpen()) Listener.closeCOM();
            _process.Kill();
        }
    }

    public class PortTests
    {
        [Fact]
        public void OpenWriteClose()
        {
            using (var board = new Board())
            {
                char ack = '\0';
                board.Listener.rs232Ack_Received += c => ack = c;
                Assert.True(board.Listener.COMisOpen());
                // The body 0804 sums to 48+56+48+52 = 204 = CC hex, not CD. writeOnCOM still
                // returns null because the frame was sent, and the board's answer '!' arrives
                // through rs232Ack_Received.
                Assert.Null(board.Listener.writeOnCOM("$0804CD#"));   // bad checksum
                // Waits up to 1 second (50 × 20 ms) for that answer.
                for (int i = 0; i < 50 && ack == '\0'; i++) Thread.Sleep(20);
                Assert.Equal('!', ack);
                board.Listener.closeCOM();
                Assert.False(board.Listener.COMisOpen());
                // 0800 sums to 200 = C8 hex, so this frame is valid and only the closed port
                // produces the error text. The text is returned, not thrown.
                Assert.Equal("Error: COM Port is Closed!!!!", board.Listener.writeOnCOM("$0800C8#"));
            }
            // A device that does not exist is reported as Ok false, not as an exception.
            Assert.False(new rs232listener().openCOM("/dev/no-such-port", 9600).Ok);
        }
    }

    public class SenderTests
    {
        [Fact]
        public void RequestsGetTheirAnswerFrames()
        {
            using (var board = new Board())
            {
                var s = board.Sender;
                Assert.Equal("Message Sent", s.Request_MI_Ping().Message);
                // A ping gets a message but no answer frame in Data.
                Assert.Null(s.Request_MI_Ping().Data);

                var setup = Assert.IsType<Frame_CoinAcceptor_Setup>(s.Request_CA_Setup().Data);
                Assert.Equal(5, setup.coinScale);
                Assert.Equal(2, setup.decimalPlaces);
                // coinTypeCredit is indexed by coin type. These are the script's set-up values.
                Assert.Equal(100, setup.coinTypeCredit[4]);

                var tubes = Assert.IsType<Frame_CoinAcceptor_TubeStatus>(s.Request_CA_TubeStatus().Data);
                // The script starts with 8 coins in tube 2; the dispense of 70 below takes that
                // down to 7.
                Assert.Equal(8, tubes.coinQtd[2]);

                Assert.True(Assert.IsType<Frame_CoinAcceptor_CoinType>(s.Enable_CA_CoinAcceptance().Data).dispenseEnabled);
                Assert.False(Assert.IsType<Frame_CoinAcceptor_CoinType>(s.Disable_CA_CoinAcceptance().Data).dispenseEnabled);
                Assert.True(Assert.IsType<Frame_BillValidator_BillType>(s.Enable_BV_BillAcceptance().Data).acceptanceEnabled);

                // 70 in coin units: one of 50 and one of 20
                var paid = Assert.IsType<Frame_CoinAcceptor_PayoutStat>(s.Request_CA_DispenseValue(70).Data);
                // In a payout status, coinQtd counts the coins paid per coin type.
                Assert.Equal(1, paid.coinQtd[3]);
                Assert.Equal(1, paid.coinQtd[2]);
                Assert.Equal(7, Assert.IsType<Frame_CoinAcceptor_TubeStatus>(s.Request_CA_TubeStatus().Data).coinQtd[2]);
                Assert.Equal(1, Assert.IsType<Frame_CoinAcceptor_PayoutStat>(s.Request_CA_DispenseValue(200).Data).coinQtd[5]);   // the last tube's count
                // 16 is one past the highest of MDB's sixteen coin types, 0 to 15.
                Assert.Equal("Invalid Value", s.Request_CA_DispenseCoin(16).Message);
            }
        }

        [Fact]
        public void BoardRefusalsAndBusy()
        {
            using (var board = new Board())
            {
                // In MDB, address 10 is the cashless device, which the next request asks about.
                board.Push("unplug 10");
                Assert.Equal("Device not Connected", board.Sender.Request_CASHLESS_IsConnected().Message);
                // The script answers the next command as unknown.
                board.Push("unknown");
                Assert.Equal("Unknown Command", board.Sender.Request_MI_Ping().Message);
                board.Push("busy");
                // After a single busy reply the request still ends Ok and carries its frame.
                var again = board.Sender.Request_CA_TubeStatus();
                Assert.True(again.Ok);
                Assert.IsType<Frame_CoinAcceptor_TubeStatus>(again.Data);
                board.Push("busy 1000");                                  // a board that stays busy is given up on
                Assert.Equal("Device Busy", board.Sender.Request_MI_Ping().Message);
            }
        }

        [Fact]
        public void StartUpSequences()
        {
            using (var board = new Board())
            {
                var coins = new CoinAcceptorInit(board.Sender);
                Assert.Equal("Init Successful", coins.Init().Message);
                Assert.IsType<Frame_CoinAcceptor_Setup>(coins.InitShort().Data);
                Assert.Equal("Init Successful", new BillValidatorInit(board.Sender).Init().Message);
                Assert.Equal("Init Successful", new CashlessInit(board.Sender).Init().Message);
                board.Push("unplug 08");
                // Address 08 is the coin acceptor. Each message is prefixed with the step that
                // failed: set-up for Init, acceptance enable for InitShort.
                Assert.Equal("Setup: Device not Connected", coins.Init().Message);
                Assert.Equal("Acceptance Enable: Device not Connected", coins.InitShort().Message);
            }
        }
    }

    public class ListenerTests
    {
        [Fact]
        public void BoardFramesAreRaisedAsEvents()
        {
            using (var board = new Board())
            {
                var l = board.Listener;
                // Each field is set by its event handler and read through Board.Wait.
                Frame_CoinAcceptor_Poll coin = null; Frame_MDBinterface_DoorStatus door = null;
                Frame_MDBinterface_CardId card = null; Frame_Cashless_BeginSession session = null;
                Frame_MDBinterface_Status status = null; Frame_MDBinterface_Version version = null;
                Frame_Cashless_VendReqAck vend = null; Frame_Cashless_EndSession end = null;
                l.Frame_CoinAcceptorPoll_Received += f => coin = f;
                l.Frame_MDBinterfaceDoorStatus_Received += f => door = f;
                l.Frame_MDBinterfaceCardId_Received += f => card = f;
                l.Frame_Cashless_BeginSession_Received += f => session = f;
                l.Frame_MDBinterfaceStatus_Received += f => status = f;
                l.Frame_MDBinterfaceVersion_Received += f => version = f;
                l.Frame_Cashless_VendReqAck_Received += f => vend = f;
                l.Frame_Cashless_EndSession_Received += f => end = f;

                // Pushes a deposit of coin type 1; the script reports 11 as the coin count in the
                // frame.
                board.Push("coin 1");
                Assert.Equal(Frame_CoinAcceptor_Poll.POOL_TYPE_COINSDEPOSIT, Board.Wait(ref coin).poolType);
                // Once Wait has returned the frame, the field can be read directly.
                Assert.Equal(1, coin.coinType);
                Assert.Equal(11, coin.coinQtd);
                board.Push("door 1");
                Assert.True(Board.Wait(ref door).DoorOpened);
                board.Push("card 0042AB");
                Assert.Equal("0042AB", Board.Wait(ref card).cardId);
                board.Push("session 250");
                Assert.Equal(250, Board.Wait(ref session).Funds);

                // Status and version answers are checked through the listener's events, not
                // through the returned result.
                board.Sender.Request_MI_Status();
                Assert.True(Board.Wait(ref status).CoinAcceptorOn);
                board.Sender.Request_MI_Version();
                Assert.Equal("MDBIF 2.1", Board.Wait(ref version).version);

                board.Sender.Request_CASHLESS_Activate();
                // This needs the activation sent just before it. The approval echoes the value 120
                // back.
                board.Sender.Request_CASHLESS_VendReq(120, 7);
                Assert.True(Board.Wait(ref vend).VendReqOk);
                Assert.Equal(120, vend.VendValue);
                board.Sender.Request_CASHLESS_SessionComplete();
                Assert.NotNull(Board.Wait(ref end));
            }
        }

        [Fact]
        public void FactoryRefusesBadFramesAndTypesGoodOnes()
        {
            // The frame has no checksum digits at all.
            Assert.Null(MDBinterfaceFrame.Factory("$0805#"));
            // 000501 sums to 294 = 126 hex, so its checksum is 26, as in the frame accepted two
            // lines below.
            Assert.Null(MDBinterfaceFrame.Factory("$000501C7#"));                    // bad checksum
            Assert.Null(MDBinterfaceFrame.Factory("$7701002F#"));                    // unknown address
            var door = MDBinterfaceFrame.Factory("$00050126#");
            Assert.IsType<Frame_MDBinterface_DoorStatus>(door);

            // with a subcommand the data still ends before the checksum
            Assert.Equal("05", MDBinterfaceFrame.Factory(Frame("080F0405", "#")).DataStr);
            Assert.Equal("0123", MDBinterfaceFrame.Factory(Frame("1013040123", "#")).DataStr);
            // The data 0004 gives Funds 4.
            Assert.Equal(4, Assert.IsType<Frame_Cashless_BeginSession>(MDBinterfaceFrame.Factory(Frame("1012030004", "#"))).Funds);
            // version and id replies too short for their fields are refused
            Assert.Null(MDBinterfaceFrame.Factory(Frame("080F00" + new string('4', 40), "#")));
            Assert.Null(MDBinterfaceFrame.Factory(Frame("101700" + new string('4', 40), "#")));

            // Set: sub-command, data, checksum, # and two more characters
            var set = new MDBinterfaceFrame();
            // Unlike Factory here, Set is given # followed by two more characters.
            Assert.True(set.Set(Frame("080F04AB", "#\r\n")));
            Assert.Equal(MDBinterfaceFrame.FrameStates.Successful, set.State);
            Assert.Equal("AB", set.DataStr);
            // 080F04AB sums to 453 = 1C5 hex, so its checksum is C5 and 00 fails.
            Assert.False(set.Set("$080F04AB00#\r\n"));
            Assert.Equal(MDBinterfaceFrame.FrameStates.FailedChecksum, set.State);
        }

        static string Frame(string body, string end)
        {
            // Adds the body's character codes and appends the low byte as two upper-case hex
            // digits. For example, 000501 sums to 294 = 0x126, giving 26.
            int sum = 0;
            foreach (var c in body) sum += c;
            return "$" + body + (sum & 0xFF).ToString("X2") + end;
        }
    }

    public class ToolsTests
    {
        [Fact]
        public void Conversions()
        {
            // 7 × 5 / 10² = 0.35: the count times the scale, shifted by the decimal places.
            Assert.Equal(0.35m, MDBinterfaceTools.ConvertToMoney(7, 2, 5));
            // 21 × 5 / 100 = 1.05, written with a decimal comma and a euro sign.
            Assert.Equal("1,05€", MDBinterfaceTools.ConvertToMoneyAsStr(21, 2, 5));
            // The result is always eight binary digits, zero-padded.
            Assert.Equal("00000101", MDBinterfaceTools.ByteToBinary(5));
        }
    }
}
