/*
 * Integration tests that call the running SIGE3 web app over HTTP while changing its test database
 * directly, so the app and the test must share that database. A private helper posts form data
 * with an optional token header and returns the status code. The single test runs through several
 * stages in order: it checks the update info, checks token checking on two services, then makes a
 * SOAP call and reads its effect back from the database. The configuration rows inserted here are
 * read by the web app when it checks a token.
 */
using System;
using System.Net;
using System.Text;
using Xunit;
using static Backend.Tests.Sige3;

namespace Backend.Tests
{
    /// <summary>The SIGE3 web app started by run-tests.sh (SIGE3_URL) on the test database.</summary>
    public class WebHostTests
    {
        /// <summary>
        /// Falls back to a local port when SIGE3_URL is unset.
        /// </summary>
        private static readonly string Url = Environment.GetEnvironmentVariable("SIGE3_URL") ?? "http://127.0.0.1:8081";

        /// <summary>
        /// The URL is base, service page and method, e.g. Url/SIGE3WebService.asmx/GetAllAno. An
        /// HTTP error status is caught and returned with an empty body, so callers can assert 401
        /// directly. Errors that carry no HTTP response still throw.
        /// </summary>
        private static HttpStatusCode Post(string method, string token, out string body, string service = "SIGE3WebService.asmx", string form = "")
        {
            var req = (HttpWebRequest)WebRequest.Create(Url + "/" + service + "/" + method);
            req.Method = "POST";
            req.ContentType = "application/x-www-form-urlencoded";
            // A null token sends no header at all, which is the missing-token case below.
            if (token != null) req.Headers["token"] = token;
            var data = Encoding.UTF8.GetBytes(form);
            // ContentLength has to be set before the request stream is opened on the next line.
            req.ContentLength = data.Length;
            using (var s = req.GetRequestStream()) s.Write(data, 0, data.Length);
            try
            {
                using (var resp = (HttpWebResponse)req.GetResponse())
                using (var r = new System.IO.StreamReader(resp.GetResponseStream()))
                {
                    body = r.ReadToEnd();
                    return resp.StatusCode;
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                body = "";
                using (var resp = (HttpWebResponse)ex.Response) return resp.StatusCode;
            }
        }

        [Fact]
        public void StartUpdateInfoAndTokenCheck()
        {
            using (var web = new WebClient())
            {
                var info = web.DownloadString(Url + "/updateinfo.asmx/getupdateinfo");
                Assert.StartsWith("{\"ApplicationID\":\"d7a2773c-3a82-4129-83b0-34316aa8d436\",\"ApplicationName\":\"Sige3 WebService\",\"Folder\":\"", info);
                Assert.EndsWith("\"UpdateFolder\":\"SIGE3WebService\",\"Version\":\"1.0.0.0\"}", info);
                Assert.Contains("ArrayOfWSAno", web.DownloadString(Url + "/SIGE3WebService.asmx/GetAllAno"));   // GET needs no token
            }

            var password = Unique("pw");
            // Deleting first leaves a single row for the key across reruns, so the password just
            // generated is the one the service compares against.
            Scalar("DELETE FROM tblConfigParam WHERE Chave = 'Sistema.WebServicePasswordInovar'");
            Insert("tblConfigParam", "Chave, Valor", "Sistema.WebServicePasswordInovar", password);
            string body;
            Assert.Equal(HttpStatusCode.Unauthorized, Post("GetAllAno", null, out body));
            // Both rejected tokens on this and the next line use the right shape, changing only
            // the login name or the password.
            Assert.Equal(HttpStatusCode.Unauthorized, Post("GetAllAno", SIGE3WebService.AuthenticationManager.GenerateToken("inovar", "other", "1"), out body));
            Assert.Equal(HttpStatusCode.Unauthorized, Post("GetAllAno", SIGE3WebService.AuthenticationManager.GenerateToken("codevision", password, "1"), out body));
            // The third argument is the current DateTime tick count, which is what makes this
            // token fresh enough to pass.
            Assert.Equal(HttpStatusCode.OK, Post("GetAllAno", SIGE3WebService.AuthenticationManager.GenerateToken("inovar", password, DateTime.Now.Ticks.ToString()), out body));
            Assert.Contains("ArrayOfWSAno", body);
            // A header value not built by GenerateToken must also give 401 rather than an error
            // page.
            Assert.Equal(HttpStatusCode.Unauthorized, Post("GetAllAno", "bm90IGEgdG9rZW4=", out body));
            Assert.Equal(HttpStatusCode.Unauthorized, Post("GetAllAno", SIGE3WebService.AuthenticationManager.GenerateToken("inovar", password, "638000000000000000"), out body));   // an old token

            // a sale from a vending machine needs the token of the rentarel login
            Scalar("DELETE FROM tblConfigParam WHERE Chave = 'Sistema.WebServicePasswordRentarel'");
            Insert("tblConfigParam", "Chave, Valor", "Sistema.WebServicePasswordRentarel", password);
            // A machine ID of -1 matches no machine, so the authorised call gets past the token
            // check and the service reports the missing machine in a 200 response body.
            var sale = "saleMachineID=-1&userIdentity=1&productCode=X&productDescription=X&amount=1";
            Assert.Equal(HttpStatusCode.Unauthorized, Post("CreateSale", null, out body, "Rentarel.asmx", sale));
            Assert.Equal(HttpStatusCode.OK, Post("CreateSale", SIGE3WebService.AuthenticationManager.GenerateToken("rentarel", password, DateTime.Now.Ticks.ToString()), out body, "Rentarel.asmx", sale));
            Assert.Contains("Posto não existe", body);

            // the ERP confirms the movements it took
            var d = Insert("tblDocumento", "Serie", "X");
            WebSalesTests.Soap(Url + "/SIGEToPrimavera.asmx", "http://tempuri.org/", "ReturnMovements",
                "<userName>primavera</userName><password>&lt;PASSWORD&gt;</password><ListaMovimentos>" + d + "</ListaMovimentos><dataHora></dataHora>");
            // Soap throws on an error status, so reaching this assert means the call succeeded.
            // The check is only that the sent date is no longer null.
            Assert.NotEqual(DBNull.Value, Scalar("SELECT DataEnvioPrimavera FROM tblDocumento WHERE ID = @p0", d));
        }
    }
}
