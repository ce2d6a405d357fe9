/*
 * HTTP client for the external payment API. Both methods POST a UTF-8 JSON body to a path under
 * Params.Integracoes.RENTAREL_APIUrl. getTokenToTransaction sends the client credentials and
 * returns a ready Authorization header value. askTransaction sends that header with the amount,
 * phone and process number. Neither method throws: on any failure it logs and returns an empty
 * string or null, which AskRecharge must check.
 */
using QuabeLor.Applications;
using QuabeLor.Business.MioApplication.SIGE;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace CarregamentoAPI
{

    public class MBRentarelAPI
    {
        public static string getTokenToTransaction()
        {
            try
            {
                MioApplicationBase.Log(Params.Integracoes.RENTAREL_APIUrl + "/getToken|" + Params.Integracoes.RENTAREL_APICliente + "|" + Params.Integracoes.RENTAREL_APITipo);

                // 15 s timeout; the same value is used for the transaction call.
                HttpWebRequest request = (HttpWebRequest)WebRequest.CreateDefault(new Uri(Params.Integracoes.RENTAREL_APIUrl + "/getToken"));

                request.Timeout = 15000;
                request.Method = "POST";
                request.ContentType = "application/json; charset=UTF-8";

                // The request stream is opened first. Writing and closing it sends the body, and
                // only then is GetResponse called.
                var postData = request.GetRequestStream();

                TokenRequest tokenRequest = new TokenRequest();

                tokenRequest.client_id = Params.Integracoes.RENTAREL_APICliente;
                tokenRequest.client_secret = Params.Integracoes.RENTAREL_APIPass;
                tokenRequest.grant_type = Params.Integracoes.RENTAREL_APITipo;

                string json = JsonConvert.SerializeObject(tokenRequest);

                var encoding = new UTF8Encoding();
                var normBytes = encoding.GetBytes(json);

                postData.Write(normBytes, 0, normBytes.Length);
                postData.Flush();
                postData.Close();

                TokenResponse responseTk = null;

                // GetResponse throws a WebException for error statuses, which ends in the catch.
                // The check below also turns any other non-200 reply into an empty string.
                using var httpResponse = request.GetResponse();

                if (httpResponse == null)
                    return "";

                HttpWebResponse response = httpResponse as HttpWebResponse;

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return "";
                }

                using (TextReader reader = new StreamReader(response.GetResponseStream(), true))
                {
                    responseTk = JsonConvert.DeserializeObject<TokenResponse>(reader.ReadToEnd());
                }

                if (responseTk == null)
                    return "";

                // Joins the two fields with a space: token_type "Bearer" and access_token "abc"
                // give "Bearer abc". askTransaction passes this unchanged as the Authorization
                // header.
                return responseTk.token_type + " " + responseTk.access_token;
            }
            catch (Exception ex)
            {
                MioApplicationBase.Log("getTokenToTransaction|" + ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
                return "";
            }

        }
        /// <summary>
        /// Returns the parsed reply, or null for a failed call, a non-200 status or an exception.
        /// </summary>
        public static TransactionResponse askTransaction(string token, Int32 valor, String telemovel, String processo)
        {
            MioApplicationBase.Log("askTransaction | " + valor.ToString() + " | " + telemovel + " | " + processo);

            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.CreateDefault(new Uri(Params.Integracoes.RENTAREL_APIUrl + "/getUserData/setTransaction"));

                request.Timeout = 15000;
                request.Method = "POST";
                request.ContentType = "application/json; charset=UTF-8";
                request.Headers.Add("Authorization", token);

                var postData = request.GetRequestStream();

                TransactionRequester transactionRequest = new TransactionRequester();

                transactionRequest.valor = valor;
                transactionRequest.telemovel = telemovel;
                // requester is always the fixed value "Q". id carries the process number as text.
                transactionRequest.requester = "Q";
                transactionRequest.id = processo;

                string json = JsonConvert.SerializeObject(transactionRequest);

                // Both the request JSON and the raw reply are written to the log.
                MioApplicationBase.Log(json);

                var encoding = new UTF8Encoding();
                var normBytes = encoding.GetBytes(json);

                postData.Write(normBytes, 0, normBytes.Length);
                postData.Flush();
                postData.Close();

                TransactionResponse response = null;

                using var httpResponse = request.GetResponse();

                if (httpResponse == null)
                    return null;

                HttpWebResponse result = httpResponse as HttpWebResponse;

                if (result.StatusCode != HttpStatusCode.OK)
                {
                    return null;
                }

                using (TextReader reader = new StreamReader(result.GetResponseStream(), true))
                {
                    string resp = reader.ReadToEnd();

                    MioApplicationBase.Log(resp);

                    // statusCode stays a string here; AskRecharge parses it as an integer.
                    response = JsonConvert.DeserializeObject<TransactionResponse>(resp);
                }

                return response;
            }
            catch (Exception ex)
            {
                MioApplicationBase.Log("askTransaction|" + ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
                return null;
            }
        }
    }
}
