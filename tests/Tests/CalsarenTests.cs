/*
 * Installs a fresh 1024-bit RSA key into Calsaren.Security's private ChavePrivada field by
 * reflection. It then checks that Encript and Encriptold return base64 signatures of the ASCII
 * text that verify under SHA1 with the public half alone. A one-character change in the text must
 * fail to verify.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace Backend.Tests
{
    public class CalsarenTests
    {
        // The deployment places its private key in ChavePrivada; the test does the same with a key of its own.
        internal static RSACryptoServiceProvider InstallKey()
        {
            var rsa = new RSACryptoServiceProvider(1024);
            // The field is non-public and static, so the key is set for the whole process, not
            // only for this test.
            typeof(Calsaren.Security).GetField("ChavePrivada", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, rsa.ToXmlString(true));
            return rsa;
        }

        [Fact]
        public void SignaturesOfTheTextsHashVerifyWithThePublicHalf()
        {
            var rsa = InstallKey();
            var pub = new RSACryptoServiceProvider();
            // Only the public half (ToXmlString(false)) is loaded, so verifying needs no private
            // key.
            pub.FromXmlString(rsa.ToXmlString(false));
            var data = Encoding.ASCII.GetBytes("NIF 123456789;2026-12-14;10.50");

            var sig = Convert.FromBase64String(Calsaren.Security.Encript("NIF 123456789;2026-12-14;10.50", false));
            Assert.False(Calsaren.Security.IsNew());
            Assert.True(pub.VerifyData(data, "SHA1", sig));
            Assert.False(pub.VerifyData(Encoding.ASCII.GetBytes("NIF 123456789;2026-12-14;10.51"), "SHA1", sig));

            var old = Convert.FromBase64String(Calsaren.Security.Encriptold("outro texto"));
            Assert.True(pub.VerifyData(Encoding.ASCII.GetBytes("outro texto"), "SHA1", old));
        }
    }
}
