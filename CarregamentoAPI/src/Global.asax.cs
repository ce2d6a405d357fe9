/*
 * Starts the shared application object when the web application starts; every other lifecycle
 * handler here is empty.
 */
using QuabeLor.Business.MioApplication;
using QuabeLor.Applications.SIGE3;
using System;
using System.Web;

namespace CarregamentoAPI
{
    public class Global : System.Web.HttpApplication
    {
        public SIGE3WebServiceApp App;

        protected void Application_Start(object sender, EventArgs e)
        {
            // The static Started flag is set before the connection and the application object are
            // created. A later start in the same process therefore skips all setup, and if
            // SetConnection or Run throws, the flag stays true and setup is not tried again.
            if (!SIGE3WebServiceApp.Started)
            {
                SIGE3WebServiceApp.Started = true;
                SIGE3WebServiceApp.SetConnection();
                App = new QuabeLor.Applications.SIGE3.SIGE3WebServiceApp();

                QuabeLor.Applications.MioApplicationBase.Run(App);
            }
        }

        protected void Session_Start(object sender, EventArgs e)
        {

        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {

        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {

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
