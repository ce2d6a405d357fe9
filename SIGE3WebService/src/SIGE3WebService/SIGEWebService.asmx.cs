/*
 * ASMX web service that lets outside systems read and change data in the school card and accounts
 * system: cash closings, account movements, meals, balances, sales totals, cards, fines, group
 * membership, and student and class records. Most methods pass straight through to static helpers
 * on the WS* data classes, business entities or the database's PropertiesProvider. Many of them,
 * mainly those that change data, first write a line to the "webService" custom log with a
 * time-of-day stamp and the call's arguments. Entities built here get the shared
 * Sige3AppBase.Database, and the lookups by ID or ExternalID return null when nothing matches,
 * which the methods turn into error results or null.
 */
using System;
using System.Collections.Generic;
using System.Web.SessionState;
using QuabeLor;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Business.Utilizadores.Contas;
using QuabeLor.Data;
using System.Web;
using System.Web.Services;
using QuabeLor.WebServices;
using QuabeLor.WebServices.DataClasses;
using QuabeLor.Business;
using QuabeLor.Business.Cartoes;
using QuabeLor.Business.Entidades;
using QuabeLor.Business.Turmas;
using QuabeLor.Types;
using QuabeLor.Types.Enums;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;
using SIGEWebService.DataClasses;
using QuabeLor.Applications;
using QuabeLor.Types.Enums2;
using QuabeLor.Business.Utilizadores.Grupos;
using NLog;
using System.Web.UI;

namespace SIGE3WebService
{
    public partial class SIGE3WebService : System.Web.Services.WebService
    {
        [WebMethod]
        public List<WSFechoCaixa> GetFechoCaixaByDatasPosto(DateTime inicio, DateTime fim, long PostoID)
        {
            // Passes the date range and posto straight to the data class and returns its list
            // unchanged.
            return WSFechoCaixa.GetByDatasPosto(inicio, fim, PostoID);
        }

        [WebMethod]
        public List<WSMovimento> GetMovimentos(long UtilizadorID, ContaTipos tipoConta, DateTime DataInicio, DateTime DataFim)
        {
            // The account type picks which of the user's accounts the movements come from.
            return WSMovimento.GetMovimentos(UtilizadorID,tipoConta,DataInicio,DataFim);
        }

        [WebMethod]
        public List<WSCartao> GetCartoesAtivosComUtilizadorAtualizadosDepoisDe(DateTime data)
        {
            try
            {
                // The list is bound to the application database; the Select call below fills it in
                // place, and ConvertAll then wraps each card for the service.
                var l = new CartaoList(Sige3AppBase.Database);
                l.SelectActivosComUtilizadorAtualizadosDepoisDe(data);
                return l.ConvertAll(p => new WSCartao(p));
            }
            catch (Exception e)
            {
                // A bare throw rethrows the same exception with its stack trace after logging, so
                // the caller still gets the SOAP fault.
                Log.Error("GetCartoesAtivosComUtilizadorAtualizadosDepoisDe", e);
                throw;
            }
        }

