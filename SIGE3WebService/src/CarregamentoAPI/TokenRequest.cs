/*
 * JSON shapes for the two external calls in MBRentarelAPI. The property names are written exactly
 * as the wire fields, so Newtonsoft.Json needs no attributes to map them. TokenRequest and
 * TokenResponse serve the token call, and TransactionRequester and TransactionResponse serve the
 * transaction call.
 */
using System.Web;

namespace CarregamentoAPI
{
    /// <summary>
    /// Summary description for TokenRequest
    /// </summary>
    public class TokenRequest
    {

        public string grant_type { get; set; }
        public string client_id { get; set; }
        public string client_secret { get; set; }
    }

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
        /// <summary>
        /// The whole number that AskRecharge received, sent without scaling.
        /// </summary>
        public int valor { get; set; }
        public string telemovel { get; set; }
        public string id { get; set; } //ID Processo
    }

    public class TransactionResponse
    {
        public string id { get; set; } //ID Transação
        /// <summary>
        /// "0" is read as success by AskRecharge, and any other numeric value is returned as an
        /// error.
        /// </summary>
        public string statusCode { get; set; } //Códigos de Statuys
    }

}
