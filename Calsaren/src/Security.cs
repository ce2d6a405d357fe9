using System;
using System.Text;
using System.Security.Cryptography;
using System.Security.Permissions;
using Microsoft.Win32;

namespace Calsaren
{
    public static class Security
    {
        public const string KeyVersion = "1";

        private const string ChavePublica = @"
        <RSAKeyValue>
            <Modulus>5o5sjBq5r9RsVVfDiOqyTpmTMpy/AY3bg/ISKgyoMLEVmO/b/VPWkZzrfyCjSdGDG1Cr2bU2V2SYzHEkmDYTHG17lBVIhbMnD1idGVSEsLWexNDBjS+WBWuM9INy/CHkqVjTwIO4BIMZYpJf6eDOWt/ZBOYom9+CLdULnRBkkA0=</Modulus>
            <Exponent>AQAB</Exponent>
        </RSAKeyValue>";
        /// <summary>
        /// Created lazily by the CryptoProvider getter and then kept for the process; while it is
        /// null, IsNew reports true and Encript may still change which key gets loaded.
        /// </summary>
        private static System.Security.Cryptography.RSACryptoServiceProvider _CryptoProvider;
        private static System.Security.Cryptography.SHA1 _Sha1;


        public static void InitUnicard()
        {
        }


        public static bool IsNew()
        {
            if (_CryptoProvider == null)
            {
                return true;
            }
            return false;
        }

        private static RSACryptoServiceProvider CryptoProvider
        {
            get
            {
                // Built only on the first read; every later read returns this instance with the
                // key loaded at that moment.
                if (_CryptoProvider == null)
                {
                    try
                    {
                        System.Security.Cryptography.CspParameters csp = new System.Security.Cryptography.CspParameters();
                        // A new GUID names the key container on each build.
                        csp.KeyContainerName = Guid.NewGuid().ToString().ToUpperInvariant();
                        // Keeps the container in the machine key store instead of the user profile
                        // store.
                        csp.Flags = System.Security.Cryptography.CspProviderFlags.UseMachineKeyStore;
                        _CryptoProvider = new System.Security.Cryptography.RSACryptoServiceProvider(csp);
                        // Replaces the generated key with the XML pair in ChavePrivada, which must
                        // hold the private parameters for signing to work.
                        _CryptoProvider.FromXmlString(Security.ChavePrivada);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
                return _CryptoProvider;
            }
        }

        /// <summary>
        /// Returns a Base64 RSA PKCS#1 v1.5 signature over the SHA-1 digest of value's ASCII bytes;
        /// non-ASCII characters become '?', so "é" and "?" give the same output.
        /// </summary>
        public static string Encriptold(string value)
        {
            //E alocação da alocação do provedor criptográfico utilizado para a encriptação da string
            if (_Sha1 == null)
                _Sha1 = System.Security.Cryptography.SHA1.Create();

            //Transforma as senha em bytes
            byte[] bytes = (new System.Text.ASCIIEncoding()).GetBytes(value);
            //Realiza a encriptação usando o SHA1
            byte[] signature = CryptoProvider.SignData(bytes, "SHA1");
            //Realiza a devolve da Encriptação
            return Convert.ToBase64String(signature);
        }
        /// <summary>
        /// Gives the same kind of signature as Encriptold by hashing first and then signing the
        /// hash.
        /// </summary>
        public static string Encript(string value, bool angola)
        {
            //E alocação da alocação do provedor criptográfico utilizado para a encriptação da string
            if (_Sha1 == null)
                _Sha1 = System.Security.Cryptography.SHA1.Create();

            //Transforma as senha em bytes
            byte[] bytes = (new System.Text.ASCIIEncoding()).GetBytes(value);
            System.Security.Cryptography.SHA1Managed sha1 = new SHA1Managed();
            byte[] hash = sha1.ComputeHash(bytes); 
            // The alternate key applies only before the provider exists; after the first signing,
            // angola changes nothing.
            if (IsNew() & angola)
            {
                ChavePrivada = @"<RSAKeyValue><!-- YOUR_ALTERNATE_RSA_PRIVATE_KEY --></RSAKeyValue>";
            }

            //Realiza a encriptação usando o SHA1
            byte[] signature = CryptoProvider.SignHash(hash, null);
            //Realiza a devolve da Encriptação
            return Convert.ToBase64String(signature);
        }

        /// <summary>
        /// Read once by CryptoProvider; Encript may overwrite it before that read.
        /// </summary>
        private static string ChavePrivada = @"
        <RSAKeyValue>
            <!-- YOUR_RSA_PRIVATE_KEY -->
        </RSAKeyValue>";
    }
}
