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

    public class WSUtilizador : WSEntity<WSUtilizador, Utilizador>
    {
        private WSUtilizadorConfig _config;

        /// <summary>Fills a user's Config (the web app sets it); OnRequestLoadConfig when it is not set.</summary>
        public static Sub<WSUtilizador> LoadConfig;

        public static event Sub<WSUtilizador> OnRequestLoadConfig;

        public WSUtilizador() { }

        public WSUtilizador(Utilizador u)
        {
            QuabeLor.ObjectCopy.CopyProperties(u, this);
            var ual = u.UtilizadorAnoLectivo;
            EstablecimentoID = ual.refEstabelecimento;
            AnolectivoID = ual.refAnoLectivo;
            Escalao = WSEscalao.GetByID(u.refEscalao);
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
                if (_config == null)
                {
                    _config = new WSUtilizadorConfig();
                    (LoadConfig ?? OnRequestLoadConfig)?.Invoke(this);
                }
                return _config;
            }
            set { _config = value; }
        }

        public static explicit operator WSUtilizador(Utilizador u)
        {
            return u == null ? null : new WSUtilizador(u);
        }

        public new static WSUtilizador GetByID(long id)
        {
            return (WSUtilizador)Utilizador.GetByID(id);
        }

        public new static List<WSUtilizador> GetAll()
        {
            return Convert(UtilizadorList.GetAll());
        }

        public static List<WSUtilizador> Convert(List<Utilizador> list)
        {
            return list.ConvertAll(u => new WSUtilizador(u));
        }

        /// <summary>The user of that external id with a process at the establishment.</summary>
        public static WSUtilizador GetByEstablecimentoID(string externalID, long estabelecimentoID)
        {
            var u = Utilizador.GetWhere("ExternalID = @p0 AND deleted = 0 AND ID IN (SELECT refUtilizador FROM tblUtilizadorProcessoEstablecimento WHERE refEstablecimento = @p1)", externalID, estabelecimentoID);
            return (WSUtilizador)u;
        }

        /// <summary>The stored user these values are for: by ID, else by external id, else by process number.</summary>
        public Utilizador GetUserInBD()
        {
            if (ID > 0) return Utilizador.GetByID(ID);
            return Utilizador.GetByExternalID(ExternalID) ?? Utilizador.GetWhere("Processo = @p0 AND deleted = 0", Processo);
        }

        /// <summary>Saves the user and this year's access settings and level.</summary>
        public override Result<long> InsertOrUpdate(bool novo)
        {
            if (!novo && ID == 0)
            {
                var stored = GetUserInBD();
                if (stored != null) ID = stored.ID;
            }
            var r = base.InsertOrUpdate(novo);
            if (r.NotOk) return r;
            var u = Utilizador.GetByID(ID);
            if (Escalao != null && u.refEscalao != Escalao.ID)
            {
                u.refEscalao = Escalao.ID;
                u.Update();
            }
            QuabeLor.ObjectCopy.CopyProperties(this, u, new List<string> { "ID", "deleted" });   // the access settings, onto the year's row
            var ual = u.UtilizadorAnoLectivo;
            if (EstablecimentoID > 0) ual.refEstabelecimento = EstablecimentoID;
            if (Escalao != null) ual.refEscalao = Escalao.ID;
            if (!ual.UpdateOrInsert()) return Result<long>.Error(ual.ErrorMsg());
            return r;
        }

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
            var d = Disciplina.GetByExternalID(disciplina.ExternalID) ?? Disciplina.GetByID(disciplina.ID);
            if (d == null) return Result<bool>.Error("Não existe disciplina com o external ID:" + disciplina.ExternalID);
            var s = QuabeLor.Business.Salas.Sala.GetByExternalID(sala.ExternalID);
            if (s == null)
            {
                var rs = sala.InsertOrUpdate(true);
                if (rs.NotOk) return Result<bool>.Error(rs.Message);
                s = QuabeLor.Business.Salas.Sala.GetByID(rs.Value);
            }
            foreach (var externalid in externalids)
            {
                var t = Turma.GetByExternalID(externalid);
                if (t == null) return Result<bool>.Error("Não existe turma com o external ID:" + externalid);
                var h = new Horario(Sige3AppBase.Database)
                {
                    refTurma = t.ID, refDisciplina = d.ID, DiaSemana = (int)dia,
                    DataInicio = datai.Date, DataFim = dataf.Date, HoraInicio = datai, HoraFim = dataf,
                    ExternalID = externalid + "|" + d.ID + "|" + (int)dia + "|" + datai.ToString("yyyyMMddHHmm")
                };
                var existing = Horario.GetByExternalID(h.ExternalID);
                if (existing != null) h.ID = existing.ID;
                if (!h.UpdateOrInsert()) return Result<bool>.Error(h.ErrorMsg());
                var hs = HorarioSala.SetByHorarioSala(h.ID, s.ID);
                if (hs.NotOk) return Result<bool>.Error(hs.Message);
                var hsp = HorarioSalaProfessor.SetByHorarioSalaProfessor(hs.Value, ProfessorExternalID);
                if (hsp.NotOk) return Result<bool>.Error(hsp.Message);
            }
            return Result<bool>.NewOk(true);
        }
    }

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
            return FromList(Cartao.SelectList("deleted = 0 AND refUtilizador <> 0 AND DataAtribuicao > @p0", data));
        }
    }

    public class WSAno : WSEntity<WSAno, Ano>
    {
        public string Nome { get; set; }
        public string ExternalID { get; set; }

        public static explicit operator WSAno(Ano a)
        {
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
            return FromList(Horario.SelectList("deleted = 0 AND COALESCE(ExternalID, '') <> ''"));
        }

        public static List<WSHorario> GetAlllWithoutExternalID()
        {
            return FromList(Horario.SelectList("deleted = 0 AND COALESCE(ExternalID, '') = ''"));
        }

        public static List<WSHorario> Convert(List<Horario> horarios)
        {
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
