/*
 * Exposes stock, totals, lookup and save operations as ASMX web methods, and hands almost every
 * call to static methods of the data and business classes. Most methods first write a timestamped
 * line naming the method and its arguments to the "webService" custom log file. Complex arguments
 * are serialized to JSON for that line. In the read methods and the external-ID saves, this
 * logging sits in a try/catch, so a logging failure is only logged and the real work still runs.
 * The state shared between methods is the static WSUtilizador.LoadConfig, which
 * GetUtilizadorByExternalID sets before it builds its result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Xml.Serialization;
using BusinessLayer.ViewModels;
using QuabeLor;
using QuabeLor.Applications;
using QuabeLor.Business.Disciplinas;
using QuabeLor.Business.Escaloes;
using QuabeLor.Business.NotasFaltas;
using QuabeLor.Business.Turmas;
using QuabeLor.Business.Turmas.Ciclos;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Data;
using QuabeLor.Data.Comum;
using QuabeLor.Data.Sige3;
using QuabeLor.Enums;
using QuabeLor.Resources;
using QuabeLor.Sige3.Business;
using QuabeLor.Utils;
using QuabeLor.WebServices.DataClasses;
using SIGE3WebService.DataClasses;
using SIGEWebService;
using SIGEWebService.DataClasses;

namespace SIGE3WebService
{
    public partial class SIGE3WebService : WebService
    {
        #region WS
        
        /// <summary>
        /// Returns the stock movements for a product family between two dates, as computed by
        /// WSProdutoIO.GetByFamiliaDatas; the family and both dates appear in the log line.
        /// </summary>
        [WebMethod]
        public List<WSProdutoIO> GetProdutoIOByFamiliaDatas(WSFamilia familia, DateTime dataInicio, DateTime dataFim)
        {
            #region LOG

            // If serializing the family or writing the log throws, the exception goes to the
            // general log and the query below still runs.
            try
            {
                string familiaSerialize = Newtonsoft.Json.JsonConvert.SerializeObject(familia);
                MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetProdutoIOByFamiliaDatas; " + familiaSerialize+", "+dataInicio.ToString()+", "+dataFim.ToString());
            }
            catch (Exception e)
            {
                MioApplicationBase.Log(e);
            }

            #endregion LOG

            return WSProdutoIO.GetByFamiliaDatas(familia, dataInicio, dataFim);
        }
        /// <summary>
        /// Returns the stock of one product at the given date as a double, taken from
        /// WSProdutoIO.GetStock without any warehouse argument.
        /// </summary>
        [WebMethod]
        public double GetStockAData(WSProduto produto, DateTime data)
        {

            #region LOG

            try
            {
                string EntidadeSerialize = Newtonsoft.Json.JsonConvert.SerializeObject(produto);
                MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetStockAData; " + EntidadeSerialize+", "+data.ToString());
            }
            catch (Exception e)
            {
                MioApplicationBase.Log(e);
            }

            #endregion LOG

            return WSProdutoIO.GetStock(produto, data);

        }
        /// <summary>
        /// Same as GetStockAData but limited to one warehouse; the log line records the product and
        /// date only.
        /// </summary>
        [WebMethod]
        public double GetStockADataByArmazem(WSProduto produto, DateTime data, long armazemID)
        {

            #region LOG

            try
            {
                string EntidadeSerialize = Newtonsoft.Json.JsonConvert.SerializeObject(produto);
                MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetStockADataByArmazem; " + EntidadeSerialize + ", " + data.ToString());
            }
            catch (Exception e)
            {
                MioApplicationBase.Log(e);
            }

            #endregion LOG

            // The call passes the warehouse before the date, which is the reverse of this method's
            // own parameter order.
            return WSProdutoIO.GetStock(produto,armazemID, data);

        }

        /// <summary>
        /// Sets the stock of a product in a warehouse with a description and value, stamped with
        /// Sige3AppBase.Now. The logging here has no surrounding try/catch.
        /// </summary>
        [WebMethod]
        public Result<bool> SetStockProduto(long produtoID, long armazemID, string descricao, double valor)
        {
            #region LOG
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SetStockProduto; " + produtoID.ToString() + ", " + armazemID.ToString() + ", " + descricao+", "+valor.ToString());

            #endregion LOG
            // Both branches use NewOk, so a failed SetStock still comes back as an ok result;
            // callers must read the boolean value to tell success from failure.
            if (WSProdutoIO.SetStock(produtoID, armazemID, descricao, valor, Sige3AppBase.Now))
                return Result<bool>.NewOk(true);
            else
                return Result<bool>.NewOk(false);
        }

        /// <summary>
        /// Same as SetStockProduto, but the caller supplies the date instead of the current time,
        /// and the work goes through SetStockDataArmazem.
        /// </summary>
        [WebMethod]
        public Result<bool> SetStockProdutoByData(long produtoID, long armazemID, string descricao, double valor, DateTime data)
        {
            #region LOG
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SetStockProdutoByData; " + produtoID.ToString() + ", " + armazemID.ToString() + ", " + descricao + ", " + valor.ToString()+", "+data.ToString());

            #endregion LOG
            if (WSProdutoIO.SetStockDataArmazem(produtoID, armazemID, descricao, valor, data))
                return Result<bool>.NewOk(true);
            else
                return Result<bool>.NewOk(false);
        }
        #region Totais

        /// <summary>
        /// The totals methods do no logging and return, unchanged, the lists that
        /// WSTotaisExternalID builds for each kind of entity.
        /// </summary>
        [WebMethod]
        public List<WSTotaisExternalID> GetTotaisAno()
        {
            return WSTotaisExternalID.GetTotaisAno();
        }
        [WebMethod]
        public List<WSTotaisExternalID> GetTotaisCiclo()
        {
            return WSTotaisExternalID.GetTotaisCiclo();
        }
        [WebMethod]
        public List<WSTotaisExternalID> GetTotaisGrupo()
        {
            return WSTotaisExternalID.GetTotaisGrupo();
        }
        [WebMethod]
        public List<WSTotaisExternalID> GetTotaisHorario()
        {
            return WSTotaisExternalID.GetTotaisHorario();
        }
        [WebMethod]
        public List<WSTotaisExternalID> GetTotaisTurma()
        {
            return WSTotaisExternalID.GetTotaisTurma();
        }
        [WebMethod]
        public List<WSTotaisExternalID> GetTotaisUtilizador()
        {
            return WSTotaisExternalID.GetTotaisUtilizador();
        }

        /// <summary>
        /// Only variant in this group that takes a filter: the totals of users restricted to group
        /// grupoid.
        /// </summary>
        [WebMethod]
        public List<WSTotaisExternalID> GetTotaisUtilizadorByGrupo(long grupoid)
        {
            return WSTotaisExternalID.GetTotaisUtilizadorByGrupo(grupoid);
        }

        #endregion
        #region Producers Methods
        


        /// <summary>
        /// Besides the file log, records a read of tblUtilizador through
        /// RegistoAcessoInformacaoHelper, naming the process number. The lookup passes 0 as the
        /// type.
        /// </summary>
        [WebMethod]
        public WSUtilizador GetUtilizadorByProcesso(int Processo)
        {
            #region LOG
            RegistoAcessoInformacaoHelper.Log("Utilizadores Processo:" + Processo, "Read", "tblUtilizador");
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetUtilizadorByProcesso; " + Processo);

            #endregion LOG
            return (WSUtilizador)Utilizador.GetByProcessoTipo(Processo, 0);
        }

        /// <summary>
        /// Same as GetUtilizadorByProcesso, but the caller chooses the type, and both values go
        /// into the access record.
        /// </summary>
        [WebMethod]
        public WSUtilizador GetUtilizadorByProcessoTipo(int Processo, int utipo)
        {
            #region LOG
            RegistoAcessoInformacaoHelper.Log("Utilizadores Processo:" + Processo + ", Tipo:" + utipo, "Read", "tblUtilizador");
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetUtilizadorByProcessoTipo; " + Processo + ", " + utipo);

            #endregion LOG
            return (WSUtilizador)Utilizador.GetByProcessoTipo(Processo, utipo);
        }

        /// <summary>
        /// The int is cast straight to UtilizadorTipos; C# accepts any int in such a cast, so an
        /// undefined value is passed on as is.
        /// </summary>
        [WebMethod]
        public List<WSUtilizador> GetAllUtilizadorByTipo(int tipo)
        {
            #region LOG
            RegistoAcessoInformacaoHelper.Log("Utilizador", "Read", "tblUtilizador");
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetAllUtilizadorByTipo: " + tipo);

            #endregion LOG
            // WSUtilizador.Convert turns the whole business list into the service's data class.
            return WSUtilizador.Convert(UtilizadorList.GetByTipo((UtilizadorTipos)tipo));
        }



        /// <summary>
        /// Looks a user up by external ID and returns it as a WSUtilizador, or null when none is
        /// found or the lookup throws.
        /// </summary>
        [WebMethod]
        public WSUtilizador GetUtilizadorByExternalID(string ExternalID)
        {
            #region LOG
            RegistoAcessoInformacaoHelper.Log("Utilizadores ExternalID:" + ExternalID, "Read", "tblUtilizador");
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetUtilizadorByExternalID; " + ExternalID);
            // Diagnostic line with the current computer's ID, name, code and location. Any
            // exception here is swallowed, including an InvalidCastException when Computer is not
            // a corPosto.
            try
            {
                MioApplicationBase.Log("LOG " + ExternalID + "|" + Sige3AppBase.Info.Computer.ID + "|" + ((corPosto)Sige3AppBase.Info.Computer).Nome + "|" + Sige3AppBase.Info.Computer.Codigo + "|" + Sige3AppBase.Info.Computer.refLocal);
            }
            catch (Exception e)
            {
            }

            #endregion LOG

            // Stays null and is returned only when the lookup below throws.
            WSUtilizador rw = null;
            try
            {
                Utilizador u = Utilizador.GetByExternalID(ExternalID);
                if (u != null)
                {
                    // A user of type -11 is reported with type -8; this changes the loaded object
                    // before it is converted.
                    if(u.Tipo == (UtilizadorTipos)(-11))
                        u.Tipo=(UtilizadorTipos)(-8);
                    MioApplicationBase.Log("Info user: " + u.UtilizadorID);
                    // Copies this service's LoadConfig into the static WSUtilizador.LoadConfig
                    // right before the constructor runs. Because the field is static, the value is
                    // shared by every WSUtilizador built afterwards, on any request.
                    WSUtilizador.LoadConfig = LoadConfig;
                    return (new WSUtilizador(u));
                }
                else
                {
                    MioApplicationBase.Log("Info user: null");
                    return null;
                }
            }
            catch (Exception e)
            {
                // Logged as an EventLogEntryType.Error; execution then falls through and returns
                // null.
                MioApplicationBase.Log("LOG erro: " + e, EventLogEntryType.Error);
            }

            return rw;
        }

        /// <summary>
        /// Finds a user through up to three lookups, in order, and returns the first acceptable
        /// match or null; this method does no logging. Example: the external ID is unknown, and the
        /// NIF finds a user of another type, so the process lookup runs. If that user's name equals
        /// nome, it is returned even though its type differs.
        /// </summary>
        [WebMethod]
        public WSUtilizador GetUtilizadorParaInovarASE(int tipo, long processo, string nif, string externalID, string nome)
        {
            Utilizador u = Utilizador.GetByExternalID(externalID);
            if (u != null)
                return new WSUtilizador(u);
            else
            {
                // The NIF lookup runs before the NIF is checked, but its result counts only if the
                // NIF is valid, is not 999999990 and the type matches exactly.
                u = Utilizador.GetByNIF(nif);
                if (u != null && Validacao.IsValidNIF(nif) && nif != "999999990" && u.TipoAsInt == tipo)
                {
                    return new WSUtilizador(u);
                }
                else
                {
                    // Process lookup with type 0. Any one of these is enough: same type, Nome or
                    // NomeCompleto equal to nome, or an NContribuinte equal to a valid NIF other
                    // than 999999990.
                    u = Utilizador.GetByProcessoTipo(processo, 0);
                    if (u != null &&
                        ((u.TipoAsInt == tipo || u.Nome == nome || u.NomeCompleto == nome) ||
                         (u.NContribuinte == nif && Validacao.IsValidNIF(nif) && nif != "999999990")))
                    {
                        return new WSUtilizador(u);
                    }
                    else
                        return null;
                }
            }
        }




        /// <summary>
        /// The lookups by external ID only write the file log, with no access record, and cast the
        /// business object explicitly to its service data class.
        /// </summary>
        [WebMethod]
        public WSTurma GetTurmaByExternalID(string ExternalID)
        {
            #region LOG
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetTurmaByExternalID; " + ExternalID);

            #endregion LOG
            return (WSTurma)Turma.GetByExternalID(ExternalID);
        }

        [WebMethod]
        public WSCiclo GetCicloByExternalID(string ExternalID)
        {
            #region LOG
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetCicloByExternalID; " + ExternalID);

            #endregion LOG
            return (WSCiclo)TurmaCiclo.GetByExternalID(ExternalID);
        }

        [WebMethod]
        public WSDisciplina GetDisciplinaByExternalID(string ExternalID)
        {
            #region LOG
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetDisciplinaByExternalID; " + ExternalID);

            #endregion LOG
            return (WSDisciplina)Disciplina.GetByExternalID(ExternalID);
        }

        [WebMethod]
        public WSEscalao GetEscalaoByExternalID(string ExternalID)
        {
            #region LOG
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetEscalaoByExternalID; " + ExternalID);

            #endregion LOG
            return (WSEscalao)dbEscalao.GetByExternalID(ExternalID);
        }

        [WebMethod]
        public WSAno GetAnoByExternalID(string ExternalID)
        {
            #region LOG
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetAnoByExternalID; " + ExternalID);

            #endregion LOG
            return (WSAno)Ano.GetByExternalID(ExternalID);
        }
        #endregion
        #region Consumers Methods


        /// <summary>
        /// Resolves both external IDs to internal IDs and passes them to UtilizadorAdicionarTurma,
        /// whose result is returned.
        /// </summary>
        [WebMethod]
        public Result<bool> UtilizadorAdicionarTurmaByExternalID(string UtilizadorExternalID, string TurmaExternalID)
        {
            #region LOG
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; UtilizadorAdicionarTurmaByExternalID; " + UtilizadorExternalID + ", " + TurmaExternalID);

            #endregion LOG

            // The user is checked first, so when both IDs are unknown only the user error is
            // returned.
            Utilizador u = Utilizador.GetByExternalID(UtilizadorExternalID);
            if (u == null)
                return Result<bool>.Error("Não existe utilizador com o external ID:" + UtilizadorExternalID);

            Turma t = Turma.GetByExternalID(TurmaExternalID);

            if (t == null)
                return Result<bool>.Error("Não existe turma com o external ID:" + TurmaExternalID);
            return UtilizadorAdicionarTurma(u.ID, t.ID);
        }

        /// <summary>
        /// Mirror of UtilizadorAdicionarTurmaByExternalID that calls UtilizadorRemoverTurma with
        /// the internal IDs.
        /// </summary>
        [WebMethod]
        public Result<bool> UtilizadorRemoverTurmaByExternalID(string UtilizadorExternalID, string TurmaExternalID)
        {
            #region LOG
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; UtilizadorRemoverTurmaByExternalID; " + UtilizadorExternalID + ", " + TurmaExternalID);

            #endregion LOG

            Utilizador u = Utilizador.GetByExternalID(UtilizadorExternalID);
            if (u == null)
                return Result<bool>.Error("Não existe utilizador com o external ID:" + UtilizadorExternalID);

            Turma t = Turma.GetByExternalID(TurmaExternalID);

            if (t == null)
                return Result<bool>.Error("Não existe turma com o external ID:" + TurmaExternalID);
            return UtilizadorRemoverTurma(u.ID, t.ID);
        }

        /// <summary>
        /// Upserts one user's grades and justified and unjustified absences, per discipline, for
        /// each of the three periods, under the user's UtilizadorAnoLectivo.
        /// </summary>
        [WebMethod]
        public Result<bool> SalvarNotasFaltas(string UtilizadorExternalID, List<WSNotasDisciplinas> notas)
        {
            #region LOG
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarNotasFaltas; " + UtilizadorExternalID + ", " + Newtonsoft.Json.JsonConvert.SerializeObject(notas));

            #endregion LOG

            Utilizador u = Utilizador.GetByExternalID(UtilizadorExternalID);
            if (u == null)
                return Result<bool>.Error("Não existe utilizador com o external ID:" + UtilizadorExternalID);

            // The periods are found by these exact names; any of the three coming back null ends
            // the call before anything is written.
            NotasPeriodo p1 = NotasPeriodo.GetOrCreateByName("1º Periodo");
            NotasPeriodo p2 = NotasPeriodo.GetOrCreateByName("2º Periodo");
            NotasPeriodo p3 = NotasPeriodo.GetOrCreateByName("3º Periodo");
            if (p1 == null || p2 == null || p3 == null)
                return Result<bool>.Error("Não existe periodo");

            // Every row read or written below belongs to this UtilizadorAnoLectivo ID.
            UtilizadorAnoLectivo ual = u.UtilizadorAnoLectivo;
            NotasUtilizadorList notasList = new NotasUtilizadorList(Sige3AppBase.Database);
            // The existing rows are loaded once, before the loop; rows inserted in the loop are
            // not added to notasList here.
            notasList.SelectByrefUtilizadorAnoLectivo(ual.ID);
            int i = -1;
            foreach (WSNotasDisciplinas nota in notas)
            {
                // A null discipline ends the call with an error, but rows written for earlier
                // entries stay written, since nothing here undoes them.
                if (nota.Disciplina == null)
                    return Result<bool>.Error("Disciplina inválida");

                #region 1º Periodo
                // A missing discipline and period pair (-1) gets a new row; otherwise the existing
                // row is updated in place. Example: with rows only for the first and second
                // periods, those two are updated and the third is inserted.
                i = notasList.IndexOfDisciplinaPeriodo(nota.Disciplina.ID, p1.ID);
                if (i == -1) // Adicionar
                {
                    NotasUtilizador notaU = new NotasUtilizador(Sige3AppBase.Database);
                    notaU.refNotasPeriodo = p1.ID;
                    notaU.refUtilizadorAnoLectivo = ual.ID;
                    notaU.Nota = nota.NotaPrimeiroPeriodo;
                    notaU.FaltasInjustificadas = nota.FIPrimeiroPeriodo;
                    notaU.FaltasJustificadas = nota.FJPrimeiroPeriodo;
                    // Explicit conversion from the service's WSDisciplina to the business
                    // Disciplina.
                    notaU.Disciplina = (Disciplina)nota.Disciplina;
                    notaU.Insert();
                }
                else // Update
                {
                    notasList[i].Nota = nota.NotaPrimeiroPeriodo;
                    notasList[i].FaltasInjustificadas = nota.FIPrimeiroPeriodo;
                    notasList[i].FaltasJustificadas = nota.FJPrimeiroPeriodo;
                    notasList[i].Update();
                }
                #endregion
                #region 2º Periodo
                // Same insert-or-update as the first period, with the second period's fields.
                i = notasList.IndexOfDisciplinaPeriodo(nota.Disciplina.ID, p2.ID);
                if (i == -1) // Adicionar
                {
                    NotasUtilizador notaU = new NotasUtilizador(Sige3AppBase.Database);
                    notaU.refNotasPeriodo = p2.ID;
                    notaU.refUtilizadorAnoLectivo = ual.ID;
                    notaU.Nota = nota.NotaSegundoPeriodo;
                    notaU.FaltasInjustificadas = nota.FISegundoPeriodo;
                    notaU.FaltasJustificadas = nota.FJSegundoPeriodo;
                    notaU.Disciplina = (Disciplina)nota.Disciplina;
                    notaU.Insert();
                }
                else // Update
                {
                    notasList[i].Nota = nota.NotaSegundoPeriodo;
                    notasList[i].FaltasInjustificadas = nota.FISegundoPeriodo;
                    notasList[i].FaltasJustificadas = nota.FJSegundoPeriodo;
                    notasList[i].Update();
                }
                #endregion
                #region 3º Periodo
                // Same again for the third period.
                i = notasList.IndexOfDisciplinaPeriodo(nota.Disciplina.ID, p3.ID);
                if (i == -1) // Adicionar
                {
                    NotasUtilizador notaU = new NotasUtilizador(Sige3AppBase.Database);
                    notaU.refNotasPeriodo = p3.ID;
                    notaU.refUtilizadorAnoLectivo = ual.ID;
                    notaU.Nota = nota.NotaTerceiroPeriodo;
                    notaU.FaltasInjustificadas = nota.FITerceiroPeriodo;
                    notaU.FaltasJustificadas = nota.FJTerceiroPeriodo;
                    notaU.Disciplina = (Disciplina)nota.Disciplina;
                    notaU.Insert();
                }
                else // Update
                {
                    notasList[i].Nota = nota.NotaTerceiroPeriodo;
                    notasList[i].FaltasInjustificadas = nota.FITerceiroPeriodo;
                    notasList[i].FaltasJustificadas = nota.FJTerceiroPeriodo;
                    notasList[i].Update();
                }
                #endregion
            }
            // Reached only after every entry has been processed for all three periods.
            return Result<bool>.NewOk(true);
        }
        #endregion





        /// <summary>
        /// Logs the incoming escalão as JSON. It then hands the object and the matching
        /// GetByExternalID lookup to ObjectCopy.Copy and returns Copy's Result&lt;long&gt;
        /// unchanged.
        /// </summary>
        [WebMethod]
        public Result<long> SalvarEscalaoExternalID(WSEscalao escalao)
        {
            try
            {
                string escolaoSerialize = Newtonsoft.Json.JsonConvert.SerializeObject(escalao);
                MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarEscalaoExternalID; " + escolaoSerialize);
            }
            catch (Exception e)
            {
                MioApplicationBase.Log(e);
            }
            return ObjectCopy.Copy(escalao, dbEscalao.GetByExternalID);
        }

        /// <summary>
        /// Same pattern as SalvarEscalaoExternalID, with Turma.GetByExternalID as the lookup.
        /// </summary>
        [WebMethod]
        public Result<long> SalvarTurmaExternalID(WSTurma turma)
        {
            try
            {
                string turmaSerialize = Newtonsoft.Json.JsonConvert.SerializeObject(turma);
                MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarTurmaExternalID; " + turmaSerialize);
            }
            catch (Exception e)
            {
                MioApplicationBase.Log(e);
            }
            return ObjectCopy.Copy(turma, Turma.GetByExternalID);
        }

        /// <summary>
        /// Same pattern, with Ano.GetByExternalID as the lookup.
        /// </summary>
        [WebMethod]
        public Result<long> SalvarAnoExternalID(WSAno ano)
        {
            try
            {
                string anoSerialize = Newtonsoft.Json.JsonConvert.SerializeObject(ano);
                MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarAnoExternalID; " + anoSerialize);
            }
            catch (Exception e)
            {
                MioApplicationBase.Log(e);
            }
            return ObjectCopy.Copy(ano, Ano.GetByExternalID);
        }

        /// <summary>
        /// Same pattern, with Disciplina.GetByExternalID as the lookup.
        /// </summary>
        [WebMethod]
        public Result<long> SalvarDisciplinaExternalID(WSDisciplina disciplina)
        {
            try
            {
                string disciplinaSerialize = Newtonsoft.Json.JsonConvert.SerializeObject(disciplina);
                MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarDisciplinaExternalID; " + disciplinaSerialize);
            }
            catch (Exception e)
            {
                MioApplicationBase.Log(e);
            }
            return ObjectCopy.Copy(disciplina, Disciplina.GetByExternalID);
        }

        /// <summary>
        /// Same pattern as the other external-ID saves, with WriteLog lines around the copy.
        /// </summary>
        [WebMethod]
        public Result<long> SalvarHorarioExternalID(WSHorario horario)
        {
            #region LOG
            try
            {
                string serial = Newtonsoft.Json.JsonConvert.SerializeObject(horario);
                MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarHorarioExternalID; " + serial);
            }
            catch (Exception e)
            {
                MioApplicationBase.Log(e);
            }
            #endregion

            // horario.ExternalID is read outside any try, so a null horario throws here.
            WriteLog("SalvarHorarioExternalID " + horario.ExternalID);
            // The type is written out with its full namespace; Copy's Result<long> is kept so its
            // Message can go into the closing log line.
            Result<long> r = ObjectCopy.Copy(horario, QuabeLor.Business.Utilizadores.Horarios.Horario.GetByExternalID);
            WriteLog("SalvarHorarioExternalID END " + horario.ExternalID + "|" + r.Message);
            return r; 
        }
        #endregion




    }
}