        [WebMethod]
        public Result AtribuirSerialByExternalID(string serial, string externalID)
        {
            // The timestamp has only hours, minutes and seconds, so log lines from different days
            // can only be told apart by the log file itself.
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; AtribuirSerialByExternalID; "
                + serial + ", " + externalID);
            try
            {
                // The user is found by the external system's ID, not by the internal ID used by
                // most other methods here.
                var u = Utilizador.GetByExternalID(externalID);
                if (u == null)
                {
                    Log.Error("AtribuirSerial:Não existe utilizadorcom o externalID=" + externalID);
                    return Result.Error("Não existe utilizador com o externalID=" + externalID);
                }
                // If the user already has a card, only its serial is overwritten and the card is
                // updated; no new card is made.
                if (u.Cartao != null)
                {
                    u.Cartao.Serial = serial;
                    if (!u.Cartao.Update()) return Result.Error(u.Cartao.ErrorMsg());
                }
                else
                {
                    // With no card, a new one is built; its card number is taken from the user's
                    // Processo.
                    Cartao cc = new Cartao(Sige3AppBase.Database);
                    cc.CardNumber = u.Processo;
                    cc.Serial = serial;
                    cc.Tipo = CartaoTipo.Default;
                    cc.Estado = CartaoEstados.EmPosse;
                    cc.refEstablecimento = Establecimento.GetDefaultEntidade();
                    cc.DataEmissao = Sige3AppBase.Now;
                    // The validity is the emission time plus ValidadeCartoes years from the
                    // parameters; a value of 3 makes the card expire three years after it is
                    // issued.
                    cc.DataValidade = Sige3AppBase.Now.AddYears(MioApplication.Params.ValidadeCartoes);
                    // Insert returns a number, and any value of zero or below is treated as a
                    // failed insert.
                    var erro = cc.Insert();
                    if (erro <= 0)
                    {
                        Log.Error("AtribuirSerial erro:" + cc.ErrorMsg());
                        return Result.Error(cc.ErrorMsg());
                    }
                    else
                    {
                        // Atribuir runs only after a successful insert, so the card being linked
                        // to the user is the one just saved.
                        if (!cc.Atribuir(u)) return Result.Error("Erro ao atribuir o cartão.");
                    }
                }
                return Result.NewOk();
            }
            catch (Exception e)
            {
                Log.Error("AtribuirSerial:serial=" + serial + ",externalID=" + externalID, e);
                throw;
            }
        }

        [WebMethod]
        public WSSaldos GetSaldosByExternal(string externalID)
        {
            try
            {
                // An unknown ExternalID gives a null reply here, not an error Result as in
                // AtribuirSerialByExternalID.
                var u = Utilizador.GetByExternalID(externalID);
                if (u == null)
                {
                    Log.Error("GetSaldosByExternal:Não existe utilizador com o externalID:" + externalID);
                    return null;
                }
                // Each balance is 0 when that account type is missing, so a user with only a
                // normal account gets SaldoNormal and four zeros; GetConta is called twice for
                // each account type, once for the test and once for the value.
                return new WSSaldos()
                {
                    SaldoNormal = (u.Conta==null?0:u.Conta.Saldo),
                    SaldoSubsidiado = (u.GetConta(ContaTipos.AlunoComSubsidio) == null ? 0 : u.GetConta(ContaTipos.AlunoComSubsidio).Saldo),
                    SaldoArtigosApoio = (u.GetConta(ContaTipos.AlunoDepositoArtigos) == null ? 0 : u.GetConta(ContaTipos.AlunoDepositoArtigos).Saldo),
                    SaldoManuais = (u.GetConta(ContaTipos.AlunoDepositoManuais) == null ? 0 : u.GetConta(ContaTipos.AlunoDepositoManuais).Saldo),
                    SaldoVisitasEstudo = (u.GetConta(ContaTipos.AlunoDepositoVisitaEstudo) == null ? 0 : u.GetConta(ContaTipos.AlunoDepositoVisitaEstudo).Saldo),
                };
            }
            catch (Exception e)
            {
                Log.Error("GetSaldosByExternal", e);
                throw;
            }
        }

