/*
 * Builds and reads activation keys that bind a usage-key ID to an 8-character hardware
 * fingerprint. The constructor decrypts a 28-character key through crypt.Decrypt, and
 * GetChaveActivacao slices the 24-character plain text into fixed fields. Check compares those
 * fields with a fingerprint and ID supplied by the caller. GetParamentroActivacao reads WMI
 * properties through SystemInfo and folds them into fingerprints with GenerateParamentoHW. It also
 * stores four alternative fingerprints in static fields that Check accepts as fallbacks, so those
 * fallbacks can match only after GetParamentroActivacao has run in the process.
 * GeneratePedidoActivacao and GeneratePedidoActualizacao build request keys with the same layout
 * and encrypt them.
 */
using System;
using System.Management;
using System.Security.Cryptography;

namespace QuabeLor.Copyright
{
    public class ChaveActivacao
    {
        /// <summary>
        /// The decrypted layout is 24 characters. crypt.Encrypt adds a random lead character, two
        /// checksum characters around the payload and a trailing checksum, giving 24 + 4 = 28.
        /// </summary>
        private const int LENCHAVEACTIVACAO = 28;

        private byte _versao;
        private TiposChave _tipoChave;
        private long _chaveUtilizacaoID;
        private string _parametroActivacao;
        private DateTime _validadeUtilizacao;
        private DateTime _validadeActualizacao;
        private string _tipoLicenca;
        /// <summary>
        /// True when the key had the wrong length, failed the decryption checks or carried an
        /// unknown version; the other fields then hold defaults or were never set.
        /// </summary>
        private bool _erro;

        public enum TiposChave
        {
            PedidoActivacao = 0,
            Activacao = 1,
            PedidoActualizacao = 2,
            Actualizacao = 3
        }

        /// <summary>
        /// strChave must not be null. Any length other than 28 sets the error flag without
        /// decrypting.
        /// </summary>
        public ChaveActivacao(string strChave)
        {
            if (strChave.Length == LENCHAVEACTIVACAO)
            {
                string ChaveActivacaoString = crypt.Decrypt(strChave);
                if (ChaveActivacaoString.Length != 0) GetChaveActivacao(ChaveActivacaoString);
                else _erro = true;
            }
            else _erro = true;
        }

        public byte Versao
        {
            get
            {
                return _versao;
            }
        }

        public TiposChave TipoChave
        {
            get
            {
                return _tipoChave;
            }
        }

        public long ChaveUtilizacaoID
        {
            get
            {
                return _chaveUtilizacaoID;
            }
        }

        public string ParametroActivacao
        {
            get
            {
                return _parametroActivacao;
            }
        }

        public DateTime ValidadeUtilizacao
        {
            get
            {
                return _validadeUtilizacao.Date;
            }
        }

        public DateTime ValidadeActualizacao
        {
            get
            {
                return _validadeActualizacao.Date;
            }
        }
        
        public string TipoLicenca
        {
            get
            {
                return _tipoLicenca;
            }
        }


        public bool Erro
        {
            get
            {
                return _erro;
            }
        }

        /// <summary>
        /// Plain-text positions: 0 version, 1 key type, 2–5 ID in alphabet digits, 6–13
        /// fingerprint, 14–17 and 18–21 hex day counts from 2000-01-01, 22–23 licence type. Only
        /// version 1 is parsed.
        /// </summary>
        private void GetChaveActivacao(string Chave)
        {
            _versao = (byte)crypt.CharToIndex(Chave.ToCharArray(0, 1)[0]);
            if (_versao == 0x01)
            {
                _tipoChave = (TiposChave)crypt.CharToIndex(Chave.ToCharArray(1, 1)[0]);
                _chaveUtilizacaoID = crypt.StringToLong(Chave.Substring(2, 4));
                _parametroActivacao = Chave.Substring(6, 8);
                // For example, "0010" is 16 days, giving 2000-01-17. Alphabet letters beyond F
                // make the hex parse throw FormatException, which leaves the constructor.
                _validadeUtilizacao = crypt.ConverteData(Chave.Substring(14, 4));
                _validadeActualizacao = crypt.ConverteData(Chave.Substring(18, 4));
                _tipoLicenca = Chave.Substring(22, 2);
                _erro = false;
            }
            else
            {
                // An unknown version resets the fields to neutral values and marks the key as
                // invalid.
                _tipoChave = TiposChave.Activacao;
                _chaveUtilizacaoID = 0;
                _parametroActivacao = "";
                _validadeUtilizacao = new DateTime(2000, 1, 1);
                _validadeActualizacao = new DateTime(2000, 1, 1);
                _tipoLicenca = "";
                _erro = true;
            }
        }

