/*
 * ASP.NET application class for the web service. At start it attaches the WSUtilizador
 * configuration loader and starts the application object once per process. On each request it sets
 * the loader again and answers the update-info GET by itself. At the authentication stage it sends
 * the two protected service paths through the token checks in AuthenticationManager.
 */
using BusinessLayer.Applications;
using CarregamentoAPI;
using QuabeLor;
using QuabeLor.Applications;
using QuabeLor.Applications.SIGE3;
using SIGEWebService.DataClasses;
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;


namespace SIGE3WebService
{
    public class Global : System.Web.HttpApplication
    {
        public SIGE3WebServiceApp App;

        protected void Application_Start(object sender, EventArgs e)
        {
            // Removing before adding keeps a single subscription on this event even if
            // Application_Start runs again in the same process.
            WSUtilizador.LoadConfig = new Sub<WSUtilizador>(SIGE3WebService.LoadConfig);
            WSUtilizador.OnRequestLoadConfig -= new Sub<WSUtilizador>(SIGE3WebService.LoadConfig);
            WSUtilizador.OnRequestLoadConfig += new Sub<WSUtilizador>(SIGE3WebService.LoadConfig);

            // A static flag, so the connection and application object are set up only once even
            // when ASP.NET creates several Global instances.
            if (!SIGE3WebServiceApp.Started)
            {
                SIGE3WebServiceApp.Started = true;
                SIGE3WebServiceApp.SetConnection();
                App = new SIGE3WebServiceApp();
                MioApplicationBase.Run(App);
            }
        }

        protected void Session_Start(object sender, EventArgs e)
        {

        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            // Set again on every request, so the loader is in place even for instances that never
            // ran Application_Start.
            WSUtilizador.LoadConfig = new Sub<WSUtilizador>(SIGE3WebService.LoadConfig);

            // Exact match on the lower-cased raw URL: a query string or any other path skips this
            // branch.
            if (Request.HttpMethod == "GET" && Request.RawUrl.ToLower() == "/updateinfo.asmx/getupdateinfo")
            {
                // Version has four parts and is taken from the assembly that contains
                // SigeTokenGenerator. Folder is the physical site root.
                UpdateInfo appInfo = new UpdateInfo()
                {
                    ApplicationID = "d7a2773c-3a82-4129-83b0-34316aa8d436",
                    ApplicationName = "Sige3 WebService",
                    Folder = Server.MapPath("~").Replace("\\", "\\"),
                    UpdateFolder = "SIGE3WebService",
                    Version = typeof(SigeTokenGenerator).Assembly.GetName().Version.ToString(4),
                };

                // Folder always ends with a backslash.
                if (!appInfo.Folder.EndsWith("\\"))
                    appInfo.Folder += "\\";

                var json = Newtonsoft.Json.JsonConvert.SerializeObject(appInfo);

                Response.Write(json);
                Response.ContentType = "application/json";
                // Response.End stops the request right after the JSON, so no service handler runs
                // for this URL.
                Response.End();
            }

        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {
            // Matches anywhere in the lower-cased file path. The rentarel.asmx branch checks
            // against Params.WebServicePasswordRentarel; a missing header gives a null token,
            // which that check treats as invalid, leading to 401.
            if (Request.FilePath.ToLower().Contains("sige3webservice.asmx"))
            {
                AuthenticationManager.AuthenticateRequest(Request, Response);
            }
            else if (Request.FilePath.ToLower().Contains("rentarel.asmx") && !AuthenticationManager.IsTokenValid(Request.Headers["token"], QuabeLor.Business.MioApplication.SIGE.Sistema.Params.WebServicePasswordRentarel))
            {
                Response.StatusDescription = "Unauthorized";
                Response.StatusCode = 401;

                Response.Flush();
                HttpContext.Current.ApplicationInstance.CompleteRequest();
            }
        }

        protected void Application_Error(object sender, EventArgs e)
        {

        }

        protected void Session_End(object sender, EventArgs e)
        {

        }

        protected void Application_End(object sender, EventArgs e)
        {

        }

    }
}
