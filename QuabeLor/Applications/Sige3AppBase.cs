using System.Configuration;
using QuabeLor.Applications;
using QuabeLor.Data.Sige3;

namespace QuabeLor.Sige3.Business
{
    /// <summary>The school system's application: its database, from the connection string "Sige3".</summary>
    public class Sige3AppBase : MioApplicationBase
    {
        public static Sige3Database Database { get; set; }

        public static System.DateTime Now
        {
            get { return System.DateTime.Now; }
        }

        /// <summary>The school year of today (tblAnoLectivo), 0 when none is set up.</summary>
        public static long AnoLectivoID
        {
            get
            {
                var id = Database.ExecuteScalar("SELECT ID FROM tblAnoLectivo WHERE deleted = 0 AND now() BETWEEN DataInicio AND DataFim ORDER BY ID DESC LIMIT 1");
                return id == null ? 0 : System.Convert.ToInt64(id);
            }
        }

        /// <summary>Sets the database's current establishment to the default one when none is set.</summary>
        public static void SetEntidadeIfNull()
        {
            if (Database.EntidadeActual == null)
                Database.EntidadeActual = QuabeLor.Business.Entidades.Establecimento.GetByID(Database, QuabeLor.Business.Entidades.Establecimento.GetDefaultEntidade())
                    ?? new QuabeLor.Business.Entidades.Establecimento(Database);
        }

        /// <summary>Where the application runs.</summary>
        public static Sige3AppInfo Info
        {
            get { return new Sige3AppInfo(Database); }
        }

        public static void SetConnection()
        {
            Database = new Sige3Database(ConfigurationManager.ConnectionStrings["Sige3"].ConnectionString);
        }
    }
}

namespace QuabeLor.Sige3.Business
{
    /// <summary>The application's machine: the workstation (corPosto) of this machine's name, a new one when not registered.</summary>
    public class Sige3AppInfo
    {
        public Sige3AppInfo(Sige3Database db)
        {
            Computer = QuabeLor.Data.DBEntityBase.GetWhere<QuabeLor.Data.Comum.corPosto>(db, "Codigo = @p0 AND deleted = 0", System.Environment.MachineName)
                ?? new QuabeLor.Data.Comum.corPosto(db) { Codigo = System.Environment.MachineName, Nome = System.Environment.MachineName };
        }

        public QuabeLor.Data.Comum.corPosto Computer { get; private set; }
    }
}

namespace QuabeLor.Applications.SIGE3
{
    /// <summary>The web service application.</summary>
    public class SIGE3WebServiceApp : QuabeLor.Sige3.Business.Sige3AppBase
    {
        public static bool Started { get; set; }
    }
}
