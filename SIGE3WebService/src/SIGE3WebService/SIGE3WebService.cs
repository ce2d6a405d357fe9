/*
 * Exposes school data (users, groups, cards, classes, timetables, rooms, products and reference
 * lists) as ASP.NET XML web methods on a partial WebService class. Most read methods hand straight
 * off to static GetAll or GetByID helpers on the WS data classes and return their result
 * unchanged. Write methods first log the request to the "webService" log file, then check their
 * inputs, and report failure as a Result error message rather than an exception. Reads of personal
 * user data also write an access record through RegistoAcessoInformacaoHelper.Log, naming
 * tblUtilizador. Database work goes through the shared Sige3AppBase.Database or business classes
 * that use it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Web;
using System.Web.Services;
using BusinessLayer.ViewModels;
using SIGEWebService;
using SIGEWebService.DataClasses;
using QuabeLor;
using QuabeLor.Applications;
using QuabeLor.Business.Cartoes;
using QuabeLor.Business.Produtos;
using QuabeLor.Business.Turmas;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Business.Utilizadores.Grupos;
using QuabeLor.Business.Utilizadores.Horarios;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;
using QuabeLor.Exceptions;
using QuabeLor.Sige3.Business;
using QuabeLor.Types;
using QuabeLor.Types.Enums2;
using Newtonsoft.Json;
using WSAcessoSala = QuabeLor.WebServices.DataClasses.WSAcessoSala;
using WSSala = QuabeLor.WebServices.DataClasses.WSSala;
using NLog;

namespace SIGE3WebService
{
    public partial class SIGE3WebService : System.Web.Services.WebService
    {
        #region Utilizador

        /// <summary>
        /// Creates or updates a user from the caller's WSUtilizador; Novo is passed through to
        /// InsertOrUpdate to choose between the two. A change of type for an existing user is
        /// refused before anything is written.
        /// </summary>
        [WebMethod]
        public Result<long> SalvarUtilzador(WSUtilizador utilizador, bool Novo)
        {
            // The request is serialized to JSON only for the log file; a serialization or logging
            // failure is logged and swallowed, so it never blocks the save.
            try
            {
                var str = JsonConvert.SerializeObject(utilizador);
                Sige3AppBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarUtilzador: " + str);
            }
            catch (Exception ex)
            {
                Sige3AppBase.Log(ex);
            }
            Sige3AppBase.Log("A salvar utilizador " + utilizador?.Processo, EventLogEntryType.Warning);
            // A Tipo of -1000 is rewritten to -8 before the null check and the type comparison, so
            // an incoming -1000 is compared and stored as -8.
            if (utilizador != null && utilizador.Tipo == (UtilizadorTipos)(-1000))
                utilizador.Tipo = (UtilizadorTipos)(-8);

            // Null is rejected here, after the logging above, which uses null-safe access and so
            // runs even for a null user.
            LogicalException.CheckNull(utilizador, "utilizador");

            // GetUserInBD returns the stored user or null; null means no stored record, so the
            // type-change guard below is skipped.
            var u = utilizador.GetUserInBD();
            if (u != null && utilizador != null && u.Tipo != utilizador.Tipo)
            {
                return Result<long>.Error("Alteração do tipo de utilizador não é permitida");
            }
            // The Result from InsertOrUpdate, success or error, is what the caller receives.
            var r=utilizador.InsertOrUpdate(Novo);
            Sige3AppBase.Log("A salvar utilizador OK " + utilizador.Processo, EventLogEntryType.Warning);
            // The audit entry is written only on success, and its action is chosen from the ID as
            // it reads after the save: 0 logs "Criar", anything else logs "Alterar".
            if (r.Ok) RegistoAcessoInformacaoHelper.Log("Utilizador:" + utilizador.ID, utilizador.ID == 0 ? "Criar" : "Alterar", "tblUtilizador");
            return r;
        }

        /// <summary>
        /// Copies the access and exit flags and the two date settings from the application settings
        /// into ut.Config, one field at a time. The caller must pass a non-null user whose Config
        /// is already set. The numbered LC log lines show how far the copy got.
        /// </summary>
        public static void LoadConfig(WSUtilizador ut)
        {
            MioApplicationBase.Log("LC1");
            var config = Properties.Settings.Default;
            MioApplicationBase.Log("LC2");
            ut.Config.HorarioTurma = config.HorarioTurma;
            MioApplicationBase.Log("LC3");
            ut.Config.AcessoEscolar = config.AcessoEscolar;
            MioApplicationBase.Log("LC4");
            ut.Config.AutorizaSaidaAlmoco= config.AutorizaSaidaAlmoco;
            MioApplicationBase.Log("LC5");
            ut.Config.SaidaAcompanhado = config.SaidaAcompanhado;
            MioApplicationBase.Log("LC6");
            ut.Config.SaidaIntervalos = config.SaidaIntervalos;
            MioApplicationBase.Log("LC7");
            ut.Config.SaidaLivre = config.SaidaLivre;
            MioApplicationBase.Log("LC8");
            ut.Config.SaidaFuros = config.SaidaFuros;
            MioApplicationBase.Log("LC9");
            ut.Config.SaidaUltimoTempo = config.SaidaUltimoTempo;
            MioApplicationBase.Log("LC10");
            ut.Config.DataIncricao = config.DataIncricao;
            MioApplicationBase.Log("LC11");
            ut.Config.DataNascimento= config.DataNascimento;
            MioApplicationBase.Log("LC12");
        }

        /// <summary>
        /// Saves a user group by delegating to WSUtilizadorGrupo.InsertOrUpdate. It does exactly
        /// the same work as SalvarUtilizadorGrupo; only the name in the log line differs.
        /// </summary>
        [WebMethod]
        public Result<long> SalvarGrupo(DataClasses.WSUtilizadorGrupo grupo, bool Novo)
        {
            try
            {
                var str = JsonConvert.SerializeObject(grupo);
                Sige3AppBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarGrupo: " + str);
            }
            catch (Exception ex)
            {
                Sige3AppBase.Log(ex);
            }
            // As in SalvarUtilzador, logging runs first and the null check comes after it.
            LogicalException.CheckNull(grupo, "grupo");
            return grupo.InsertOrUpdate(Novo);
        }

        [WebMethod]
        public Result<long> SalvarUtilizadorGrupo(DataClasses.WSUtilizadorGrupo grupo, bool Novo)
        {
            try
            {
                var str = JsonConvert.SerializeObject(grupo);
                Sige3AppBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarUtilizadorGrupo: " + str);
            }
            catch (Exception ex)
            {
                Sige3AppBase.Log(ex);
            }
            LogicalException.CheckNull(grupo, "grupo");
            return grupo.InsertOrUpdate(Novo);
        }

        #endregion Utilizador

        #region cartoes
        /// <summary>
        /// Returns the cards that WSCartao.SelectAtribuidosAfterDate finds for the given date.
        /// </summary>
        [WebMethod]
        public List<WSCartao> SelectCartoesActibuidosAfterDate(DateTime data)
        {
            return WSCartao.SelectAtribuidosAfterDate(data);
        }

        #endregion cartoes

        #region Anos

        [WebMethod]
        public List<WSAno> GetAllAno()
        {
            return WSAno.GetAll();
        }

        #endregion Anos

        #region Produtos

        [WebMethod]
        public List<DataClasses.WSProduto> GetAllProduto()
        {
           return DataClasses.WSProduto.GetAll();
        }

        #endregion Produtos
        #region Utilizador


        /// <summary>
        /// Looks up a card by its serial and returns its user only if the card has a user and is in
        /// the Normal state. For any other state, or a card with no user, it returns null and
        /// writes no audit entry.
        /// </summary>
        [WebMethod]
        public WSUtilizador GetUtilizadorBySerial(string serial)
        {
            var c = Cartao.GetBySerial(serial);
            // A blocked or otherwise non-Normal card yields null even when a user is attached to
            // it.
            if (c.Utilizador == null || c.Estado != CartaoEstados.Normal) return null;
            RegistoAcessoInformacaoHelper.Log("Utilizador serial:" + serial, "Read", "tblUtilizador");
            return new WSUtilizador(c.Utilizador);
        }

        /// <summary>
        /// Returns the raw photo bytes of the user owning the card with this serial.
        /// </summary>
        [WebMethod]
        public byte[] GetImagemUtilizador(string Serial)
        {
            var c = Cartao.GetBySerial(Serial);
            // Null is returned when the card has no user, is not in the Normal state, or its user
            // has no Imagem; the audit entry is written only when bytes are returned.
            if (!(c.Utilizador != null && c.Estado == QuabeLor.Types.Enums2.CartaoEstados.Normal) || c.Utilizador.Imagem == null)
                return null;
            RegistoAcessoInformacaoHelper.Log("Imagem Utilizador serial:" + Serial, "Read", "tblUtilizador");
            return c.Utilizador.Imagem.Foto.Foto;
        }

        #endregion Utilizador
        #region Ciclos
        [WebMethod]
        public List<WSCiclo> GetAllCiclo()
        {
            return WSCiclo.GetAll();
        }

        #endregion Ciclos
        #region Zonas
        [WebMethod]
        public List<QuabeLor.WebServices.DataClasses.WSZona> GetAllZonas()
        {
            return QuabeLor.WebServices.DataClasses.WSZona.GetAll();
        }
        #endregion
        #region RegimeEnsino

        [WebMethod]
        public List<DataClasses.WSRegimeEnsino> GetAllRegimeEnsino()
        {
            return DataClasses.WSRegimeEnsino.GetAll();
        }

        #endregion RegimeEnsino

        #region Disciplinas

        [WebMethod]
        public List<WSDisciplina> GetAllDisciplina()
        {
            return WSDisciplina.GetAll();
        }

        #endregion Disciplinas

        #region Escalao

        [WebMethod]
        public List<WSEscalao> GetAllEscalao()
        {
            return WSEscalao.GetAll();
        }

        #endregion Escalao

        #region Familias

        [WebMethod]
        public List<DataClasses.WSFamilia> GetAllFamilia()
        {
            return DataClasses.WSFamilia.GetAll();
        }

        #endregion Familias

        #region Posto

        [WebMethod]
        public List<QuabeLor.WebServices.DataClasses.WSPosto> GetAllPosto()
        {
            return QuabeLor.WebServices.DataClasses.WSPosto.GetAll();
        }

        #endregion Posto

        #region Horario

        [WebMethod]
        public List<WSHorario> GetAllHorario()
        {
            return WSHorario.GetAll();
        }

        #endregion Horario

        #region Sala

        [WebMethod]
        public List<WSSala> GetAllSala()
        {
            return WSSala.GetAll();
        }

        #endregion Sala

        #region Turmas

        [WebMethod]
        public List<WSTurma> GetAllTurma()
        {
            return WSTurma.GetAll();
        }

        #endregion Turmas

        #region Acesso


        /// <summary>
        /// Returns a user's access records between inicio and fim, looking the user up by external
        /// ID first. Any exception is logged with its message and then rethrown to the caller.
        /// </summary>
        [WebMethod]
        public List<DataClasses.WSUtilizadorAcesso> GetAcessosByExternalIDEntreDatas(string externalID, DateTime inicio, DateTime fim)
        {
            try
            {
                QuabeLor.Business.Utilizadores.Utilizador u = QuabeLor.Business.Utilizadores.Utilizador.GetByExternalID(externalID);
                if (u == null)
                {
                    Log.Error("GetAcessosByExternalIDEntreDatas:Não existe utilizador com este externalID");
                }
                return DataClasses.WSUtilizadorAcesso.GetByExternalIDEntreDatas(u, inicio, fim);
            }
            catch (Exception ex)
            {
                Log.Error("GetAcessosByExternalIDEntreDatas:" + ex.Message);
                throw;
            }
        }

        #endregion Acesso
        #region Utilizadores
        /// <summary>
        /// Returns every user; one audit entry is written for the whole read, not one per user.
        /// </summary>
        [WebMethod]
        public List<WSUtilizador> GetAllUtilizador()
        {
            RegistoAcessoInformacaoHelper.Log("Utilizador", "Read", "tblUtilizador");

            return WSUtilizador.GetAll();
        }

        /// <summary>
        /// Like GetAllUtilizador but returns the lighter WSSimpleUser form; the audit entry is the
        /// same.
        /// </summary>
        [WebMethod]
        public List<DataClasses.WSSimpleUser> GetAllUtilizadorInfo()
        {
            RegistoAcessoInformacaoHelper.Log("Utilizador", "Read", "tblUtilizador");
            return DataClasses.WSSimpleUser.GetAll();
        }

        [WebMethod]
        public List<DataClasses.WSUtilizadorGrupo> GetAllGrupo()
        {
            return DataClasses.WSUtilizadorGrupo.GetAll();
        }

        /// <summary>
        /// Same query as GetAllGrupo; both names are exposed to callers.
        /// </summary>
        [WebMethod]
        public List<DataClasses.WSUtilizadorGrupo> GetAllUtilizadorGrupo()
        {
            return DataClasses.WSUtilizadorGrupo.GetAll();
        }

        #endregion

        #region Refeitorio

        [WebMethod]
        public List<WSRefeitorio> GetAllRefeitorio()
        {
            return WSRefeitorio.GetAll();
        }

        #endregion Refeitorio

        #region GetByID

        /// <summary>
        /// The GetByID methods in this region pass the id to the data class and return what it
        /// gives back, so a missing id gives whatever that class returns for no match.
        /// </summary>
        [WebMethod]
        public WSAno GetAno(long id)
        {
            return WSAno.GetByID(id);
        }

        [WebMethod]
        public WSCiclo GetCiclo(long id)
        {
            return WSCiclo.GetByID(id);
        }

        [WebMethod]
        public WSDisciplina GetDisciplina(long id)
        {
            return WSDisciplina.GetByID(id);
        }

        [WebMethod]
        public WSEscalao GetEscalao(long id)
        {
            return WSEscalao.GetByID(id);
        }

        [WebMethod]
        public WSHorario GetHorario(long id)
        {
            return WSHorario.GetByID(id);
        }

        [WebMethod]
        public WSSala GetSala(long id)
        {
            return WSSala.GetByID(id);
        }

        [WebMethod]
        public WSSala GetSalaByExternalID(string externalid)
        {
            return WSSala.GetByExternalID(externalid);
        }

        [WebMethod]
        public DataClasses.WSUtilizadorGrupo GetUtilizadorGrupo(long id)
        {
            return DataClasses.WSUtilizadorGrupo.GetByID(id);
        }

        [WebMethod]
        public WSTurma GetTurma(long id)
        {
            return WSTurma.GetByID(id);
        }

        [WebMethod]
        public DataClasses.WSProduto GetProduto(long id)
        {
            return DataClasses.WSProduto.GetByID(id);
        }

        /// <summary>
        /// Looks up products by code and returns the first match cast to WSProduto.
        /// GetProdutoByCodigo does the same work under another name.
        /// </summary>
        [WebMethod]
        public DataClasses.WSProduto GetByCodigo(string codigo)
        {
            // A fresh ProdutoList is built on the shared database for each call, so no result is
            // kept between requests.
            ProdutoList pl = new ProdutoList(Sige3AppBase.Database);
            pl.SelectByCodigo(codigo);
            return (DataClasses.WSProduto)pl.FirstOrDefault();
        }

        [WebMethod]
        public DataClasses.WSProduto GetProdutoByCodigo(string codigo)
        {
            ProdutoList pl = new ProdutoList(Sige3AppBase.Database);
            pl.SelectByCodigo(codigo);
            return (DataClasses.WSProduto)pl.FirstOrDefault();
        }

        /// <summary>
        /// Looks up by external ID rather than by code; the parameter is still named codigo.
        /// GetProdutoByExternalID below is identical.
        /// </summary>
        [WebMethod]
        public DataClasses.WSProduto GetByExternalID(string codigo)
        {
            ProdutoList pl = new ProdutoList(Sige3AppBase.Database);
            pl.SelectByExternalID(codigo);
            return (DataClasses.WSProduto)pl.FirstOrDefault();
        }

        [WebMethod]
        public DataClasses.WSProduto GetProdutoByExternalID(string codigo)
        {
            ProdutoList pl = new ProdutoList(Sige3AppBase.Database);
            pl.SelectByExternalID(codigo);
            return (DataClasses.WSProduto)pl.FirstOrDefault();
        }

        [WebMethod]
        public WSUtilizador GetUtilizador(long id)
        {
            RegistoAcessoInformacaoHelper.Log("Utilizador ID:" + id.ToString(), "Read", "tblUtilizador");
            return WSUtilizador.GetByID(id);
        }



        #endregion GetByID


        #region Ciclos

        /// <summary>
        /// Finds a user by external ID within one establishment; the audit entry records only the
        /// external ID, not the establishment.
        /// </summary>
        [WebMethod]
        public WSUtilizador GetUtilizadorEstabelecimentoByExternalID(string ExternalID, long estabelecimentoID)
        {

            RegistoAcessoInformacaoHelper.Log("Utilizador ExternalID:" + ExternalID, "Read", "tblUtilizador");
            return WSUtilizador.GetByEstablecimentoID(ExternalID, estabelecimentoID);
        }





        /// <summary>
        /// Sets a user's fee bracket (escalão) and saves the user. Both IDs must exist, otherwise
        /// an error Result is returned and nothing is saved.
        /// </summary>
        [WebMethod]
        public Result<bool> SetEscalao(
           long UtilizadorID,
            long EscalaoID)
        {
            Sige3AppBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SetEscalao; " + UtilizadorID + ", " + EscalaoID);

            // The user is loaded before the escalão, so a missing user is reported before the
            // escalão is looked up.
            var ut = WSUtilizador.GetByID(UtilizadorID);
            if (ut == null)
                return Result<bool>.Error("Escalão não existe");
            var e = WSEscalao.GetByID(EscalaoID);
            if (e == null)
                return Result<bool>.Error("Escalão não existe");
            // The whole WSEscalao object is assigned, and the Result of Update is returned as is.
            ut.Escalao = e;
            return ut.Update();
        }


        /// <summary>
        /// Replaces all of a user's classes with the classes named by external ID. An empty list is
        /// refused before anything is logged or changed.
        /// </summary>
        [WebMethod]
        public Result<bool> UtilizadorDefenirTurmas(
           long UtilizadorID,
           List<string> TurmaExternalids)
        {
            if (TurmaExternalids.Count == 0) return Result<bool>.Error("Não existe turma");
            Sige3AppBase.Log("UtilizadorDefenirTurmas | " + UtilizadorID.ToString() + "|" + string.Join(",", TurmaExternalids.ToArray()), EventLogEntryType.Warning);
            Sige3AppBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; UtilizadorDefenirTurmas; " + UtilizadorID + ", " + string.Join(",", TurmaExternalids.ToArray()));

            var ut = QuabeLor.Business.Utilizadores.Utilizador.GetByID(UtilizadorID);
            if (ut == null) return Result<bool>.Error("Não existe utilizador com o id: " + UtilizadorID);
            // Every external ID is checked before any class is removed, so one unknown ID leaves
            // the user's classes untouched. For example, with ["A","B"] where "B" is unknown,
            // falta is 1 and the error names "B".
            var falta = TurmaExternalids.FindIndex(e => QuabeLor.Business.Turmas.Turma.GetByExternalID(e) == null);
            if (falta >= 0) return Result<bool>.Error("Não existe turma com o id: " + TurmaExternalids[falta]);
            // The existing classes are removed only once all IDs are known to exist.
            ut.Turmas.RemoveTurmas(true);
            // Each class is fetched again by external ID and added in list order; the null check
            // here repeats the earlier validation.
            foreach (var e in TurmaExternalids)
            {
                var t = QuabeLor.Business.Turmas.Turma.GetByExternalID(e);
                if (t == null) return Result<bool>.Error("Não existe turma com o id: " + e.ToString());
                ut.Turmas.AddTurma(t);
            }
            return Result<bool>.NewOk(true);
        }


        /// <summary>
        /// Despite its name, this leaves the user in exactly one class: every other class of the
        /// user is removed, and TurmaID is added if the user was not already in it. For example, a
        /// user in classes 3 and 5 called with 5 loses 3 and keeps 5; called with 7, the user loses
        /// both and gains 7.
        /// </summary>
        [WebMethod]
        public Result<bool> UtilizadorAdicionarTurma(
              long UtilizadorID,
              long TurmaID)
        {
            Sige3AppBase.Log("UtilizadorAdicionarTurma | " + UtilizadorID.ToString() + "|" + TurmaID.ToString(), EventLogEntryType.Warning);
            Sige3AppBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; UtilizadorAdicionarTurma; " + UtilizadorID + ", " + TurmaID);

            var ut = QuabeLor.Business.Utilizadores.Utilizador.GetByID(UtilizadorID);
            var t = QuabeLor.Business.Turmas.Turma.GetByID(Sige3AppBase.Database, TurmaID);
            if (ut == null) return Result<bool>.Error("Não existe utilizador com o id: " + UtilizadorID.ToString());
            if (t == null) return Result<bool>.Error("Não existe turma com o id: " + TurmaID.ToString());
            // The user's current class rows are read straight from the database by user ID, not
            // through ut.Turmas.
            var utilizadorTurmaList = new QuabeLor.Business.Turmas.TurmaList(Sige3AppBase.Database);
            utilizadorTurmaList.SelectRowByUtilizador(UtilizadorID);
            var add = true;

            // Any row matching TurmaID clears add, so an existing membership is kept and not added
            // twice.
            foreach (var ps in utilizadorTurmaList)
            {
                if (ps.TurmaID != TurmaID)
                    ut.Turmas.RemoveTurma(ps);
                else
                    add = false;
            }

            if (add)
                ut.Turmas.AddTurma(t);
            return  Result<bool>.NewOk(true);
        }

        /// <summary>
        /// Removes one class from a user; both the user and the class must exist, otherwise an
        /// error Result is returned.
        /// </summary>
        [WebMethod]
        public Result<bool> UtilizadorRemoverTurma(
              long UtilizadorID,
              long TurmaID)
        {

            Sige3AppBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; UtilizadorRemoverTurma; " + UtilizadorID + ", " + TurmaID);

            var ut = QuabeLor.Business.Utilizadores.Utilizador.GetByID(UtilizadorID);
            var t = QuabeLor.Business.Turmas.Turma.GetByID(Sige3AppBase.Database, TurmaID);
            if (ut == null) return Result<bool>.Error("Não existe utilizador com o id: " + UtilizadorID.ToString());
            if (t == null) return Result<bool>.Error("Não existe turma com o id: " + TurmaID.ToString());
            // The outcome of RemoveTurma is not checked, so success is returned even if the user
            // was not in that class.
            ut.Turmas.RemoveTurma(t);
            return Result<bool>.NewOk(true);
        }


        [WebMethod]
        public List<WSEscalao> GetListaEscaloes()
        {
            return WSEscalao.SelectAll();
        }

        /// <summary>
        /// Deletes all timetables through HorarioList.DeleteAll, with no filter and no Result
        /// returned.
        /// </summary>
        [WebMethod]
        public void ApagarHorarios()
        {
            Sige3AppBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; ApagarHorarios; ");
            HorarioList.DeleteAll();
        }


        #region GetAssiduidade

        /// <summary>
        /// Returns a teacher's room attendance between two date-times, limited to one class. Both
        /// the teacher and the class are found by external ID.
        /// </summary>
        [WebMethod]
        public List<WSAcessoSala> GetAssiduidadeSalasFiltroTurma(string externalprofessor, DateTime datahorai, DateTime datahoraf, string externalturma)
        {
            Sige3AppBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetAssiduidadeSalasFiltroTurma; " + externalprofessor + ", " + datahorai + ", " + datahoraf + ", " + externalturma);
            var u = QuabeLor.Business.Utilizadores.Utilizador.GetByExternalID(externalprofessor);
            // An unknown teacher or class gives an empty list plus a warning in the event log, not
            // an error, so callers cannot tell it apart from a period with no attendance.
            if (u == null)
            {
                Sige3AppBase.Log("GetAssiduidadeSalasFiltroTurma | Utilizador inválido", EventLogEntryType.Warning);
                return new List<WSAcessoSala>();
            }
            var t = QuabeLor.Business.Turmas.Turma.GetByExternalID(externalturma);
            if (t == null)
            {
                Sige3AppBase.Log("GetAssiduidadeSalasFiltroTurma | Turma inválida", EventLogEntryType.Warning);
                return new List<WSAcessoSala>();
            }
            return WSAcessoSala.GetAssiduidade(u, t, datahorai, datahoraf);
        }


        /// <summary>
        /// Same as GetAssiduidadeSalasFiltroTurma without the class filter; an unknown teacher
        /// again gives an empty list.
        /// </summary>
        [WebMethod]
        public List<WSAcessoSala> GetAssiduidadeSalas(string externalprofessor, DateTime datahorai, DateTime datahoraf)
        {
            Sige3AppBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetAssiduidadeSalas; " + externalprofessor + ", " + datahorai + ", " + datahoraf);
            var u = QuabeLor.Business.Utilizadores.Utilizador.GetByExternalID(externalprofessor);
            if (u == null)
            {
                Sige3AppBase.Log("GetAssiduidadeSalas | Utilizador inválido", EventLogEntryType.Warning);
                return new List<WSAcessoSala>();
            }
            return WSAcessoSala.GetAssiduidade(u, datahorai, datahoraf);
        }

        #endregion


        /// <summary>
        /// Marks one timetable as deleted by setting its deleted flag and updating it, so the row
        /// stays in the database. DesapagarHorario reverses this.
        /// </summary>
        [WebMethod]

        public Result<bool> ApagarHorario(long ID)
        {
            Sige3AppBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; ApagarHorario; " + ID.ToString());
            Horario h = new Horario(Sige3AppBase.Database);
            if (h.Select(ID) == false) return Result<bool>.Error("Horário não existe");
            // Only the flag changes. If Update fails, the error text comes from h.ErrorMsg().
            h.deleted = Deleteds.Deleted;
            if (h.Update())
                return Result<bool>.NewOk(true);
            else
                return Result<bool>.Error(h.ErrorMsg());
        }

        /// <summary>
        /// Deletes the timetables of several users, given by external ID, in a single database
        /// call.
        /// </summary>
        [WebMethod]
        public Result<bool> ApagarHorarioByListaUtilizador(List<string> externalid)
        {

            Sige3AppBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "ApagarHorarioByListaUtilizador:" + string.Join(",", externalid.ToArray()));
            // An empty list is refused with the same message as a failed delete.
            if (externalid.Count == 0)
                return Result<bool>.Error("Não foi possivel apagar horários");
            // The IDs are joined with "|" into one string for Horario_DeleteByExternalids;
            // ["x","y"] becomes "x|y".
            var r = Sige3AppBase.Database.PropertiesProvider.Horario_DeleteByExternalids(string.Join("|", externalid.ToArray()));
            // A null or DBNull return from the provider is treated as failure; any other value
            // counts as success.
            if (r == null || r == DBNull.Value)
                return Result<bool>.Error("Não foi possivel apagar horários");
            Sige3AppBase.Log("ApagarHorarioByListaUtilizador:End");
            return Result<bool>.NewOk(true);
        }

        /// <summary>
        /// Single-user form of ApagarHorarioByListaUtilizador: the one external ID is passed as it
        /// is to the same provider call.
        /// </summary>
        [WebMethod]
        public Result<bool> ApagarHorarioByUtilizador(string externalid)
        {
            Sige3AppBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; ApagarHorarioByUtilizador; " + externalid);

            // Null or empty input is refused before the database is called.
            if (string.IsNullOrEmpty(externalid))
                return Result<bool>.Error("Não foi possivel apagar horários");

            var r = Sige3AppBase.Database.PropertiesProvider.Horario_DeleteByExternalids(externalid);
            if (r == null || r == DBNull.Value)
                return Result<bool>.Error("Não foi possivel apagar horários");
            return Result<bool>.NewOk(true);
        }

        /// <summary>
        /// Undoes ApagarHorario by setting the flag back to UnDeleted; the timetable must exist,
        /// otherwise "Horário não existe" is returned.
        /// </summary>
        [WebMethod]

        public Result<bool> DesapagarHorario(long ID)
        {
            Sige3AppBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; DesapagarHorario; " + ID.ToString());

            Horario h = new Horario(Sige3AppBase.Database);
            if (h.Select(ID) == false) return Result<bool>.Error("Horário não existe");
            h.deleted = Deleteds.UnDeleted;
            if (h.Update())
                return Result<bool>.NewOk(true);
            else
                return Result<bool>.Error(h.ErrorMsg());
        }

        /// <summary>
        /// Returns the subsidised documents that WSDocumento.GetSubsidiadosByDatas finds between
        /// inicio and fim; GetDocumentosVendasByDatas below does the same for sales documents.
        /// </summary>
        [WebMethod]
        public List<DataClasses.WSDocumento> GetDocumentosSubsidiadosByDatas(DateTime inicio, DateTime fim)
        {
            return DataClasses.WSDocumento.GetSubsidiadosByDatas(inicio, fim);
        }

        [WebMethod]
        public List<DataClasses.WSDocumento> GetDocumentosVendasByDatas(DateTime inicio, DateTime fim)
        {
            return DataClasses.WSDocumento.GetDocumentosVendasByDatas(inicio, fim);
        }

        #endregion GetAll
    }
}
