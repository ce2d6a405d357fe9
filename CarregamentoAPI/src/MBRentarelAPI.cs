/*
 * Calls an external HTTP JSON API in two steps. getTokenToTransaction posts client credentials
 * from the integration settings to /getToken and builds an Authorization header value from the
 * reply. askTransaction then posts the amount, phone number and process id to
 * /getUserData/setTransaction with that header. Both methods log failures and return an empty
 * string or null instead of throwing. The small classes at the end are the JSON shapes, and their
 * property names become the field names on the wire.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace CarregamentoAPI
{
    public class MBRentarelAPI

    {

        /// <summary>
        /// Returns an empty string on a missing response, a non-200 status, an unparsable body or
        /// any exception, so callers cannot tell these cases apart.
        /// </summary>
        public static string getTokenToTransaction()
        {
            try
            {
                // Logs the endpoint, client id and grant type; the client secret is left out of
                // this line.
                QuabeLor.Applications.MioApplicationBase.Log(QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.RENTAREL_APIUrl + "/getToken|" + QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.RENTAREL_APICliente + "|" + QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.RENTAREL_APITipo);

                WebRequest req = WebRequest.CreateDefault(new Uri(QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.RENTAREL_APIUrl + "/getToken"));
                // The timeout is in milliseconds, so 15000 allows 15 seconds for obtaining the
                // request stream and for the response.
                req.Timeout = 15000;
                req.Method = "POST";
                req.ContentType = "application/json; charset=UTF-8";
                Stream stream = req.GetRequestStream();

                TokenRequest tokenrequest = new TokenRequest();

                tokenrequest.client_id = QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.RENTAREL_APICliente;
                tokenrequest.client_secret = QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.RENTAREL_APIPass;
                tokenrequest.grant_type = QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.RENTAREL_APITipo;

                string json = JsonConvert.SerializeObject(tokenrequest);

                // Convert JSON string to a byte array 
                UTF8Encoding encoding = new UTF8Encoding();
                byte[] byteArray = encoding.GetBytes(json);

                // Write encoded JSON data to the stream.
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Flush();
                // The body must be written and the stream closed before GetResponse, which sends
                // the request and waits for the reply.
                stream.Close();

                TokenResponse Response = null;

                using WebResponse webres = req.GetResponse();
                //Now we ask if the response was OK
                if (webres == null)
                    return string.Empty;

                // HttpWebRequest throws WebException for error statuses, and that lands in the
                // catch below; this check also rejects success codes other than 200.
                HttpWebResponse res = webres as HttpWebResponse;

                //And if the response status code was OK
                if (res.StatusCode != HttpStatusCode.OK)
                    return string.Empty;


                //Then we read the content of the response
                using (TextReader reader = new StreamReader(res.GetResponseStream(), true))
                {
                    Response = JsonConvert.DeserializeObject<TokenResponse>(reader.ReadToEnd());
                }

                if (Response == null)
                    return string.Empty;

                // A reply with token_type "Bearer" and access_token "abc" yields "Bearer abc",
                // which AskRecharge passes straight to askTransaction as the header value.
                return Response.token_type + " " + Response.access_token;

            }
            catch (Exception ex)
            {
                QuabeLor.Applications.MioApplicationBase.Log("getTokenToTransaction|" + ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the deserialized reply, or null on a missing response, a non-200 status or any
        /// exception; the caller interprets statusCode itself.
        /// </summary>
        public static TransactionResponse askTransaction(string token, int valor, string telemovel, string processo)
        {
            QuabeLor.Applications.MioApplicationBase.Log("askTransaction | " + valor + " | " + telemovel + " | " + processo);
            try
            {
                string urlpedidotransaccao = QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.RENTAREL_APIUrl + "/getUserData/setTransaction";

                WebRequest req = WebRequest.CreateDefault(new Uri(urlpedidotransaccao));
                req.Timeout = 15000;
                req.Method = "POST";
                req.ContentType = "application/json; charset=UTF-8";
                // The token string is sent as given, including when it is empty.
                req.Headers.Add("Authorization", token);
                Stream stream = req.GetRequestStream();

                TransactionRequester transactionrequest = new TransactionRequester();

                transactionrequest.valor = valor;
                transactionrequest.telemovel = telemovel;
                // The requester field has the same fixed value for every transaction this service
                // sends.
                transactionrequest.requester = "Q";
                transactionrequest.id = processo;
                

                string json = JsonConvert.SerializeObject(transactionrequest);

                // Logs the full request body, including the phone number.
                QuabeLor.Applications.MioApplicationBase.Log(json);
                // Convert JSON string to a byte array 
                UTF8Encoding encoding = new UTF8Encoding();
                byte[] byteArray = encoding.GetBytes(json);

                // Write encoded JSON data to the stream.
                stream.Write(byteArray, 0, byteArray.Length);
                stream.Flush();
                stream.Close();

                TransactionResponse Response = null;

                using WebResponse webres = req.GetResponse();
                //Now we ask if the response was OK
                if (webres == null)
                    return null;

                HttpWebResponse res = webres as HttpWebResponse;

                //And if the response status code was OK
                if (res.StatusCode != HttpStatusCode.OK)
                    return null;

                //Then we read the content of the response
                using (TextReader reader = new StreamReader(res.GetResponseStream(), true))
                {
                    string jsonresposta = reader.ReadToEnd();
                    QuabeLor.Applications.MioApplicationBase.Log(jsonresposta);
                    // The raw reply is logged before deserialization, so an unexpected shape can
                    // still be inspected.
                    Response = JsonConvert.DeserializeObject<TransactionResponse>(jsonresposta);
                }
                return Response;
            }
            catch (Exception ex)
            {
                QuabeLor.Applications.MioApplicationBase.Log("askTransaction|" + ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
                return null;
            }

        }

    }

    /// <summary>
    /// Credentials body for /getToken; all three fields are filled from the integration settings.
    /// </summary>
    public class TokenRequest
    {
        public string grant_type { get; set; }
        public string client_id { get; set; }
        public string client_secret { get; set; }
    }

    /// <summary>
    /// Token reply; only token_type and access_token are read here.
    /// </summary>
    public class TokenResponse
    {
        public string access_token { get; set; }
        public string expires_in { get; set; }
        public string token_type { get; set; }
        public string scope { get; set; }
    }

    public class TransactionRequester
    {
        public string requester { get; set; }
        public int valor { get; set; }
        public string telemovel { get; set; }
        public string id { get; set; }
    }

    /// <summary>
    /// AskRecharge parses statusCode as an integer, where 0 means the transaction was accepted, and
    /// stores id as the movement's transaction id.
    /// </summary>
    public class TransactionResponse
    {
        public string id { get; set; }
        public string statusCode { get; set; }

    }

}