        /// <summary>
        /// Tests run in order: parse error, then ID match, then fingerprint, then expiry. If the
        /// upper-cased fingerprint differs, any of the four legacy fingerprints is accepted
        /// instead. Those fingerprints are empty until GetParamentroActivacao runs, and an empty
        /// string never equals the stored 8-character value.
        /// </summary>
        public bool Check(string ParamentroActivacao, long ChaveUtilizacaoID)
        {
            if (_erro) return false;
            if (_chaveUtilizacaoID != ChaveUtilizacaoID) return false;
            if (_parametroActivacao != ParamentroActivacao.ToUpper())
            {
                if ((OldParamentro1.ToUpper() != _parametroActivacao) && (OldParamentro2.ToUpper() != _parametroActivacao) && (OldParamentro3.ToUpper() != _parametroActivacao) && (OldParamentro4.ToUpper() != _parametroActivacao))
                    return false;
            }
            // The stored date is at midnight and Now is later, so a key dated day D stops passing
            // as soon as day D begins.
            if (_validadeUtilizacao < DateTime.Now) return false;
            return true;
        }

        /// <summary>
        /// Treats spaces and '0' as equal once the lengths agree. A null on either side gives
        /// false.
        /// </summary>
        private bool CompStr(string s1, string s2)
        {
            if (s1 == null || s2 == null) return false;
            if (s1.Length != s2.Length) return false;
            s1 = s1.Replace(' ', '0');
            s2 = s2.Replace(' ', '0');
            return (s1 == s2);
        }

        public bool IsValid()
        {
            return !_erro;
        }

        /// <summary>
        /// WMI errors are swallowed here, so a missing class or property adds an empty string
        /// instead of stopping fingerprint collection.
        /// </summary>
        private static string GetParamentro(string wmiClass, string wmiProperty)
        {
            string param = "";
            try
            {
                param = SystemInfo.identifier(wmiClass, wmiProperty);
            }
            catch { }
            return param;
        }

        /// <summary>
        /// Fingerprints from other hardware combinations. GetParamentroActivacao sets them, all
        /// instances share them, and Check uses them as fallbacks.
        /// </summary>
        static string OldParamentro1 = "";
        static string OldParamentro2 = "";
        static string OldParamentro3 = "";
        static string OldParamentro4 = "";

        /// <summary>
        /// The primary fingerprint comes from the BIOS serial, or from the processor ID when the
        /// serial is empty. Each call also recomputes the four legacy combinations into the static
        /// fields.
        /// </summary>
        public static string GetParamentroActivacao()
        {
            string adiciona = "";

            string MediaSerialNumber = GetParamentro("Win32_PhysicalMedia", "SerialNumber").Trim().ToUpper();
            string WinSerialNumber = GetParamentro("Win32_OperatingSystem", "SerialNumber").Trim().ToUpper();
            string DriveModel = GetParamentro("Win32_DiskDrive", "Model").Trim().ToUpper();
            string BiosSerialNumber = GetParamentro("Win32_Bios", "SerialNumber").Trim().ToUpper();
            string ProcessorID = GetParamentro("Win32_Processor", "Processorid").Trim().ToUpper();
            string MotherBoardSerialNumber = GetParamentro("Win32_BaseBoard", "SerialNumber").Trim().ToUpper();

            string parametro = BiosSerialNumber;

            string param1 = WinSerialNumber + BiosSerialNumber + MotherBoardSerialNumber;

            string param2 = WinSerialNumber + DriveModel + BiosSerialNumber + MotherBoardSerialNumber;

            string param3 = WinSerialNumber + DriveModel + BiosSerialNumber + ProcessorID + MotherBoardSerialNumber;

            string param4 = MediaSerialNumber + DriveModel + BiosSerialNumber + ProcessorID + MotherBoardSerialNumber;

            if (string.IsNullOrEmpty(parametro))
            {
                parametro = ProcessorID;
            }

            adiciona = GenerateParamentoHW(parametro);
            OldParamentro1 = GenerateParamentoHW(param4);
            OldParamentro2 = GenerateParamentoHW(param3);
            OldParamentro3 = GenerateParamentoHW(param2);
            OldParamentro4 = GenerateParamentoHW(param1);

            return adiciona;
        }

