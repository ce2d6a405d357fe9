/*
 * ASMX service class with no web methods that holds five string properties describing an
 * application update. The OptIn attribute makes Newtonsoft.Json serialize only the members marked
 * JsonProperty. Because of this, members inherited from WebService stay out of the JSON.
 */
using System.Data.SqlClient;
using System.Web.Services;
using System.Web;
using System.ComponentModel;

namespace SIGE3WebService
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public class UpdateInfo : System.Web.Services.WebService
    {
        public UpdateInfo()
        {
        }

        [Newtonsoft.Json.JsonProperty] public string ApplicationID { get; set; }
        [Newtonsoft.Json.JsonProperty] public string ApplicationName { get; set; }
        [Newtonsoft.Json.JsonProperty] public string Folder { get; set; }
        [Newtonsoft.Json.JsonProperty] public string UpdateFolder { get; set; }
        [Newtonsoft.Json.JsonProperty] public string Version { get; set; }
    }
}
