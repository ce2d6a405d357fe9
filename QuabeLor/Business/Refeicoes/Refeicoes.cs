using System;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;

namespace QuabeLor.Business.Refeicoes
{
    /// <summary>A canteen: tblRefeitorio.</summary>
    public class Refeitorio : DBEntityExternal<Refeitorio>
    {
        public Refeitorio(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
    }

    /// <summary>A meal period (lunch, dinner ...): tblPeriodo.</summary>
    public class Periodo : DBEntityExternal<Periodo>
    {
        public Periodo(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
        public DateTime HoraInicio { get; set; }
        public DateTime HoraFim { get; set; }
    }

    /// <summary>The menu of a day and period: tblEmenta.</summary>
    public class Ementa : DBEntity<Ementa>
    {
        public Ementa(Sige3Database db) : base(db) { }

        public DateTime Data { get; set; }
        public long refPeriodo { get; set; }
        public long refRefeitorio { get; set; }
        public string Sopa { get; set; }
        public string Prato { get; set; }
        public string Sobremesa { get; set; }
    }

    /// <summary>A meal booked for a user on a day and period: tblRefeicao.</summary>
    public class Refeicao : DBEntity<Refeicao>
    {
        public Refeicao(Sige3Database db) : base(db) { }

        public long refUtilizador { get; set; }
        public DateTime Data { get; set; }
        public long refPeriodo { get; set; }
        public long refProduto { get; set; }
        public decimal Valor { get; set; }
        public bool Exportada { get; set; }

        /// <summary>The user's meal of that day and period, null when there is none.</summary>
        public static Refeicao Get(long utilizadorID, DateTime data, long periodo)
        {
            return GetWhere("deleted = 0 AND refUtilizador = @p0 AND Data = @p1 AND refPeriodo = @p2", utilizadorID, data.Date, periodo);
        }
    }
}

namespace QuabeLor.Business.Zonas
{
    /// <summary>An area of the school with access control: tblZona; users allowed in it: tblUtilizadorZona.</summary>
    public class Zona : DBEntityExternal<Zona>
    {
        public Zona(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
    }

    public class UtilizadorZona : DBEntity<UtilizadorZona>
    {
        public UtilizadorZona(Sige3Database db) : base(db) { }

        public long refUtilizador { get; set; }
        public long refZona { get; set; }
        public bool Permitido { get; set; }
    }
}

namespace QuabeLor.Business.Config.RedeSIGE.Postos
{
    /// <summary>The workstation under the name the sale services use.</summary>
    public class Posto : QuabeLor.Data.Comum.corPosto
    {
        public Posto(Sige3Database db) : base(db) { }
    }
}

namespace QuabeLor.Data.Comum
{
    /// <summary>A workstation of the network (kiosk, canteen till, door): corPosto.</summary>
    public class corPosto : DBEntity<corPosto>
    {
        public corPosto(Sige3Database db) : base(db) { }

        public override string TableName
        {
            get { return "corPosto"; }
        }

        public string Codigo { get; set; }
        public string Nome { get; set; }
        public long refLocal { get; set; }
    }
}

namespace QuabeLor.Business.RegimeEnsinos
{
    /// <summary>A teaching regime: tblRegimeEnsino.</summary>
    public class RegimeEnsino : DBEntity<RegimeEnsino>
    {
        public RegimeEnsino(Sige3Database db) : base(db) { }

        public string Nome { get; set; }

        /// <summary>The id of the regime of that name, 0 when there is none.</summary>
        public static long GetIDByNome(string nome)
        {
            var r = GetWhere("Nome = @p0 AND deleted = 0", nome);
            return r == null ? 0 : r.ID;
        }
    }
}

namespace QuabeLor.Business.Familias
{
    /// <summary>A family of products: tblFamilia.</summary>
    public class Familia : DBEntityExternal<Familia>
    {
        public Familia(Sige3Database db) : base(db) { }

        public string Codigo { get; set; }
        public string Nome { get; set; }

        public Result InsertWeb()
        {
            return Result.DoInsert(this);
        }

        public Result UpdateWeb()
        {
            return Result.DoUpdate(this);
        }
    }

