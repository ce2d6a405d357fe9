// Signs a text with a private key placed the way a deployment places it (a fresh key here), and verifies it.
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

class Program
{
    static void Main(string[] args)
    {
        var text = args.Length > 0 ? args[0] : "2026-12-14;FT 1/1;10.50";
        var rsa = new RSACryptoServiceProvider(1024);
        typeof(Calsaren.Security).GetField("ChavePrivada", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, rsa.ToXmlString(true));
        var signature = Calsaren.Security.Encript(text, false);
        Console.WriteLine("Signature: " + signature);
        Console.WriteLine("Verified: " + rsa.VerifyData(Encoding.ASCII.GetBytes(text), "SHA1", Convert.FromBase64String(signature)));
    }
}
