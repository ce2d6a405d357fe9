/*
 * Defines the class-of-students entity, its lookup by year name and class name, and a list that
 * loads the classes a user is linked to.
 */
using QuabeLor.Data;
using QuabeLor.Data.Sige3;

namespace QuabeLor.Business.Turmas
{
    /// <summary>A class of students: tblTurma.</summary>
    public class Turma : DBEntityExternal<Turma>
    {
        public Turma(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
        public long refAno { get; set; }
        public long refCiclo { get; set; }
        public long refEstablecimento { get; set; }
        public long refRegime { get; set; }

        public QuabeLor.Business.NotasFaltas.Ano Ano
        {
            // Reads the year from the database on every access; setting null stores 0.
            get { return QuabeLor.Business.NotasFaltas.Ano.GetByID(Database, refAno); }
            set { refAno = value == null ? 0 : value.ID; }
        }

        /// <summary>The class of that name in the year of that name.</summary>
        public static Turma GetByAnoNome(Sige3Database db, string ano, string nome)
        {
            // The year name binds to @p0 and the class name to @p1, following the argument order;
            // with several matches the lowest ID wins.
            return GetWhere<Turma>(db, "deleted = 0 AND Nome = @p1 AND refAno IN (SELECT ID FROM tblAno WHERE Nome = @p0 AND deleted = 0)", ano, nome);
        }

        public long TurmaID
        {
            get { return ID; }
        }
    }

    public class TurmaList : DBEntityList<Turma>
    {
        public TurmaList(Sige3Database db) : base(db) { }

        /// <summary>The classes the user is in.</summary>
        public void SelectRowByUtilizador(long utilizadorID)
        {
            // Replaces the list's contents with the classes linked to the user in
            // tblUtilizadorTurma.
            SelectWhere("ID IN (SELECT refTurma FROM tblUtilizadorTurma WHERE refUtilizador = @p0)", utilizadorID);
        }
    }
}
