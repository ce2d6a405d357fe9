/*
 * Declares an ASMX web service class with the same service attributes as the sale service. It has
 * no web methods; its only member is an empty constructor.
 */
namespace SIGE3WebService
{
    using System.Web;
    using System.Web.Services;
    using QuabeLor.Business.Config.RedeSIGE.Postos;
    using BusinessLayer;
    using QuabeLor.Sige3.Business;
    using System.Data.SqlClient;
    using QuabeLor.SIGE3.Reports;
    using QuabeLor.Business.MioApplication;
    using Newtonsoft.Json;

    using QuabeLor;

    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class SIGE3E360 : WebService
    {
        /// <summary>
        /// Having no [WebMethod] members, the service offers callers no operations.
        /// </summary>
        public SIGE3E360()
        {           
        }       
    }
}
