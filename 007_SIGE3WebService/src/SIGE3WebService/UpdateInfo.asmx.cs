using System.Data.SqlClient;
using System.Web.Services;
using System.Web;
using System.ComponentModel;

namespace SIGE3WebService
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class UpdateInfo : System.Web.Services.WebService
    {
        public UpdateInfo()
        {
        }
    }
}