        [WebMethod]
        public List<WSRefeicao> GetRefeicoes(long UtilizadorID, DateTime DataInicio, DateTime DataFim)
        {
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetRefeicoes; "
                + UtilizadorID.ToString() + ", " + DataInicio.ToString() + ", " + DataFim.ToString());
            // The user ID is passed on with both dates as given, times of day included.
            return WSRefeicao.GetByDates(UtilizadorID, DataInicio, DataFim);
        }

        [WebMethod]
        public List<WSRefeicao> GetRefeicoes2(DateTime Data)
        {
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetRefeicoes2; "
                + Data.ToString());
            // Data.Date sets the time to midnight, so any time of day sent by the caller is
            // dropped before the lookup.
            return WSRefeicao.GetByDates(Data.Date);
        }

        [WebMethod]
        public List<WSRefeicao> GetRefeicoesByDias(DateTime Data)
        {
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetRefeicoesByDias; "
                + Data.ToString());
            // Does the same as GetRefeicoes2: the same logging and the same GetByDates call on the
            // date part.
            return WSRefeicao.GetByDates(Data.Date);
        }

        [WebMethod]
        public List<WSTotaisRefeicao> GetTotaisRefeicoesByDia(DateTime Data)
        {
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetTotaisRefeicoesByDia; "
                + Data.ToString());
            // Like the meal lists, the totals are taken for the date part only.
            return WSTotaisRefeicao.GetByDia(Data.Date);
        }

        [WebMethod]
        public List<WSRefeicao> GetByDatesEscalaoCiclo(DateTime Data, long idEscalao, long idCiclo)
        {
            // Here Data is passed with its time part, unlike GetRefeicoes2 and GetRefeicoesByDias,
            // and filtered by escalão and ciclo IDs.
            return WSRefeicao.GetByDatesEscalaoCiclo(Data, idEscalao, idCiclo);
        }

        [WebMethod]
        public Result<bool> SetSaldoSubsidio(long UtilizadorID, decimal valor)
        {
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SetSaldoSubsidio; "
                + UtilizadorID.ToString() + ", " + valor.ToString());
            // The shared SetSaldo helper is fixed to the subsidised account type; SetSaldoManuais
            // and SetSaldoVisitasEstudo do the same for their own account types.
            return WSUtilizador.SetSaldo(UtilizadorID, ContaTipos.AlunoComSubsidio, valor);
        }

        [WebMethod]
        public Result<bool> RetornarSaldoSubsidio(long UtilizadorID)
        {
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; RetornarSaldoSubsidio; "
                + UtilizadorID.ToString());
            // RetornarSaldo is given the same account type that SetSaldoSubsidio writes.
            return WSUtilizador.RetornarSaldo(UtilizadorID, ContaTipos.AlunoComSubsidio);
        }

        [WebMethod]
        public Result<bool> SetSaldoManuais(long UtilizadorID, decimal valor)
        {
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SetSaldoManuais; "
                + UtilizadorID.ToString() + ", " + valor.ToString());
            return WSUtilizador.SetSaldo(UtilizadorID, ContaTipos.AlunoDepositoManuais, valor);
        }

        [WebMethod]
        public Result<bool> SetSaldoVisitasEstudo(long UtilizadorID, decimal valor)
        {
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SetSaldoVisitasEstudo; "
                + UtilizadorID.ToString() + ", " + valor.ToString());
            return WSUtilizador.SetSaldo(UtilizadorID, ContaTipos.AlunoDepositoVisitaEstudo, valor);
        }

        [WebMethod]
        public List<WSAnoLectivo> GetAnosLectivos()
        {
            // Every academic year in the database is mapped to its service form, with no filter.
            return QuabeLor.Business.NotasFaltas.AnoLectivoList.SelectAll(Sige3AppBase.Database).ConvertAll(p => new WSAnoLectivo(p));
        }

        [WebMethod]
        public Result<bool> RetornarSaldoManuais(long UtilizadorID)
        {
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; RetornarSaldoManuais; "
                + UtilizadorID.ToString());
            // RetornarSaldo is given the same account type that SetSaldoManuais writes.
            return WSUtilizador.RetornarSaldo(UtilizadorID, ContaTipos.AlunoDepositoManuais);
        }

        [WebMethod]
        public decimal GetVendasNormaisByPostoData(long PostoID, DateTime data)
        {
            // The figure for the posto and date comes straight from the database's
            // PropertiesProvider; the three methods below read their own figures the same way.
            return Sige3AppBase.Database.PropertiesProvider.VendasNormaisByPostoData(PostoID, data);
        }

        [WebMethod]
        public decimal GetVendasSubsidiadasByPostoData(long PostoID, DateTime data)
        {
            return Sige3AppBase.Database.PropertiesProvider.VendasSubsidiadasByPostoData(PostoID, data);
        }

        [WebMethod]
        public decimal GetVendasRefeicoesByPostoData(long PostoID, DateTime data)
        {
            return Sige3AppBase.Database.PropertiesProvider.VendasRefeicoesByPostoData(PostoID, data);
        }

        [WebMethod]
        public decimal GetMultasRefeicoesByPostoData(long PostoID, DateTime data)
        {
            return Sige3AppBase.Database.PropertiesProvider.MultasRefeicoesByPostoData(PostoID, data);
        }

        [WebMethod]
        public Result<bool> Multa(long UtilizadorID, decimal Valor, string descricao)
        {
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; Multa; "
                + UtilizadorID.ToString() + ", " + Valor.ToString() + ", " + descricao);
            // The user is looked up by internal ID; a miss gives an error Result, not an
            // exception.
            var u = WSUtilizador.GetByID(UtilizadorID);
            if (u == null) return Result<bool>.Error("Não exsite utilizador com o id " + UtilizadorID.ToString());
            // Multar gets the amount and description and its Result is returned as it is.
            return u.Multar(Valor, descricao);
        }

        [WebMethod]
        public Result<bool> Venda(int Processo, decimal Valor, string descricao)
        {
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; Venda; "
                + Processo.ToString() + ", " + Valor.ToString() + ", " + descricao);
            // Only users of type Aluno are looked up by process number; a null result passes
            // through the cast, so the null check below still works.
            var u = (WSUtilizador)Utilizador.GetByProcessoTipo(Processo, (int)UtilizadorTipos.Aluno); // serve para os alunos
            if (u == null) return Result<bool>.Error("Não exsite utilizador com o processo " + Processo.ToString());
            // The sale is recorded through Multar, the same call used by Multa.
            return u.Multar(Valor, descricao);
        }

        [WebMethod]
        public Result<bool> VendaTipo(int Processo, decimal Valor, string descricao, UtilizadorTipos utipo)
        {
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; VendaTipo; "
                + Processo.ToString() + ", " + Valor.ToString() + ", " + descricao + ", " + utipo.ToString());
            // Same as Venda, but the user type comes from the caller, so process numbers can be
            // looked up for types other than Aluno.
            var u = (WSUtilizador)Utilizador.GetByProcessoTipo(Processo, (int)utipo);
            if (u == null) return Result<bool>.Error("Não exsite utilizador com o processo " + Processo.ToString());
            return u.Multar(Valor, descricao);
        }

        [WebMethod]
        public Result<bool> AddGroupToUser(long UtilizadorID, long GrupoID)
        {
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; AddGroupToUser; "
                + UtilizadorID.ToString() + ", " + GrupoID.ToString());
            // Both the user and the group must exist before the membership changes; the first one
            // missing ends the call with its own error.
            var u = Utilizador.GetByID(UtilizadorID);
            if (u == null) return Result<bool>.Error("Não exsite utilizador com o id " + UtilizadorID.ToString());

            var g = UtilizadorGrupo.GetByID(Sige3AppBase.Database, GrupoID);
            if (g == null) return Result<bool>.Error("Não exsite grupo com o id " + GrupoID.ToString());
            u.Grupos.AddGrupo(g);
            // Ok(true) is returned once both lookups succeed; the result of AddGrupo is not
            // checked.
            return Result<bool>.NewOk(true);
        }

        [WebMethod]
        public Result<bool> RemoveGroupFromUser(long UtilizadorID, long GrupoID)
        {
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; RemoveGroupFromUser; "
                + UtilizadorID.ToString() + ", " + GrupoID.ToString());
            var u = Utilizador.GetByID(UtilizadorID);
            if (u == null) return Result<bool>.Error("Não exsite utilizador com o id " + UtilizadorID.ToString());

            var g = UtilizadorGrupo.GetByID(Sige3AppBase.Database, GrupoID);
            if (g == null) return Result<bool>.Error("Não exsite grupo com o id " + GrupoID.ToString());
            // Same checks as AddGroupToUser, followed by removal; the result of RemoveGrupo is not
            // checked either.
            u.Grupos.RemoveGrupo(g);
            return Result<bool>.NewOk(true);
        }

        [WebMethod]
        public List<WSAno> GetAllAnoWithExternalID()
        {
            var l = WSAno.GetAll();
            // Removes entries whose ExternalID is null or empty. The "Without" method below keeps
            // only those, so between them the two calls cover every year returned by GetAll.
            l.RemoveAll(p => string.IsNullOrEmpty(p.ExternalID));
            return l;
        }

        [WebMethod]
        public List<WSAno> GetAllAnoWithoutExternalID()
        {
            var l = WSAno.GetAll();
            l.RemoveAll(p => !string.IsNullOrEmpty(p.ExternalID));
            return l;
        }

        [WebMethod]
        public List<DataClasses.WSEstablecimento> GetAllEstablecimento()
        {
            // Returns the data class's full list, with no ExternalID filter.
            return DataClasses.WSEstablecimento.GetAll();
        }

        [WebMethod]
        public List<WSCiclo> GetAllCicloWithExternalID()
        {
            var l = WSCiclo.GetAll();
            // Same split as the Ano methods: this one keeps ciclos that have an ExternalID, and
            // the next one keeps those without.
            l.RemoveAll(p => string.IsNullOrEmpty(p.ExternalID));
            return l;
        }

        [WebMethod]
        public List<WSCiclo> GetAllCicloWithoutExternalID()
        {
            var l = WSCiclo.GetAll();
            l.RemoveAll(p => !string.IsNullOrEmpty(p.ExternalID));
            return l;
        }

        [WebMethod]
        public Result SalvarAluno(string ExternalID, string Nome, int Processo, DateTime dataNascimento,
            string NIF, string Sexo, string Morada, int CodigoPostal, int CodigoPostalExtensao, string localidade
            , bool SaidaLivre, bool SaidaUltimoTempo, bool SaidaAlmoco, long IDEscalao, int Ano, int TipoEnsino
            , string NomeTurma, int IDMISIEscola)
        {
            // Every argument, including name, NIF and address, is written to the custom log line.
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarAluno; "
                + ExternalID + ", " + Nome + ", " + Processo.ToString() + ", " + dataNascimento.ToString()
                + ", " + NIF + ", " + Sexo + ", " + Morada + ", " + CodigoPostal.ToString() + ", " + CodigoPostalExtensao.ToString()
                + ", " + localidade + ", " + SaidaLivre.ToString() + ", " + SaidaUltimoTempo.ToString() + ", " + SaidaAlmoco.ToString()
                + ", " + IDEscalao.ToString() + ", " + Ano.ToString() + ", " + TipoEnsino.ToString() + ", " + NomeTurma
                + ", " + IDMISIEscola.ToString());
            // uOld is read before any field is changed and is passed with the edited u to the
            // access log at the end; it is null when the student is new.
            var uOld = Utilizador.GetByExternalID(ExternalID);
            // Upsert by ExternalID: an existing user is updated in place, otherwise a new one is
            // built.
            var u = Utilizador.GetByExternalID(ExternalID);
            if (u == null) u = new Utilizador(Sige3AppBase.Database);
            u.ExternalID = ExternalID;
            u.Nome = Nome;
            u.NomeCompleto = Nome;
            u.Processo = Processo;
            u.DataNascimento = dataNascimento;
            u.NContribuinte = NIF;
            // Only the exact string "M" maps to male; anything else, including "m", empty or null,
            // is stored as female.
            u.Sexo = Sexo == "M" ? Sexos.Masculino : Sexos.Feminino;
            u.Morada = Morada;
            u.UtilizadorAnoLectivo.AcessoLivre = SaidaLivre;
            u.UtilizadorAnoLectivo.AcessoUltimoTempo = SaidaUltimoTempo;
            u.UtilizadorAnoLectivo.AcessoAlmoco = SaidaAlmoco;
			// When the SyncNaoAlteraEscalao integration setting is on, the incoming escalão is
			// ignored and the stored one is kept.
			if (!MioApplication.SIGE.Params.Integracoes.SyncNaoAlteraEscalao) u.refEscalao = IDEscalao;
            // The user is saved before the group and class changes below, which work on the saved
            // record.
            u.UpdateOrInsert();
            // The student is always put in the Alunos-type group.
            u.Grupos.AddGrupo(UtilizadorGrupo.GetGrupoByTipo(Sige3AppBase.Database, UtilizadorGrupoTipos.Alunos));

            // All current classes are removed first, so after the call the student is in only the
            // one class added below.
            u.Turmas.RemoveTurmas(true);
            // The class is found by year number as text and class name; Ano 7 with NomeTurma "A"
            // searches for ("7", "A").
            var t = Turma.GetByAnoNome(Sige3AppBase.Database, Ano.ToString(), NomeTurma);
            // The postal code fields are set after the first save, so they reach storage only
            // through the DoUpdateOrInsert at the end.
            u.CodigoPostal = CodigoPostal.ToString();
            u.CodigoPostalDesignacao = localidade;
            u.CodigoPostalExtencao = CodigoPostalExtensao.ToString();
            // A missing class is created, together with its year if that year does not exist yet.
            if (t == null)
            {
                t = new Turma(Sige3AppBase.Database);
                var ano = QuabeLor.Business.NotasFaltas.AnoList.GetByNome(Ano.ToString());
                if (ano == null)
                {
                    ano = new QuabeLor.Business.NotasFaltas.Ano(Sige3AppBase.Database);
                    ano.Nome = Ano.ToString();
                    ano.Insert();
                }
                t.Ano = ano;
                t.Nome = NomeTurma;
                var estb = Establecimento.GetByIDMISI(IDMISIEscola);
                // If no establishment has this MISI ID, the new class keeps no establishment
                // reference.
                if (estb != null) t.refEstablecimento = estb.ID;
                // TipoEnsino 1 to 4 picks a regime by name; any other value leaves the class's
                // regime unset.
                switch (TipoEnsino)
                {
                    case 1: t.refRegime = QuabeLor.Business.RegimeEnsinos.RegimeEnsino.GetIDByNome("Normal"); break;
                    case 2: t.refRegime = QuabeLor.Business.RegimeEnsinos.RegimeEnsino.GetIDByNome("Secundário"); break;
                    case 3: t.refRegime = QuabeLor.Business.RegimeEnsinos.RegimeEnsino.GetIDByNome("EFA"); break;
                    case 4: t.refRegime = QuabeLor.Business.RegimeEnsinos.RegimeEnsino.GetIDByNome("Profissional"); break;
                }
                t.Insert();
            }
            u.Turmas.AddTurma(t);
            BusinessLayer.ViewModels.RegistoAcessoInformacaoHelper.LogCreateOrUpdate(uOld, u);
            // The final DoUpdateOrInsert saves the fields set after the first save and turns the
            // result into the reply.
            return Result.DoUpdateOrInsert(u);
        }

        [WebMethod]
        public List<WSDisciplina> GetAllDisciplinaWithExternalID()
        {
            var l = WSDisciplina.GetAll();
            // Disciplinas with an ExternalID are kept here; the next method returns the rest.
            l.RemoveAll(p => string.IsNullOrEmpty(p.ExternalID));
            return l;
        }

        [WebMethod]
        public List<WSDisciplina> GetAllDisciplinaWithoutExternalID()
        {
            var l = WSDisciplina.GetAll();
            l.RemoveAll(p => !string.IsNullOrEmpty(p.ExternalID));
            return l;
        }

        [WebMethod]
        public bool PassarTodasParaSemTurma()
        {
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; PassarTodasParaSemTurma");
            // Loads every user and clears each one's classes in turn; the true result is returned
            // whenever the loop finishes, and an exception stops the loop part way through.
            var l = UtilizadorList.GetAll();
            foreach (var u in l)
            {
                u.Turmas.RemoveTurmas(true);
            }
            return true;
        }
    }
}