        /// <summary>
        /// Folds any string into 8 characters. Character i adds its alphabet index to slot i % 8,
        /// and IndexToChar wraps the sum. Slots start as '\0', which CharToIndex maps to 0. For
        /// example, a 10-character input hits slots 0 and 1 twice and slots 2–7 once. Characters
        /// outside the alphabet, lowercase ones included, count as 0, which is why callers
        /// upper-case their input first.
        /// </summary>
        private static string GenerateParamentoHW(string parametro)
        {
            char[] arrayResult = new char[8];

            string resultado = "";
            // An input shorter than 8 gets a fixed suffix so every slot receives a character. An
            // empty input yields the fingerprint of the suffix alone.
            if (parametro.Length < 8) parametro += "N5T5DAU575AT2T";
            int DivLen = (parametro.Length / 8);
            int garbage, numero;
            for (int i = 0; i < parametro.Length; i++)
            {
                numero = crypt.CharToIndex(parametro[i]) + crypt.CharToIndex(arrayResult[i % 8]);
                arrayResult[i % 8] = crypt.IndexToChar(numero);
            }
            for (int i = 0; i < arrayResult.Length; i++)
            {
                resultado += arrayResult[i];
            }
            return resultado;
        }

        /// <summary>
        /// Chave supplies the usage ID. Encryption adds a fresh random lead character, so repeated
        /// calls give different strings for the same request.
        /// </summary>
        public static string GeneratePedidoActivacao(ChaveUtilizacao Chave) 
        {
            string strParamentroActivacao = GetParamentroActivacao();

            if (strParamentroActivacao == "") return "";

            string strChave = SetPedidoChaveActivacao(TiposChave.PedidoActivacao, Chave.ChaveUtilizacaoID, strParamentroActivacao);

            string Resultado = crypt.Encrypt(strChave);
            return Resultado;
        }

        public static string GeneratePedidoActualizacao(ChaveUtilizacao Chave)
        {
            string strParamentroActivacao = GetParamentroActivacao();

            if (strParamentroActivacao == "") return "";

            string strChave = SetPedidoChaveActivacao(TiposChave.PedidoActualizacao, Chave.ChaveUtilizacaoID, strParamentroActivacao);

            string Resultado = crypt.Encrypt(strChave);
            return Resultado;
        }

        /// <summary>
        /// Builds the same 24-character layout that GetChaveActivacao reads. The dates and licence
        /// type are zero, since a request carries only type, ID and fingerprint. A fingerprint of
        /// any length other than 8 yields "". IDs must fit in four alphabet digits, because
        /// LongToString returns "" beyond that.
        /// </summary>
        private static string SetPedidoChaveActivacao(TiposChave TipoChave, long ChaveUtilizacaoID, string ParametroActivacao)
        {
            if (ParametroActivacao.Trim().Length != 8) return "";

            string Chave = crypt.IndexToChar(0x01).ToString();
            Chave += crypt.IndexToChar((int)TipoChave).ToString();
            Chave += crypt.LongToString(ChaveUtilizacaoID, 4);
            Chave += ParametroActivacao;
            Chave += "0000"; // Data Entrada Validade Inicial
            Chave += "0000"; // Data Entrada Validade Actualização
            Chave += "00";   // Tipo Licença

            return Chave;
        }
    }
}
