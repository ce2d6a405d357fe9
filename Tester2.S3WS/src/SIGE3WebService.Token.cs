namespace Tester2.S3WS {
    
    /// <summary>
    /// The service answers a POST only with the header "token" that AuthenticationManager checks:
    /// the client sends Token with every request.
    /// </summary>
    public partial class SIGE3WebService {
        
        public string Token { get; set; }
        
        protected override System.Net.WebRequest GetWebRequest(System.Uri uri) {
            System.Net.WebRequest request = base.GetWebRequest(uri);
            if (!string.IsNullOrEmpty(this.Token)) {
                request.Headers["token"] = this.Token;
            }
            return request;
        }
    }
}
