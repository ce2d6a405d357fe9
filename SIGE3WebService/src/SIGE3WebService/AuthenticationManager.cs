/*
 * Builds and checks HMAC-SHA256 request tokens. A token is the Base64 of "hmac:login:ticks", where
 * the hmac is computed over "login:ticks" with a salted hash of the password as the key. To check
 * a token, the code decodes it, rejects it when the ticks are more than five minutes from now,
 * finds the expected password for the login, builds the token again and compares the two strings
 * in full. AuthenticateRequest applies this to incoming requests and ends refused ones with 401.
 */
using QuabeLor;
using QuabeLor.Business.Documentos;
using QuabeLor.Business.MioApplication.SIGE;
using QuabeLor.Business.Utilizadores;
using NLog;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Sige = QuabeLor.Business.MioApplication.SIGE;

namespace SIGE3WebService
{
    /// <summary>
    /// Summary description for AuthenticationManager
    /// </summary>
    public class AuthenticationManager
    {
        /// <summary>
        /// Algorithm name given to HMAC.Create in both hashing methods.
        /// </summary>
        private const string _alg = "HmacSHA256";
        /// <summary>
        /// Used twice in GetHashedPassword: appended to the hashed text and also as the HMAC key.
        /// </summary>
        private const string _salt = "<salt>";
        // A token carries the ticks (DateTime.Now) it was made at and is refused five minutes away from them.
        private const long TokenLifetime = 5 * TimeSpan.TicksPerMinute;
        private static NLog.Logger Log = LogManager.GetCurrentClassLogger(); 
        /// <summary>
        /// Example: login "u" with ticks "100" gives an HMAC over "u:100". Its Base64 form h then
        /// yields the Base64 of "h:u:100". The ticks string is used exactly as given, so the
        /// checker must pass the same text back.
        /// </summary>
        public static string GenerateToken(string username, string password, string ticks)
        {
            string hash = string.Join(":", new string[] { username, ticks });
            string hashLeft = "";
            string hashRight = "";

            using (HMAC hmac = HMACSHA256.Create(_alg))
            {
                // The key is the UTF-8 bytes of the Base64 password hash, not the raw password.
                hmac.Key = Encoding.UTF8.GetBytes(GetHashedPassword(password));
                hmac.ComputeHash(Encoding.UTF8.GetBytes(hash));

                hashLeft = Convert.ToBase64String(hmac.Hash);
                hashRight = string.Join(":", new string[] { username, ticks });
            }

            return Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Join(":", new string[] { hashLeft, hashRight })));
        }
         
        /// <summary>
        /// Deterministic: the same password always gives the same 44-character Base64 string, since
        /// HMAC-SHA256 output is 32 bytes.
        /// </summary>
        public static string GetHashedPassword(string password)
        {
            string key = string.Join(":", new string[] { password, _salt });

            using (HMAC hmac = HMACSHA256.Create(_alg))
            {
                // Hash the key.
                hmac.Key = Encoding.UTF8.GetBytes(_salt);
                hmac.ComputeHash(Encoding.UTF8.GetBytes(key));
                return Convert.ToBase64String(hmac.Hash);
            }
        }
        /// <summary>
        /// Returns false for any token that fails to parse, such as bad Base64 or non-numeric
        /// ticks; the exception is logged. The Base64 HMAC contains no ':', so a login that
        /// contains ':' produces more than three parts and is refused.
        /// </summary>
        public static bool IsTokenValid(string token, HttpRequest Request)
        {
            bool result = false;
            try
            {
                var hash = Encoding.UTF8.GetString(Convert.FromBase64String(token));
                var hashArr = hash.Split(':');

                if (hashArr.Length == 3)
                {
                    string login = hashArr[1];
                    string ticks = hashArr[2];
                    string storedPassword = "";
                    // Both sides use local DateTime.Now ticks, and the absolute difference also
                    // accepts tokens stamped up to five minutes in the future. Five minutes is
                    // 3,000,000,000 ticks.
                    if (Math.Abs(DateTime.Now.Ticks - long.Parse(ticks)) > TokenLifetime) return false;
                    // Only these four login names are accepted, compared case-insensitively.
                    if(!((login.ToLower() == "codevision") || (login.ToLower() == "inovar") || (login.ToLower() == "webservice") || (login.ToLower() == "edubox"))){return false;}
                    if (login.ToLower() == "codevision") storedPassword = Sige.Sistema.Params.WebServicePasswordCodevision;
                    if (login.ToLower() == "inovar") storedPassword = Sige.Sistema.Params.WebServicePasswordInovar;
                    if (login.ToLower() == "edubox") storedPassword = Sige.Sistema.Params.WebServicePasswordEdubox;
                    // This login gets a password only when the last URL segment is exactly
                    // "SIGEAcessos.asmx", compared case-sensitively. On any other endpoint the
                    // password stays empty and the check below refuses the token.
                    if ((login.ToLower() == "webservice") && (Request.Url.Segments[Request.Url.Segments.Length - 1]== "SIGEAcessos.asmx")) storedPassword = "<webservice-password>";

                    // A login whose configured password is empty can never authenticate.
                    if (string.IsNullOrEmpty(storedPassword) || string.IsNullOrEmpty(login)) return false;
                    var generatedToken = AuthenticationManager.GenerateToken(login, storedPassword, ticks);

                    // The decoded login is used to rebuild the token, so a match also proves the
                    // login and ticks were not altered.
                    result = token == generatedToken;
                    Log.Debug("result:" + result);
                    
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "IsTokenValid");
            }

            return result;
        }

        /// <summary>
        /// The caller supplies the expected password directly. The accepted logins differ from the
        /// other overload, and any exception, including a null token, quietly gives false.
        /// </summary>
        public static bool IsTokenValid(string token, string pass)
        {
            bool result = false;
            try
            {
                var hash = Encoding.UTF8.GetString(Convert.FromBase64String(token));
                var hashArr = hash.Split(':');

                if (hashArr.Length == 3)
                {
                    string login = hashArr[1];
                    string ticks = hashArr[2];
                    string storedPassword = pass;
                    if (Math.Abs(DateTime.Now.Ticks - long.Parse(ticks)) > TokenLifetime) return false;
                    if (!((login.ToLower() == "codevision") || (login.ToLower() == "inovar") || (login.ToLower() == "rentarel"))) { return false; }
                    Log.Debug("login:" + login);

                    if (string.IsNullOrEmpty(storedPassword) || string.IsNullOrEmpty(login)) return false;
                    var generatedToken = AuthenticationManager.GenerateToken(login, storedPassword, ticks);

                    result = token == generatedToken;
                    Log.Debug("result:" + result);

                }
            }
            catch
            { }

            return result;
        }

        /// <summary>
        /// GET requests and the two named POST operations pass without a token. Every other request
        /// needs a valid "token" header, and nothing is done when the token is valid.
        /// </summary>
        public static void AuthenticateRequest(HttpRequest Request, HttpResponse Response)
        {
            Log.Debug("AuthenticateRequest");

            if (Request.HttpMethod == "GET" || (
                (Request.HttpMethod == "POST" && (Request.PathInfo.EndsWith("GetAllDocumentosNotExported") || Request.PathInfo.EndsWith("MarkDocumentosAsExported")))))
            {
                Log.Debug("PathInfo=" + Request.PathInfo + ";HttpMethod=" + Request.HttpMethod );
            }
            else
            {
                string token = Request.Headers["token"];

                if (token == null)
                {
                    Log.Debug("toke=null");
                    Response.StatusDescription = "Unauthorized";
                    Response.StatusCode = 401;

                    Response.Flush();
                    // CompleteRequest skips the rest of the pipeline, so the web method is never
                    // run for a refused request.
                    HttpContext.Current.ApplicationInstance.CompleteRequest();
                }
                else if (!AuthenticationManager.IsTokenValid(token, Request))
                {
                    Response.StatusDescription = "Unauthorized";
                    Response.StatusCode = 401;

                    Response.Flush();
                    HttpContext.Current.ApplicationInstance.CompleteRequest();
                }
            }
        }
    }
}
