/*
 * ASMX web service with one method. It adds up the UtilizadoresDentro count of every entry that
 * UtilizadoresDentroList.GetAll returns and gives back the total, so an empty list gives 0.
 */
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
            UtilizadoresDentroList lista = UtilizadoresDentroList.GetAll();
            int total = 0;
            foreach (UtilizadoresDentro dentro in lista)
            {
                total += dentro.UtilizadoresDentro;
            }
            return total;
        }
    }
}
