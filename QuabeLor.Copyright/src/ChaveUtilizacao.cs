/*
 * Parses a 30-character usage key. The constructor decrypts it through crypt.Decrypt, and
 * GetChaveUtilizacao slices the 26-character plain text into system ID, system and application
 * types, licence count and type, activation type and expiry. Check matches the key against the
 * running system, while EstaValida tests the expiry separately. ChaveActivacao reads
 * ChaveUtilizacaoID from this class when building activation requests.
 */
using System;

namespace QuabeLor.Copyright
{
    public enum TiposActivacao
    {
        Imediata = 0,
        Trinta_Dias = 1
    }

    public class ChaveUtilizacao
    {
        /// <summary>
        /// 26 plain characters plus the four that crypt.Encrypt adds.
        /// </summary>
        private const int LENCHAVEUTILIZACAO = 30;

        private byte _versao;
        private long _chaveUtilizacaoID;
        private string _sysID;
        private byte _tipoSistema;
        private byte _tipoAplicacao;
        private string _tipoLicenca;
        private int _numeroLicencas;
        private int _tipoActivacao;
        /// <summary>
        /// Keeps the construction time when the length or decryption check fails, because those
        /// paths never call GetChaveUtilizacao.
        /// </summary>
        private DateTime _dataValidade = DateTime.Now;
        private bool _erro;

        public ChaveUtilizacao(string strChave)
        {
            if (strChave.Length == LENCHAVEUTILIZACAO)
            {
                string ChaveUtilizacaoString = crypt.Decrypt(strChave);
                if (ChaveUtilizacaoString.Length > 0) GetChaveUtilizacao(ChaveUtilizacaoString);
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

        public long ChaveUtilizacaoID
        {
            get
            {
                return _chaveUtilizacaoID;
            }
        }

        /// <summary>
        /// Spaces are stored as '0', and every '0' is shown as a space here, so a real '0' in the
        /// ID also appears as a space.
        /// </summary>
        public string SysID
        {
            get
            {
                if (string.IsNullOrEmpty(_sysID)) return "";
                else return _sysID.Replace('0', ' ');
            }
        }

        public byte TipoSistema
        {
            get
            {
                return _tipoSistema;
            }
        }

        public byte TipoAplicacao
        {
            get
            {
                return _tipoAplicacao;
            }
        }
        /// <summary>
        /// Application type 0 marks a key that is valid for any application, and Check skips the
        /// application comparison for it.
        /// </summary>
        public bool IsLicencaGlobal
        {
            get
            {
                return _tipoAplicacao == 0;
            }
        }

        public string TipoLicenca
        {
            get
            {
                return _tipoLicenca;
            }
        }

        public int NumeroLicencas
        {
            get
            {
                return _numeroLicencas;
            }
        }

        public TiposActivacao TipoActivacao
        {
            get
            {
                return (TiposActivacao)_tipoActivacao;
            }
        }

        public DateTime DataValidade
        {
            get
            {
                return _dataValidade;
            }
        }

        public bool Erro
        {
            get
            {
                return _erro;
            }
        }

        public bool IsValid()
        {
            return !_erro;
        }

        public bool InEvolution()
        {
            return false;
        }

        /// <summary>
        /// SysID must not be null. Spaces become '0' and the result is upper-cased to match the
        /// stored form. Expiry is not tested here; EstaValida does that.
        /// </summary>
        public bool Check(string SysID, int TipoSistema, int TipoAplicacao)
        {
            if (_erro) return false;
            SysID = SysID.Replace(' ', '0');
            if (_sysID != SysID.ToUpper()) return false;
            if (_tipoSistema != TipoSistema) return false;
            if (_tipoAplicacao != 0)
            {
                if (_tipoAplicacao != TipoAplicacao) return false;
            }

            return true;
        }

        public bool EstaValida()
        {
            // Compares against the full current time. Parsed dates are at midnight, so the key
            // fails from the start of its expiry day.
            if (_dataValidade < DateTime.Now) return false;
            else return true;
        }
                        
        /// <summary>
        /// Positions: 0 version, 1–4 ID, 5–12 system ID, 13 system type, 14 application type, 15–16
        /// licence count in hex (0–255), 17–20 licence type, 21 activation type, 22–25 expiry as
        /// hex days from 2000-01-01.
        /// </summary>
        private void GetChaveUtilizacao(string Chave)
        {
            _versao = (byte)crypt.CharToIndex(Chave.ToCharArray(0, 1)[0]);
            if (_versao == 0x01)
            {
                _chaveUtilizacaoID = crypt.StringToLong(Chave.Substring(1, 4));
                _sysID = Chave.Substring(5, 8);
                _tipoSistema = (byte)crypt.CharToIndex(Chave.ToCharArray(13, 1)[0]);
                _tipoAplicacao = (byte)crypt.CharToIndex(Chave.ToCharArray(14, 1)[0]);
                // Alphabet letters beyond F make Int32.Parse throw FormatException, which
                // propagates out of the constructor.
                _numeroLicencas = Int32.Parse(Chave.Substring(15, 2), System.Globalization.NumberStyles.HexNumber);
                _tipoLicenca = Chave.Substring(17, 4);
                _tipoActivacao = crypt.CharToIndex(Chave.ToCharArray(21, 1)[0]);
                _dataValidade = crypt.ConverteData(Chave.Substring(22, 4));
                _erro = false;
            }
            else
            {
                // _versao keeps the unrecognised value while the other fields are reset.
                _chaveUtilizacaoID = 0;
                _sysID = "";
                _tipoSistema = 0;
                _tipoAplicacao = 0;
                _tipoLicenca = "";
                _tipoActivacao = 0;
                _dataValidade = new DateTime(2000, 1, 1);
                _erro = true;
            }
        }


    }
}