    public class FamiliaList : DBEntityList<Familia>
    {
        public FamiliaList(Sige3Database db) : base(db) { }

        public void SelectRowByCodigo(string codigo)
        {
            SelectWhere("Codigo = @p0 AND deleted = 0", codigo);
        }

        public static Familia GetByCodigo(string codigo)
        {
            return Familia.GetWhere("Codigo = @p0 AND deleted = 0", codigo);
        }
    }
}

namespace QuabeLor.Business.Acessos
{
    /// <summary>A pass of a user's card at a door or room reader: tblAcesso (refSala 0 at the school gate).</summary>
    public class Acesso : DBEntity<Acesso>
    {
        public Acesso(Sige3Database db) : base(db) { }

        public long refUtilizador { get; set; }
        public long refSala { get; set; }
        public long refPosto { get; set; }
        public long refZona { get; set; }
        public DateTime Data { get; set; }
        public bool Entrada { get; set; }
    }

    /// <summary>The count of a zone (the member that cannot be declared in UtilizadoresDentro itself).</summary>
    public class dbUtilizadoresDentro
    {
        public long refZona { get; set; }
        public int UtilizadoresDentro { get; set; }
    }

    /// <summary>How many people are inside an access zone: those whose last pass there was an entry.</summary>
    public class UtilizadoresDentro : dbUtilizadoresDentro { }

    public class UtilizadoresDentroList : System.Collections.Generic.List<UtilizadoresDentro>
    {
        public static UtilizadoresDentroList GetAll()
        {
            var list = new UtilizadoresDentroList();
            foreach (System.Data.DataRow r in QuabeLor.Sige3.Business.Sige3AppBase.Database.Select(
                "SELECT refZona, COUNT(*) FROM (SELECT DISTINCT ON (refZona, refUtilizador) refZona, refUtilizador, Entrada FROM tblAcesso " +
                "WHERE deleted = 0 AND refZona <> 0 ORDER BY refZona, refUtilizador, Data DESC) ultimos WHERE Entrada GROUP BY refZona ORDER BY refZona").Rows)
                list.Add(new UtilizadoresDentro { refZona = (long)r[0], UtilizadoresDentro = System.Convert.ToInt32(r[1]) });
            return list;
        }
    }
}

namespace QuabeLor.Business.Utilizadores.Horarios
{
    /// <summary>The room of a timetable: tblHorarioSala.</summary>
    public class HorarioSala : DBEntity<HorarioSala>
    {
        public HorarioSala(Sige3Database db) : base(db) { }

        public long refHorario { get; set; }
        public long refSala { get; set; }

        public static Result<long> SetByHorarioSala(long horarioID, long salaID)
        {
            var hs = GetWhere("refHorario = @p0 AND deleted = 0", horarioID) ?? new HorarioSala(QuabeLor.Sige3.Business.Sige3AppBase.Database) { refHorario = horarioID };
            hs.refSala = salaID;
            return hs.UpdateOrInsert() ? Result<long>.NewOk(hs.ID) : Result<long>.Error(hs.ErrorMsg());
        }
    }

    /// <summary>The teacher of a timetable's room: tblHorarioSalaProfessor.</summary>
    public class HorarioSalaProfessor : DBEntity<HorarioSalaProfessor>
    {
        public HorarioSalaProfessor(Sige3Database db) : base(db) { }

        public long refHorarioSala { get; set; }
        public long refProfessor { get; set; }

        public static Result<long> SetByHorarioSalaProfessor(long horarioSalaID, string professorExternalID)
        {
            var professor = QuabeLor.Business.Utilizadores.Utilizador.GetByExternalID(professorExternalID);
            if (professor == null) return Result<long>.Error("Não existe professor com o external ID:" + professorExternalID);
            var hsp = GetWhere("refHorarioSala = @p0 AND deleted = 0", horarioSalaID) ?? new HorarioSalaProfessor(QuabeLor.Sige3.Business.Sige3AppBase.Database) { refHorarioSala = horarioSalaID };
            hsp.refProfessor = professor.ID;
            return hsp.UpdateOrInsert() ? Result<long>.NewOk(hsp.ID) : Result<long>.Error(hsp.ErrorMsg());
        }
    }
}
