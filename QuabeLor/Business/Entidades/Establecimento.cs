/*
 * Maps establishment rows and finds one either by its IDMISI value or as the default, with
 * database lookups skipping rows whose deleted flag is set.
 */
using QuabeLor.BusinessLayer.Config;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;

namespace QuabeLor.Business.Entidades
{
    /// <summary>An establishment (school) of the group: tblEstablecimento.</summary>
    public class Establecimento : DBEntity<Establecimento>
    {
        public Establecimento(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
        public int IDMISI { get; set; }

        /// <summary>The default establishment's id: the parameter Sistema.EstablecimentoDefault, else the first one.</summary>
        public static long GetDefaultEntidade()
        {
            long id;
            // A parameter that is missing or not a whole number falls through to the database
            // lookup; a parsed id is returned without checking that the row exists.
            if (long.TryParse(ConfigParamList.Get("Sistema.EstablecimentoDefault"), out id)) return id;
            var first = GetWhere("deleted = 0");
            // Returns 0 when no undeleted establishment exists.
            return first == null ? 0 : first.ID;
        }

        public static Establecimento GetByIDMISI(int idMISI)
        {
            return GetWhere("IDMISI = @p0 AND deleted = 0", idMISI);
        }
    }
}
