/*
 * Flat web-service objects built from the business entities (users, cards, years, cycles,
 * subjects, levels, timetables, classes, canteens, till closings, account entries, meals, school
 * years), each deriving from WSEntity with its own type as the first argument and the entity as
 * the second. Most static queries hand a positional SQL filter (@p0, @p1, …) to the entity's
 * SelectList or GetWhere and turn the rows into web objects with FromList. WSUtilizador does the
 * most: it copies a user, fills its settings through a static hook on first read, saves the user
 * together with its school-year row, moves account balances and builds timetable rows for several
 * classes. The static LoadConfig delegate and OnRequestLoadConfig event are shared by every
 * WSUtilizador instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuabeLor;
using QuabeLor.Business.Cartoes;
using QuabeLor.Business.Disciplinas;
using QuabeLor.Business.Escaloes;
using QuabeLor.Business.NotasFaltas;
using QuabeLor.Business.Turmas;
using QuabeLor.Business.Turmas.Ciclos;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Business.Utilizadores.Horarios;
using QuabeLor.Sige3.Business;
using QuabeLor.Types.Enums2;

namespace QuabeLor
{
    /// <summary>
    /// A method that takes one item and returns nothing; WSUtilizador uses it as the type of its
    /// config-loading hooks.
    /// </summary>
    public delegate void Sub<T>(T item);
}

namespace SIGEWebService.DataClasses
{
    /// <summary>The access settings a school applies to its users (the web app's settings, LoadConfig).</summary>
    public class WSUtilizadorConfig
    {
        public bool HorarioTurma { get; set; }
        public bool AcessoEscolar { get; set; }
        public bool AutorizaSaidaAlmoco { get; set; }
        public bool SaidaAcompanhado { get; set; }
        public bool SaidaIntervalos { get; set; }
        public bool SaidaLivre { get; set; }
        public bool SaidaFuros { get; set; }
        public bool SaidaUltimoTempo { get; set; }
        public bool DataIncricao { get; set; }
        public bool DataNascimento { get; set; }
    }

    /// <summary>
    /// A user as the web service sends and receives it, together with its level, its school year
    /// and its lazily loaded access settings.
    /// </summary>
    public class WSUtilizador : WSEntity<WSUtilizador, Utilizador>
    {
        /// <summary>
        /// Stays null until Config is first read or set; the getter creates it on demand.
        /// </summary>
        private WSUtilizadorConfig _config;

        /// <summary>Fills a user's Config (the web app sets it); OnRequestLoadConfig when it is not set.</summary>
        public static Sub<WSUtilizador> LoadConfig;

        /// <summary>
        /// Raised only when LoadConfig is null, since the getter calls LoadConfig if it is set and
        /// otherwise this event.
        /// </summary>
        public static event Sub<WSUtilizador> OnRequestLoadConfig;

        public WSUtilizador() { }

        /// <summary>
        /// Copies the matching properties, then takes the year and level from
        /// u.UtilizadorAnoLectivo, so u and that row must both be non-null. For example, a year row
        /// with level 0 and a user with level 3 gives WSEscalao.GetByID(3).
        /// </summary>
        public WSUtilizador(Utilizador u)
        {
            QuabeLor.ObjectCopy.CopyProperties(u, this);
            AnolectivoID = u.UtilizadorAnoLectivo.refAnoLectivo;
            Escalao = WSEscalao.GetByID(u.UtilizadorAnoLectivo.refEscalao > 0 ? u.UtilizadorAnoLectivo.refEscalao : u.refEscalao);   // this year's level, else the user's
        }

        public string Nome { get; set; }
        public string NomeCompleto { get; set; }
        public long Processo { get; set; }
        public UtilizadorTipos Tipo { get; set; }
        public string NContribuinte { get; set; }
        public DateTime DataNascimento { get; set; }
        public string ExternalID { get; set; }
        public string Morada { get; set; }
        public string CodigoPostal { get; set; }
        public string CodigoPostalDesignacao { get; set; }
        public bool AcessoEscolar { get; set; }
        public bool AutorizaSaidaAlmoco { get; set; }
        public bool SaidaFuros { get; set; }
        public bool SaidaIntervalos { get; set; }
        public bool SaidaLivre { get; set; }
        public bool SaidaUltimoTempo { get; set; }
        public long EstablecimentoID { get; set; }
        public long? AnolectivoID { get; set; }
        public WSEscalao Escalao { get; set; }

        public WSUtilizadorConfig Config
        {
            get
            {
                // The empty config is stored before the hook runs, so a hook that reads Config
                // gets this same object back instead of re-entering this branch. If neither hook
                // is set, every flag stays false.
                if (_config == null)
                {
                    _config = new WSUtilizadorConfig();
                    (LoadConfig ?? OnRequestLoadConfig)?.Invoke(this);
                }
                return _config;
            }
            // Setting null makes the next read create and load a fresh config.
            set { _config = value; }
        }

        public static explicit operator WSUtilizador(Utilizador u)
        {
            // A null user maps to null rather than throwing.
            return u == null ? null : new WSUtilizador(u);
        }

        public new static WSUtilizador GetByID(long id)
        {
            // Goes through the explicit operator, so an unknown id gives null.
            return (WSUtilizador)Utilizador.GetByID(id);
        }

        public new static List<WSUtilizador> GetAll()
        {
            // ConvertAll is called on the list, so a null list throws instead of giving an empty
            // result.
            return Convert(UtilizadorList.GetAll());
        }

        public static List<WSUtilizador> Convert(List<Utilizador> list)
        {
            return list.ConvertAll(u => new WSUtilizador(u));
        }

        /// <summary>The user of that external id with a process at the establishment.</summary>
        public static WSUtilizador GetByEstablecimentoID(string externalID, long estabelecimentoID)
        {
            // Matches users that are not deleted, have this external id and have a row in
            // tblUtilizadorProcessoEstablecimento for the establishment. The cast gives null when
            // nothing matches.
            var u = Utilizador.GetWhere("ExternalID = @p0 AND deleted = 0 AND ID IN (SELECT refUtilizador FROM tblUtilizadorProcessoEstablecimento WHERE refEstablecimento = @p1)", externalID, estabelecimentoID);
            return (WSUtilizador)u;
        }

        /// <summary>The stored user these values are for: by ID, else by external id, else by process number.</summary>
        public Utilizador GetUserInBD()
        {
            // Any positive ID decides the lookup on its own: if no user has that ID the result is
            // null, and the external id and process number are not tried.
            if (ID > 0) return Utilizador.GetByID(ID);
            // The process-number lookup runs only when the external-id lookup returns null.
            return Utilizador.GetByExternalID(ExternalID) ?? Utilizador.GetWhere("Processo = @p0 AND deleted = 0", Processo);
        }

        /// <summary>Saves the user and this year's access settings and level.</summary>
        public override Result<long> InsertOrUpdate(bool novo)
        {
            // An update that arrives without an ID takes the ID of the stored user found by
            // GetUserInBD. If none is found, ID stays 0 and goes to the base save unchanged.
            if (!novo && ID == 0)
            {
                var stored = GetUserInBD();
                if (stored != null) ID = stored.ID;
            }
            // The base result is returned as is on failure, before any level or year-row work is
            // done.
            var r = base.InsertOrUpdate(novo);
            if (r.NotOk) return r;
            // Re-reads the saved user by the ID set above, so the steps below work on the stored
            // row.
            var u = Utilizador.GetByID(ID);
            // A null Escalao leaves the stored level untouched, and an unchanged level skips the
            // extra Update.
            if (Escalao != null && u.refEscalao != Escalao.ID)
            {
                u.refEscalao = Escalao.ID;
                u.Update();
            }
            // The target here is u, the user object re-read above; u is not saved again after this
            // copy, and only its UtilizadorAnoLectivo row is written below.
            QuabeLor.ObjectCopy.CopyProperties(this, u, new List<string> { "ID", "deleted" });   // the access settings, onto the year's row
            var ual = u.UtilizadorAnoLectivo;
            if (Escalao != null) ual.refEscalao = Escalao.ID;
            // When the year row fails, the user saved by the base call stays saved and only the
            // error is returned.
            if (!ual.UpdateOrInsert()) return Result<long>.Error(ual.ErrorMsg());
            // Returns the base result, so the caller receives the id value the base save produced.
            return r;
        }

        /// <summary>Sets the money available in the user's account of that type.</summary>
        public static Result<bool> SetSaldo(long utilizadorID, QuabeLor.Business.Utilizadores.Contas.ContaTipos tipo, decimal valor)
        {
            var u = Utilizador.GetByID(utilizadorID);
            // The account is then created if missing, unlike RetornarSaldo, which stops when the
            // user has no account of that type.
            if (u == null) return Result<bool>.Error("Não existe utilizador com o id: " + utilizadorID);
            var conta = QuabeLor.Business.Utilizadores.Contas.UtilizadorConta.GetOrCreate(Sige3AppBase.Database, utilizadorID, tipo);
            // The movement amount is -valor - conta.Saldo; for a Saldo of 10 and a valor of 25 it
            // moves -35.
            return conta.Movimentar(-valor - conta.Saldo, "Saldo definido") ? Result<bool>.NewOk(true) : Result<bool>.Error(conta.ErrorMsg());
        }

        /// <summary>Takes back what is left in the user's account of that type.</summary>
        public static Result<bool> RetornarSaldo(long utilizadorID, QuabeLor.Business.Utilizadores.Contas.ContaTipos tipo)
        {
            var u = Utilizador.GetByID(utilizadorID);
            if (u == null) return Result<bool>.Error("Não existe utilizador com o id: " + utilizadorID);
            var conta = u.GetConta(tipo);
            // A missing account or a zero balance counts as success with no movement.
            if (conta == null || conta.Saldo == 0) return Result<bool>.NewOk(true);
            // Moves exactly -Saldo; for a Saldo of 12 the movement is -12.
            return conta.Movimentar(-conta.Saldo, "Saldo retornado") ? Result<bool>.NewOk(true) : Result<bool>.Error(conta.ErrorMsg());
        }

        /// <summary>Charges the value to the user's normal account.</summary>
        public Result<bool> Multar(decimal valor, string descricao)
        {
            // Uses this object's ID without checking that the user exists, and creates the Normal
            // account if it is missing.
            var conta = QuabeLor.Business.Utilizadores.Contas.UtilizadorConta.GetOrCreate(Sige3AppBase.Database, ID, QuabeLor.Business.Utilizadores.Contas.ContaTipos.Normal);
            return conta.Movimentar(valor, descricao) ? Result<bool>.NewOk(true) : Result<bool>.Error(conta.ErrorMsg());
        }

        /// <summary>
        /// Saves as an update and turns the Result&lt;long&gt; into a Result&lt;bool&gt;, keeping
        /// the error message.
        /// </summary>
        public Result<bool> Update()
        {
            var r = InsertOrUpdate(false);
            return r.Ok ? Result<bool>.NewOk(true) : Result<bool>.Error(r.Message);
        }

        /// <summary>
        /// The lessons of a subject on a weekday between two dates, in a room with its teacher, for each
        /// class of the external ids given.
        /// </summary>
        public static Result<bool> SalvarBySalaProcessorLista(WSDisciplina disciplina, DateTime datai, DateTime dataf, DiasSemana dia, QuabeLor.WebServices.DataClasses.WSSala sala, string ProfessorExternalID, List<string> externalids)
        {
            // Looks the subject up by external id first and falls back to its ID.
            var d = Disciplina.GetByExternalID(disciplina.ExternalID) ?? Disciplina.GetByID(disciplina.ID);
            if (d == null) return Result<bool>.Error("Não existe disciplina com o external ID:" + disciplina.ExternalID);
            var s = QuabeLor.Business.Salas.Sala.GetByExternalID(sala.ExternalID);
            // An unknown room is first saved from the values in sala, and the new row is then read
            // back by the id that save returned.
            if (s == null)
            {
                var rs = sala.InsertOrUpdate(true);
                if (rs.NotOk) return Result<bool>.Error(rs.Message);
                s = QuabeLor.Business.Salas.Sala.GetByID(rs.Value);
            }
            // Stops at the first unknown class or failed save; the entries already written for
            // earlier classes are kept.
            foreach (var externalid in externalids)
            {
                var t = Turma.GetByExternalID(externalid);
                if (t == null) return Result<bool>.Error("Não existe turma com o external ID:" + externalid);
                // DataInicio and DataFim hold only the date parts, while HoraInicio and HoraFim
                // keep the full date and time of datai and dataf.
                var h = new Horario(Sige3AppBase.Database)
                {
                    refTurma = t.ID, refDisciplina = d.ID, DiaSemana = (int)dia,
                    DataInicio = datai.Date, DataFim = dataf.Date, HoraInicio = datai, HoraFim = dataf,
                    ExternalID = externalid + "|" + d.ID + "|" + (int)dia + "|" + datai.ToString("yyyyMMddHHmm")
                };
                // Running the same call again finds the row by that key and updates it instead of
                // inserting a second one.
                var existing = Horario.GetByExternalID(h.ExternalID);
                if (existing != null) h.ID = existing.ID;
                if (!h.UpdateOrInsert()) return Result<bool>.Error(h.ErrorMsg());
                // The room link id returned here is what the teacher link is attached to on the
                // next step.
                var hs = HorarioSala.SetByHorarioSala(h.ID, s.ID);
                if (hs.NotOk) return Result<bool>.Error(hs.Message);
                var hsp = HorarioSalaProfessor.SetByHorarioSalaProfessor(hs.Value, ProfessorExternalID);
                if (hsp.NotOk) return Result<bool>.Error(hsp.Message);
            }
            return Result<bool>.NewOk(true);
        }
    }

    /// <summary>
    /// A card and the user it is assigned to.
    /// </summary>
    public class WSCartao : WSEntity<WSCartao, Cartao>
    {
        public WSCartao() { }

        public WSCartao(Cartao c)
        {
            QuabeLor.ObjectCopy.CopyProperties(c, this);
        }

        public string Serial { get; set; }
        public long CardNumber { get; set; }
        public CartaoEstados Estado { get; set; }
        public long refUtilizador { get; set; }
        public DateTime DataAtribuicao { get; set; }
        public DateTime DataValidade { get; set; }

        /// <summary>The cards assigned to a user after the date.</summary>
        public static List<WSCartao> SelectAtribuidosAfterDate(DateTime data)
        {
            // Skips deleted cards and cards with no user, and compares strictly, so cards assigned
            // at exactly data are left out.
            return FromList(Cartao.SelectList("deleted = 0 AND refUtilizador <> 0 AND DataAtribuicao > @p0", data));
        }
    }

    public class WSAno : WSEntity<WSAno, Ano>
    {
        public string Nome { get; set; }
        public string ExternalID { get; set; }

        public static explicit operator WSAno(Ano a)
        {
            // Converts through the base class's From.
            return From(a);
        }
    }

    public class WSCiclo : WSEntity<WSCiclo, TurmaCiclo>
    {
        public string Nome { get; set; }
        public string ExternalID { get; set; }

        public static explicit operator WSCiclo(TurmaCiclo c)
        {
            return From(c);
        }
    }

    public class WSDisciplina : WSEntity<WSDisciplina, Disciplina>
    {
        public string Nome { get; set; }
        public string Abreviatura { get; set; }
        public string ExternalID { get; set; }

        public static explicit operator WSDisciplina(Disciplina d)
        {
            return From(d);
        }

        public static explicit operator Disciplina(WSDisciplina d)
        {
            // Reads the subject again by ID, so only ID is used and the other values of d are
            // ignored.
            return d == null ? null : Disciplina.GetByID(d.ID);
        }
    }

    public class WSEscalao : WSEntity<WSEscalao, dbEscalao>
    {
        public string Nome { get; set; }
        public string Descricao { get; set; }
        public string ExternalID { get; set; }

        public static explicit operator WSEscalao(dbEscalao e)
        {
            return From(e);
        }

        /// <summary>Every level, the deleted ones too.</summary>
        public static List<WSEscalao> SelectAll()
        {
            return FromList(dbEscalao.SelectList(null));
        }
    }

    public class WSHorario : WSEntity<WSHorario, Horario>
    {
        public long refTurma { get; set; }
        public long refDisciplina { get; set; }
        public int DiaSemana { get; set; }
        public DateTime HoraInicio { get; set; }
        public DateTime HoraFim { get; set; }
        public DateTime DataInicio { get; set; }
        public DateTime DataFim { get; set; }
        public string ExternalID { get; set; }

        public static List<WSHorario> GetAllWithExternalID()
        {
            // COALESCE makes a null external id count as empty; this query and the next one split
            // the non-deleted rows between them.
            return FromList(Horario.SelectList("deleted = 0 AND COALESCE(ExternalID, '') <> ''"));
        }

        public static List<WSHorario> GetAlllWithoutExternalID()
        {
            return FromList(Horario.SelectList("deleted = 0 AND COALESCE(ExternalID, '') = ''"));
        }

        public static List<WSHorario> Convert(List<Horario> horarios)
        {
            // Wraps FromList for callers that already hold the Horario list.
            return FromList(horarios);
        }
    }

    public class WSTurma : WSEntity<WSTurma, Turma>
    {
        public string Nome { get; set; }
        public long refAno { get; set; }
        public long refCiclo { get; set; }
        public long refEstablecimento { get; set; }
        public long refRegime { get; set; }
        public string ExternalID { get; set; }

        public static explicit operator WSTurma(Turma t)
        {
            return From(t);
        }
    }
}

namespace SIGEWebService.DataClasses
{
    public class WSRefeitorio : WSEntity<WSRefeitorio, QuabeLor.Business.Refeicoes.Refeitorio>
    {
        public string Nome { get; set; }
        public string ExternalID { get; set; }
    }
}

namespace SIGEWebService.DataClasses
{
    using QuabeLor.Business.Caixas;
    using QuabeLor.Business.Refeicoes;
    using QuabeLor.Business.Utilizadores.Contas;

    public class WSFechoCaixa : WSEntity<WSFechoCaixa, FechoCaixa>
    {
        public long refPosto { get; set; }
        public DateTime Data { get; set; }
        public decimal TotalNumerario { get; set; }
        public decimal TotalCarregamentos { get; set; }
        public decimal TotalVendas { get; set; }
        public string Operador { get; set; }

        public static List<WSFechoCaixa> GetByDatasPosto(DateTime inicio, DateTime fim, long postoID)
        {
            // BETWEEN includes both ends, so a closing at exactly inicio or fim is returned.
            return FromList(FechoCaixa.SelectList("deleted = 0 AND refPosto = @p0 AND Data BETWEEN @p1 AND @p2", postoID, inicio, fim));
        }
    }

    /// <summary>An entry of a user's account.</summary>
    public class WSMovimento : WSEntity<WSMovimento, QuabeLor.Business.Planos.PlanoCC>
    {
        public DateTime Data { get; set; }
        public string Descricao { get; set; }
        public decimal Valor { get; set; }
        public long refDocumento { get; set; }

        public static List<WSMovimento> GetMovimentos(long utilizadorID, ContaTipos tipoConta, DateTime dataInicio, DateTime dataFim)
        {
            // The arguments fill the placeholders by position: @p0 user, @p1 account type as int,
            // @p2 and @p3 the date range.
            return FromList(QuabeLor.Business.Planos.PlanoCC.SelectList("deleted = 0 AND Data BETWEEN @p2 AND @p3 AND refPlano IN (SELECT ID FROM tblConta WHERE refUtilizador = @p0 AND Tipo = @p1)",
                utilizadorID, (int)tipoConta, dataInicio, dataFim));
        }
    }

    /// <summary>The balances of a user's accounts.</summary>
    public class WSSaldos
    {
        public decimal SaldoNormal { get; set; }
        public decimal SaldoSubsidiado { get; set; }
        public decimal SaldoArtigosApoio { get; set; }
        public decimal SaldoManuais { get; set; }
        public decimal SaldoVisitasEstudo { get; set; }
    }

    /// <summary>A meal booked by a user.</summary>
    public class WSRefeicao : WSEntity<WSRefeicao, Refeicao>
    {
        public long refUtilizador { get; set; }
        public DateTime Data { get; set; }
        public long refPeriodo { get; set; }
        public decimal Valor { get; set; }

        public static List<WSRefeicao> GetByDates(long utilizadorID, DateTime dataInicio, DateTime dataFim)
        {
            // Both ends of the range are included.
            return FromList(Refeicao.SelectList("deleted = 0 AND refUtilizador = @p0 AND Data BETWEEN @p1 AND @p2", utilizadorID, dataInicio, dataFim));
        }

        public static List<WSRefeicao> GetByDates(DateTime dia)
        {
            // Compares with midnight of the day, so a row whose Data holds another time of that
            // day does not match.
            return FromList(Refeicao.SelectList("deleted = 0 AND Data = @p0", dia.Date));
        }

        /// <summary>The day's meals of the users of a level in classes of a cycle.</summary>
        public static List<WSRefeicao> GetByDatesEscalaoCiclo(DateTime dia, long escalaoID, long cicloID)
        {
            // A user counts once even when several of its classes belong to the cycle, because the
            // filter is an IN on user ids.
            return FromList(Refeicao.SelectList("deleted = 0 AND Data = @p0 AND refUtilizador IN (SELECT u.ID FROM tblUtilizador u " +
                "JOIN tblUtilizadorTurma ut ON ut.refUtilizador = u.ID JOIN tblTurma t ON t.ID = ut.refTurma WHERE u.refEscalao = @p1 AND t.refCiclo = @p2)",
                dia.Date, escalaoID, cicloID));
        }
    }

    /// <summary>How many meals a period of the day has.</summary>
    public class WSTotaisRefeicao
    {
        public long refPeriodo { get; set; }
        public string Periodo { get; set; }
        public int Total { get; set; }

        public static List<WSTotaisRefeicao> GetByDia(DateTime dia)
        {
            var list = new List<WSTotaisRefeicao>();
            // The inner join leaves out periods with no meals that day; the rows come in period ID
            // order.
            foreach (System.Data.DataRow r in Sige3AppBase.Database.Select(
                "SELECT p.ID, p.Nome, COUNT(r.ID) FROM tblPeriodo p JOIN tblRefeicao r ON r.refPeriodo = p.ID AND r.deleted = 0 AND r.Data = @p0 GROUP BY p.ID, p.Nome ORDER BY p.ID", dia.Date).Rows)
                list.Add(new WSTotaisRefeicao { refPeriodo = (long)r[0], Periodo = r[1] as string, Total = System.Convert.ToInt32(r[2]) });
            return list;
        }
    }

    public class WSAnoLectivo : WSEntity<WSAnoLectivo, AnoLectivo>
    {
        public WSAnoLectivo() { }

        /// <summary>
        /// Fills the year by copying the matching properties of a.
        /// </summary>
        public WSAnoLectivo(AnoLectivo a)
        {
            QuabeLor.ObjectCopy.CopyProperties(a, this);
        }

        public string Nome { get; set; }
        public DateTime DataInicio { get; set; }
        public DateTime DataFim { get; set; }
    }
}
