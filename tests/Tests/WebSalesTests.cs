/*
 * Integration tests for sale and recharge services on two running web apps, each with its own
 * database. One helper wraps a method body in a SOAP envelope and returns the raw response XML,
 * and another posts URL-encoded form fields. Both helpers throw on an HTTP error status. One test
 * charges an account over SOAP and checks the stored balance. The other test points each app at
 * the other's recharge endpoint, then polls the receiving database until a forwarded plan entry
 * appears under the same ID.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using QuabeLor.Data.Sige3;
using Xunit;
using static Backend.Tests.Sige3;

namespace Backend.Tests
{
    /// <summary>The sale services on the running web apps: 007 on SIGE3_URL and 005 on CARREGAMENTO_URL.</summary>
    public class WebSalesTests
    {
        private static readonly string Sige3Url = Environment.GetEnvironmentVariable("SIGE3_URL") ?? "http://127.0.0.1:8081";
        private static readonly string CarregamentoUrl = Environment.GetEnvironmentVariable("CARREGAMENTO_URL") ?? "http://127.0.0.1:8083";

        internal static string Soap(string url, string ns, string method, string body)
        {
            var req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "POST";
            req.ContentType = "text/xml; charset=utf-8";
            req.Headers["SOAPAction"] = "\"" + ns + method + "\"";
            var env = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><"
                + method + " xmlns=\"" + ns + "\">" + body + "</" + method + "></soap:Body></soap:Envelope>");
            using (var s = req.GetRequestStream()) s.Write(env, 0, env.Length);
            using (var resp = req.GetResponse())
            using (var r = new StreamReader(resp.GetResponseStream())) return r.ReadToEnd();
        }

        /// <summary>
        /// UploadString returns the response body and throws a WebException on an error status.
        /// </summary>
        private static string Post(string url, string form)
        {
            using (var web = new WebClient())
            {
                web.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                return web.UploadString(url, form);
            }
        }

        [Fact]
        public void SelsaBexChargeOverSoap()
        {
            var ws = Service;
            // A random number between 3,000,000 and 3,999,999 makes it unlikely that a rerun meets
            // a user left by an earlier run.
            var processo = (long)new Random().Next(3000000, 4000000);
            var u = Insert("tblUtilizador", "Nome, Processo, Tipo", "Rita", processo, 0);
            var conta = Insert("tblConta", "refUtilizador, Tipo, Saldo", u, 0, -3m);
            var codigo = Unique("IMPC");
            Insert("tblProduto", "Codigo, Descricao", codigo, "Impressão Canon");
            // Clearing every Integracoes.* key leaves the product code below as the only
            // integration setting.
            Scalar("DELETE FROM tblConfigParam WHERE Chave LIKE 'Integracoes.%'");
            Insert("tblConfigParam", "Chave, Valor", "Integracoes.ProdutoCarregamentoCannon", codigo);

            // Amount 25 with 2 decimals is 0.25. The account goes from -3.00 to -2.75, and Budget
            // 275 is 2.75 expressed in hundredths.
            var resp = Soap(Sige3Url + "/Service1.asmx", "http://MomBudgetService.org/", "SetTransaction",
                "<BcVersion>1</BcVersion><CustomerCode>C</CustomerCode><Decimals>2</Decimals><UserIdentity>" + processo + "</UserIdentity><Amount>25</Amount>");
            Assert.Contains("<Budget>275</Budget>", resp);
            Assert.Contains("<Status>0</Status>", resp);
            Assert.Equal(-2.75m, Convert.ToDecimal(Scalar("SELECT Saldo FROM tblConta WHERE ID = @p0", conta)));
        }

        [Fact]
        public void RechargePlanEntriesAreForwardedBetweenTheApps()
        {
            var ws = Service;
            var outra = new Sige3Database(Environment.GetEnvironmentVariable("CARREGAMENTO_TEST_DB"));
            // Forwarded entries are looked up by the same ID on the receiving side. Moving this
            // sequence to 9,000,000 keeps IDs created in the second database apart from those in
            // the SIGE3 database.
            outra.ExecuteScalar("SELECT setval('tblplano_id_seq', 9000000)");
            foreach (var db in new[] { QuabeLor.Sige3.Business.Sige3AppBase.Database, outra })
                db.ExecuteNonQuery("DELETE FROM tblConfigParam WHERE Chave = 'UrlRedirectAPI'");
            // The two apps are cross-wired: SIGE3 redirects to the second app's Service1.asmx, and
            // the second app redirects back to SIGE3's CarregamentoAPI.asmx.
            QuabeLor.Sige3.Business.Sige3AppBase.Database.ExecuteNonQuery("INSERT INTO tblConfigParam (Chave, Valor) VALUES ('UrlRedirectAPI', @p0)", CarregamentoUrl + "/Service1.asmx");
            outra.ExecuteNonQuery("INSERT INTO tblConfigParam (Chave, Valor) VALUES ('UrlRedirectAPI', @p0)", Sige3Url + "/CarregamentoAPI.asmx");
            var processo = new Random().Next(4000000, 5000000);
            var u = Insert("tblUtilizador", "Nome, Processo, Tipo", "Rita", (long)processo, 0);
            Insert("tblConta", "refUtilizador, Tipo", u, 0);
            // The same user and account are created in the second database so that an entry
            // forwarded there has an account to belong to.
            var u2 = Convert.ToInt64(outra.ExecuteScalar("INSERT INTO tblUtilizador (Nome, Processo, Tipo) VALUES ('Rita', @p0, 0) RETURNING ID", (long)processo));
            outra.ExecuteNonQuery("INSERT INTO tblConta (refUtilizador, Tipo) VALUES (@p0, 0)", u2);

            // ">0<" expects a response element whose value is 0.
            Assert.Contains(">0<", Post(Sige3Url + "/CarregamentoAPI.asmx/setRecharge", "valor=1250&processo=" + processo + "&tipoutilizador=0&transactionid=" + Unique("TX") + "&modocarregamento=MBWAY"));
            var enviado = Convert.ToInt64(Scalar("SELECT p.ID FROM tblPlano p JOIN tblConta c ON c.ID = p.refPlano WHERE c.refUtilizador = @p0", u));
            Assert.True(Arrives(outra, enviado), "the entry did not arrive at 005");

            Assert.Contains(">0<", Post(CarregamentoUrl + "/Service1.asmx/setRecharge", "valor=300&processo=" + processo + "&tipoutilizador=0&transactionid=" + Unique("TY") + "&modocarregamento=MBWAY"));
            // The highest ID is taken as the entry just created by the 300 recharge.
            var devolvido = Convert.ToInt64(outra.ExecuteScalar("SELECT MAX(ID) FROM tblPlano"));
            Assert.True(Arrives(QuabeLor.Sige3.Business.Sige3AppBase.Database, devolvido), "the entry did not arrive at the SIGE3 app");
        }

        /// <summary>
        /// Checks up to 50 times with 200 ms pauses, about 10 seconds in all, because the forwarded
        /// row may land after the HTTP reply. Returns true as soon as exactly one row has the ID.
        /// </summary>
        private static bool Arrives(Sige3Database db, long id)
        {
            for (int i = 0; i < 50; i++)
            {
                if (Convert.ToInt64(db.ExecuteScalar("SELECT COUNT(*) FROM tblPlano WHERE ID = @p0", id)) == 1) return true;
                System.Threading.Thread.Sleep(200);
            }
            return false;
        }
    }
}
