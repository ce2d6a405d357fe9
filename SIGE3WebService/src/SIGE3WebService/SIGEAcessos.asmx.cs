using QuabeLor.Applications;
using QuabeLor.Business.Acessos;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Web;
using System.Web.Services;

namespace SIGE3WebService
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]

    public class SIGEAcessos : System.Web.Services.WebService
    {
        [WebMethod]
        public int UtilizadoresDentro()
        {
            UtilizadoresDentroList dentro = UtilizadoresDentroList.GetAll();
            int ct = 0;
            foreach (UtilizadoresDentro dentros in dentro)
            {
                ct += dentros.UtilizadoresDentro;
            }
            return ct;
        }
    }
}
