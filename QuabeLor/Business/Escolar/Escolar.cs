/*
 * Maps school reference data to database entities: support levels, subjects, years of study,
 * school years, cycles, rooms and the database version. Disciplina keeps its colours as ARGB
 * integers and exposes them as Color values. AnoLectivo.GetActivo reads the current year's id from
 * the application base, and Versao is read through a database function rather than by id.
 */
using System.Drawing;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;

namespace QuabeLor.Business.Escaloes
{
    /// <summary>A level of social support (escalão): tblEscalao.</summary>
    public class dbEscalao : DBEntityExternal<dbEscalao>
    {
        public dbEscalao(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
        public string Descricao { get; set; }
    }
}

namespace QuabeLor.Business.Disciplinas
{
    /// <summary>A subject: tblDisciplina, its colours kept as ARGB numbers.</summary>
    public class Disciplina : DBEntityExternal<Disciplina>
    {
        public Disciplina(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
        public string Abreviatura { get; set; }
        public int CorFundo { get; set; }
        public int CorTexto { get; set; }

        public Color ColorBack
        {
            // Color.FromArgb takes all four bytes from the int, alpha included, so a stored 0
            // reads back as fully transparent black, and -65536 reads back as opaque red.
            get { return Color.FromArgb(CorFundo); }
            // ToArgb keeps only the four bytes, so a named colour comes back unnamed and does not
            // compare equal to the named Color.
            set { CorFundo = value.ToArgb(); }
        }

        public Color ColorText
        {
            get { return Color.FromArgb(CorTexto); }
            set { CorTexto = value.ToArgb(); }
        }
    }
}

namespace QuabeLor.Business.NotasFaltas
{
    /// <summary>A school year of study (1st, 2nd ...): tblAno.</summary>
    public class Ano : DBEntityExternal<Ano>
    {
        public Ano(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
    }

    public class AnoList : DBEntityList<Ano>
    {
        public AnoList(Sige3Database db) : base(db) { }

        public static Ano GetByNome(string nome)
        {
            // The match is on the exact name among non-deleted rows.
            return Ano.GetWhere("Nome = @p0 AND deleted = 0", nome);
        }
    }

    /// <summary>A school year: tblAnoLectivo.</summary>
    public class AnoLectivo : DBEntity<AnoLectivo>
    {
        public AnoLectivo(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
        public System.DateTime DataInicio { get; set; }
        public System.DateTime DataFim { get; set; }

        /// <summary>The school year of today.</summary>
        public static AnoLectivo GetActivo()
        {
            // The id comes from Sige3AppBase.AnoLectivoID; DataInicio and DataFim are not
            // consulted.
            return GetByID(QuabeLor.Sige3.Business.Sige3AppBase.AnoLectivoID);
        }
    }

    public class AnoLectivoList : DBEntityList<AnoLectivo>
    {
        public AnoLectivoList(Sige3Database db) : base(db) { }

        public static AnoLectivoList SelectAll(Sige3Database db)
        {
            var list = new AnoLectivoList(db);
            // Fills the new list with every row the base SelectAll returns.
            list.SelectAll();
            return list;
        }
    }
}

namespace QuabeLor.Business.Turmas.Ciclos
{
    /// <summary>A cycle of studies: tblTurmaCiclo.</summary>
    public class TurmaCiclo : DBEntityExternal<TurmaCiclo>
    {
        public TurmaCiclo(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
    }
}

namespace QuabeLor.Business.Salas
{
    /// <summary>A room: tblSala.</summary>
    public class Sala : DBEntityExternal<Sala>
    {
        public Sala(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
        public string Descricao { get; set; }
    }
}

namespace QuabeLor.Business.Config
{
    /// <summary>The generated base of the version row, which holds the Versao column.</summary>
    public class dbVersao : DBEntity<Versao>
    {
        public dbVersao(Sige3Database db) : base(db) { }

        /// <summary>
        /// The table name is fixed as corVersao for this row and for Versao, which inherits it.
        /// </summary>
        public override string TableName
        {
            get { return "corVersao"; }
        }

        public string Versao { get; set; }
        public string Revisao { get; set; }
    }

    /// <summary>The database's version (corVersao).</summary>
    public class Versao : dbVersao
    {
        public Versao(Sige3Database db) : base(db) { }

        /// <summary>The last version row (corVersao_LoadLast).</summary>
        public static Versao Get(Sige3Database db)
        {
            // Only the first row returned by corVersao_LoadLast is used, and null is returned when
            // it yields none.
            var rows = db.Select("SELECT * FROM corVersao_LoadLast()").Rows;
            if (rows.Count == 0) return null;
            var v = new Versao(db);
            v.Fill(rows[0]);
            return v;
        }
    }
}
