namespace SIGE3WebService
{
    using System.Web;
    using System.Web.Services;
    using QuabeLor.Configurations;
    using QuabeLor.Reflection;
    using QuabeLor.Business.Config.RedeSIGE.Postos;
    using BusinessLayer;
    using QuabeLor.Sige3.Business;
    using System.Data.SqlClient;
    using QuabeLor.Auxiliar;
    using QuabeLor.SIGE3.Reports;
    using QuabeLor.Business.MioApplication;
    using QuabeLor.Business.Clientes;
    using QuabeLor.Business.Config.RedeSIGE.Mensagens;
    using QuabeLor.Web.Auxiliar;
    using Newtonsoft.Json;

    using OfflineMachine = QuabeLor.Business.Config.RedeSIGE.Eventos.OfflineMachine;
    using OfflineTrans = QuabeLor.Business.Config.RedeSIGE.Eventos.OfflineTrans;
    using QuabeLor;

    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class SIGE3E360 : WebService
    {
        public SIGE3E360()
        {           
        }       
    }
}
