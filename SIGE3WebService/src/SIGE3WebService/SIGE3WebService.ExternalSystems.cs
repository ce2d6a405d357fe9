/*
 * Exposes SOAP web methods through which outside systems save users and read bands (escalões),
 * classes, user groups, schedules, versions, documents and product stock movements. Each save
 * method first logs the incoming object as JSON in a try/catch of its own, so a logging failure is
 * recorded but never blocks the save. It then looks up any stored user, refuses a change of user
 * type, copies the received data through ObjectCopy, and passes the earlier and resulting records
 * to RegistoAcessoInformacaoHelper.LogCreateOrUpdate. Most read methods load a full list and
 * filter it by whether ExternalID is set.
 */
namespace SIGE3WebService
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Web;
    using System.Web.Services;
    using BusinessLayer.ViewModels;
    using QuabeLor.Applications;
    using QuabeLor.Business.Escaloes;
    using QuabeLor.Business.Utilizadores;
    using QuabeLor.Sige3.Business;
    using Newtonsoft.Json;
    using NLog;
    using SIGEWebService.DataClasses;
    using global::SIGE3WebService.DataClasses;
    using QuabeLor;
    using QuabeLor.Business.Produtos;



    public partial class SIGE3WebService : System.Web.Services.WebService
    {
        /// <summary>
        /// Saves one user, matching an existing record by process number for students and by tax
        /// number (NContribuinte) for everyone else. On success it returns a Result whose Value is
        /// then used as the saved user's ID.
        /// </summary>
        [WebMethod]
        public Result<long> SalvarUtilzador2(WSUtilizador utilizador)
        {
            // Log the object serialized Utilizador



            try
            {
                // Serialisation and logging are wrapped in their own try/catch, so an exception
                // here is only logged and the save still runs.
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(utilizador);


                MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarUtilzador2: " + json);
            }
            catch (Exception ex)
            {
                MioApplicationBase.Log(ex);
            }





            Result<long> ret;

            MioApplicationBase.Log("A gravar utilizador " + utilizador?.Processo, System.Diagnostics.EventLogEntryType.Warning);
            string JSON = "";
            

            Utilizador oldUser = null;
            Utilizador oldByExt = null;


            if (utilizador != null)
            {
                // A student is matched by process number and type only when Processo is positive.
                // For example, Aluno with Processo 0 falls back to the NIF lookup.
                if (utilizador.Tipo == UtilizadorTipos.Aluno && utilizador.Processo > 0)
                {
                    oldUser = Utilizador.GetByProcessoTipo(utilizador.Processo, (int)utilizador.Tipo);
                    oldByExt = Utilizador.GetByProcessoTipo(utilizador.Processo, (int)utilizador.Tipo);
                }
                else
                {
                    oldUser = Utilizador.GetByNIF(utilizador.NContribuinte);
                    oldByExt = Utilizador.GetByNIF(utilizador.NContribuinte);
                }
            }


            try
            {


                // When neither lookup finds a record, the ExternalID is tried, but only for
                // oldByExt. oldUser can therefore stay null while oldByExt holds a match, which
                // sends the copy below down the Copy branch.
                if (oldByExt == null) oldByExt = Utilizador.GetByExternalID(utilizador.ExternalID);

                // The type check runs against the stored record before the
                // Utilizador-to-Funcionario remap on the next line, so it compares the type as the
                // caller sent it.
                if (oldByExt != null && utilizador != null && oldByExt.Tipo != utilizador.Tipo)
                    return Result<long>.Error("Alteração do tipo de utilizador não é permitida");

                // Generic Utilizador is stored as Funcionario.
                if (utilizador.Tipo == UtilizadorTipos.Utilizador) utilizador.Tipo = UtilizadorTipos.Funcionario;

                // With a matched record the data is copied onto it. Otherwise Copy is given
                // GetByExternalID as its lookup function.
                if (oldUser != null)
                    ret = ObjectCopy.CopyObject<WSUtilizador>(utilizador, oldUser);
                else
                    ret = ObjectCopy.Copy(utilizador, Utilizador.GetByExternalID);

                if (!ret.Ok)
                {
                    MioApplicationBase.Log(ret.Ok + "|" + ret.Value + "|" + ret.Message, System.Diagnostics.EventLogEntryType.Warning);
                }
                else
                {
                    MioApplicationBase.Log("A gravar utilizador OK" + utilizador.Processo, System.Diagnostics.EventLogEntryType.Warning);
                    // The band is assigned only after a successful copy, because SetEscalao needs
                    // the ID held in ret.Value.
                    if (utilizador.Escalao != null) SetEscalao(ret.Value, utilizador.Escalao.ID);
                    RegistoAcessoInformacaoHelper.LogCreateOrUpdate(oldByExt, oldUser);
                }

                return ret;
            }
            catch (Exception ex)
            {
                // Any exception in the lookup-and-save block is turned into an error Result
                // instead of reaching the SOAP caller.
                ret = Result<long>.Error(ex);
                MioApplicationBase.Log(JSON + " - " + ex.Message, System.Diagnostics.EventLogEntryType.Error);
                return ret;
            }
        }


        /// <summary>
        /// Le os dados do aluno no SIGE3 e actualiza o que foi recebido
        /// </summary>
        [WebMethod]
        public Result<long> SalvarUtilizadorMulti(WSUtilizador utilizador, List<WSProcessoEstablecimento> processos)
        {
            // Serialisation and logging failures are caught here so they never stop the save.
            try
            {
                // Log the object serialized Utilizador
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(utilizador);
                MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarUtilizadorMulti: " + json);

            }
            catch (Exception ex)
            {
                MioApplicationBase.Log(ex);

            }

            Result<long> ret;

            // ret starts as Ok(0). It is replaced by the copy result before the final return uses
            // its Value.
            ret = Result<long>.NewOk(0);

            try
            {
                // A null user or a null or empty process list is rejected before anything is read
                // or written, because processos[0] is used below.
                if (utilizador == null || processos == null || processos.Count == 0) return Result<long>.Error("inválido");

                MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarUtilizadorMulti; " + utilizador.Processo);
                Log.Debug(utilizador.Nome);

                // The previous record is found from the first process number with type 0. It
                // supplies fallback values for access flags and birth date.
                Utilizador olderUser = Utilizador.GetByProcessoTipo(processos[0].Processo, 0);

                LoadConfig(utilizador);
                // When the loaded config has AcessoEscolar off and a previous record exists, all
                // six access flags are taken from that record's school-year data. Whatever the
                // caller sent for them is discarded.
                if (utilizador.Config != null && !utilizador.Config.AcessoEscolar && olderUser != null)
                {
                    utilizador.AcessoEscolar = olderUser.UtilizadorAnoLectivo.UsaAcessoEscolar;
                    utilizador.AutorizaSaidaAlmoco = olderUser.UtilizadorAnoLectivo.AcessoAlmoco;
                    utilizador.SaidaFuros = olderUser.UtilizadorAnoLectivo.AcessoFuros;
                    utilizador.SaidaIntervalos = olderUser.UtilizadorAnoLectivo.AcessoIntervalos;
                    utilizador.SaidaLivre = olderUser.UtilizadorAnoLectivo.AcessoLivre;
                    utilizador.SaidaUltimoTempo = olderUser.UtilizadorAnoLectivo.AcessoUltimoTempo;
                }

                // A birth date before 1 January 1900, such as DateTime.MinValue, counts as unset
                // and is replaced by the stored one when a previous record exists.
                if (utilizador.DataNascimento < new DateTime(1900, 1, 1) && olderUser != null) utilizador.DataNascimento = olderUser.DataNascimento;

                Utilizador oldUser = null;
                Utilizador oldByExt = null;


                // Here the stored record is matched by ID first and then by ExternalID. If neither
                // is set, both stay null and the copy below creates a new user.
                if (utilizador.ID > 0)
                {
                    oldUser = Utilizador.GetByID(Sige3AppBase.Database, utilizador.ID);
                    oldByExt = Utilizador.GetByID(Sige3AppBase.Database, utilizador.ID);
                }
                else if (!string.IsNullOrEmpty(utilizador.ExternalID))
                {
                    oldUser = Utilizador.GetByExternalID(utilizador.ExternalID);
                    oldByExt = Utilizador.GetByExternalID(utilizador.ExternalID);
                }


                if (oldByExt != null && utilizador != null && oldByExt.Tipo != utilizador.Tipo)
                {
                    return Result<long>.Error("Alteração do tipo de utilizador não é permitida");
                }


                try
                {
                    if (utilizador.Tipo == UtilizadorTipos.Utilizador) utilizador.Tipo = UtilizadorTipos.Funcionario;
                    // The first entry in processos becomes the user's main process number and
                    // establishment before the copy. The loop below still writes every entry, the
                    // first one included.
                    utilizador.Processo = processos[0].Processo;
                    utilizador.EstablecimentoID = processos[0].EstablecimentoID;
                    ret = ObjectCopy.CopyObject(utilizador, oldUser);

                    if (!ret.Ok)
                    {
                        // Error

                        Log.Debug(ret.Ok + "|" + ret.Value + "|" + ret.Message + "|" + utilizador.Processo, System.Diagnostics.EventLogEntryType.Warning);
                        // A failed copy returns only its message, so nothing in the
                        // per-establishment tables is written.
                        return Result<long>.Error(ret.Message);
                    }


                    // For a new user an empty object is created. In both cases Select(ret.Value)
                    // reloads the saved row, so the loop works from what was stored.
                    if (oldUser == null) oldUser = new Utilizador(Sige3AppBase.Database);

                    oldUser.Select(ret.Value);



                    // These three column names are passed to the per-year copy below. The same
                    // three fields are then assigned explicitly for each establishment.
                    List<string> colunas = new List<string>();
                    colunas.Add("ID");
                    colunas.Add("refEstabelecimento");
                    colunas.Add("refUtilizador");
                    UtilizadorProcessoEstablecimentoList processosEstablecimentos = new UtilizadorProcessoEstablecimentoList(Sige3AppBase.Database);

                    // Existing process/establishment links for the saved user are loaded once.
                    // Each incoming item can then update its own link rather than add a duplicate.
                    processosEstablecimentos.SelectByrefUtilizador(ret.Value);


                    // e gravar os dados
                    foreach (WSProcessoEstablecimento item in processos)
                    {
                        MioApplicationBase.Log("Processo|Estblecimento: " + item.Processo + "|" + item.EstablecimentoID, System.Diagnostics.EventLogEntryType.Warning);

                        // verificar se existe este processo num qualquer estabelecimento
                        UtilizadorProcessoEstablecimento newProcEst = processosEstablecimentos.Find(p => p.refEstablecimento == item.EstablecimentoID);
                        if (newProcEst == null) newProcEst = new UtilizadorProcessoEstablecimento(Sige3AppBase.Database);
                        newProcEst.refUtilizador = ret.Value;
                        newProcEst.refEstablecimento = item.EstablecimentoID;
                        newProcEst.Processo = item.Processo;
                        newProcEst.UpdateOrInsert();

                        // The year defaults to the application's current school year. A null
                        // AnolectivoID fails the lifted > 0 test, so for example null keeps the
                        // default while 7 selects year 7.
                        long anolectivo = Sige3AppBase.AnoLectivoID;
                        if (utilizador.AnolectivoID > 0) anolectivo = utilizador.AnolectivoID ?? 0;

                        UtilizadorAnoLectivoList anolectivos = UtilizadorAnoLectivoList.SelectAllByUtilizadorAnoLectivo(Sige3AppBase.Database, ret.Value, anolectivo);

                        // Each user, year and establishment has at most one year record used here.
                        // A missing one is created with ID 0 so that UpdateOrInsert inserts it.
                        UtilizadorAnoLectivo nanolectivo = anolectivos.Find(p => p.refEstabelecimento == item.EstablecimentoID);

                        if (nanolectivo == null)
                        {
                            nanolectivo = new UtilizadorAnoLectivo(Sige3AppBase.Database);
                            nanolectivo.ID = 0;
                        }

                        // The stored user's year data is copied onto this establishment's record
                        // first. The reference fields and band set next then override it.
                        if (oldUser != null) ObjectCopy.CopyObject(nanolectivo, oldUser.UtilizadorAnoLectivo, colunas);

                        nanolectivo.refEstabelecimento = item.EstablecimentoID;
                        nanolectivo.refUtilizador = ret.Value;
                        nanolectivo.refAnoLectivo = anolectivo;
                        if (utilizador.Escalao != null) nanolectivo.refEscalao = utilizador.Escalao.ID;
                        nanolectivo.UpdateOrInsert();
                    }


                    RegistoAcessoInformacaoHelper.LogCreateOrUpdate(oldByExt, oldUser);

                }
                catch (Exception ex)
                {
                    // Exceptions raised while writing are logged to the custom file and returned
                    // as an error Result.
                    MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarUtilizadorMulti: " + ex.ToString());

                    Log.Debug("1" + utilizador.Nome + " - " + ex.ToString());
                    return Result<long>.Error(ex);
                }
            }
            catch (Exception ex)
            {
                MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarUtilizadorMulti: " + ex.ToString());

                Log.Debug("2" + utilizador.Nome + " - " + ex.ToString());
                return Result<long>.Error(ex);
            }
            // On success the caller receives the saved user's ID taken from the copy result.
            return Result<long>.NewOk(ret.Value);
        }


        /// <summary>
        /// Saves a user matched purely by ExternalID and records the change in the access log.
        /// </summary>
        [WebMethod]
        public Result<long> SalvarUtilzadorByExternID(WSUtilizador utilizador)
        {
            // Log the object serialized Utilizador
            try
            {
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(utilizador);
                MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarUtilzadorByExternID: " + json);

            }
            catch (Exception ex)
            {
                MioApplicationBase.Log(ex);

            }
            // The null-conditional passes a null ExternalID when the user is null, and the lookup
            // runs on that value.
            Utilizador oldByExt = Utilizador.GetByExternalID(utilizador?.ExternalID);


            if (oldByExt != null && utilizador != null && oldByExt.Tipo != utilizador.Tipo)
                return Result<long>.Error("Alteração do tipo de utilizador não é permitida");

            MioApplicationBase.Log("SalvarUtilzadorByExternID", System.Diagnostics.EventLogEntryType.Warning);

            try
            {
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(utilizador);
                // The JSON is logged a second time, now after the type check has passed.
                MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; SalvarUtilzadorByExternID; " + json);

            }
            catch (Exception ex)
            {
                MioApplicationBase.Log(ex);

            }

            Result<long> ret = ObjectCopy.Copy(utilizador, Utilizador.GetByExternalID);
            // The band is set only on success and before the NotOk return, so a failed save never
            // touches bands.
            if (ret.Ok && utilizador.Escalao != null) SetEscalao(ret.Value, utilizador.Escalao.ID);
            if (ret.NotOk) return ret;

            // The user is re-read by the returned ID, so the access log receives both the state
            // before the save and the stored result.
            Utilizador newUser = Utilizador.GetByID(ret.Value);

            RegistoAcessoInformacaoHelper.LogCreateOrUpdate(oldByExt, newUser);

            return ret;
        }

        /// <summary>
        /// This method and the next split the same full list of bands into those that have an
        /// ExternalID and those that do not. A null or empty ExternalID counts as absent.
        /// </summary>
        [WebMethod]
        public List<WSEscalao> GetAllEscalaoWithExternalID()
        {
            List<WSEscalao> list = WSEscalao.GetAll();
            list.RemoveAll(p => string.IsNullOrEmpty(p.ExternalID));
            return list;
        }

        [WebMethod]
        public List<WSEscalao> GetAllEscalaoWithoutExternalID()
        {
            List<WSEscalao> list = WSEscalao.GetAll();
            list.RemoveAll(p => !string.IsNullOrEmpty(p.ExternalID));
            return list;
        }

        /// <summary>
        /// This method and the next split the same full list of classes by whether ExternalID is
        /// null or empty.
        /// </summary>
        [WebMethod]
        public List<WSTurma> GetAllTurmaWithExternalID()
        {
            List<WSTurma> list = WSTurma.GetAll();
            list.RemoveAll(p => string.IsNullOrEmpty(p.ExternalID));
            return list;
        }

        [WebMethod]
        public List<WSTurma> GetAllTurmaWithoutExternalID()
        {
            List<WSTurma> list = WSTurma.GetAll();
            list.RemoveAll(p => !string.IsNullOrEmpty(p.ExternalID));
            return list;
        }

        /// <summary>
        /// Reading every user first writes a Read entry for tblUtilizador to the access log, then
        /// returns only users that have an ExternalID.
        /// </summary>
        [WebMethod]
        public List<WSUtilizador> GetAllUtilizadorWithExternalID()
        {
            RegistoAcessoInformacaoHelper.Log("Utilizadores:", "Read", "tblUtilizador");
            List<WSUtilizador> list = WSUtilizador.GetAll();
            list.RemoveAll(p => string.IsNullOrEmpty(p.ExternalID));
            return list;
        }

        /// <summary>
        /// This method also logs the read, then keeps only users whose ExternalID is null or empty.
        /// </summary>
        [WebMethod]
        public List<WSUtilizador> GetAllUtilizadorWithoutExternalID()
        {
            RegistoAcessoInformacaoHelper.Log("Utilizadores:", "Read", "tblUtilizador");
            List<WSUtilizador> list = WSUtilizador.GetAll();
            list.RemoveAll(p => !string.IsNullOrEmpty(p.ExternalID));
            return list;
        }

        /// <summary>
        /// This method and the next split the same full list of user groups by whether ExternalID
        /// is set.
        /// </summary>
        [WebMethod]
        public List<WSUtilizadorGrupo> GetAllUtilizadorGrupoWithExternalID()
        {
            List<WSUtilizadorGrupo> list = WSUtilizadorGrupo.GetAll();
            list.RemoveAll(p => string.IsNullOrEmpty(p.ExternalID));
            return list;
        }

        [WebMethod]
        public List<WSUtilizadorGrupo> GetAllUtilizadorGrupoWithoutExternalID()
        {
            List<WSUtilizadorGrupo> list = WSUtilizadorGrupo.GetAll();
            list.RemoveAll(p => !string.IsNullOrEmpty(p.ExternalID));
            return list;
        }


        /// <summary>
        /// Unlike the lists above, the schedule filtering is done inside WSHorario.
        /// </summary>
        [WebMethod]
        public List<WSHorario> GetAllHorarioWithExternalID()
        {
            return WSHorario.GetAllWithExternalID();
        }

        [WebMethod]
        public List<WSHorario> GetAllHorarioWithoutExternalID()
        {
            return WSHorario.GetAlllWithoutExternalID();
        }

        /// <summary>
        /// An unknown ID yields an empty list rather than null, so callers can iterate the result
        /// without checking it.
        /// </summary>
        [WebMethod]
        public List<WSHorario> GetHorarioByUtilizadorID(long utilizadorID)
        {
            Utilizador utilizador = Utilizador.GetByID(utilizadorID);

            if (utilizador == null) return new List<WSHorario>();

            return WSHorario.Convert(utilizador.GetHorarioProprio());
        }

        /// <summary>
        /// An unknown ExternalID also yields an empty list. Otherwise the user's own schedule is
        /// converted for the service.
        /// </summary>
        [WebMethod]
        public List<WSHorario> GetHorarioByExternalID(string externalID)
        {
            Utilizador utilizador = Utilizador.GetByExternalID(externalID);

            if (utilizador == null) return new List<WSHorario>();

            return WSHorario.Convert(utilizador.GetHorarioProprio());
        }



        /// <summary>
        /// The database version is reported as Versao and Revisao joined by a dot, so 3 and 12 give
        /// "3.12".
        /// </summary>
        [WebMethod]
        public string GetDatabaseVersion()
        {
            QuabeLor.Business.Config.Versao versao = QuabeLor.Business.Config.Versao.Get(QuabeLor.Sige3.Business.Sige3AppBase.Database);

            return versao.Versao + "." + versao.Revisao;
        }

        [WebMethod]
        public string GetCodeVersion()
        {
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(4);
        }

        /// <summary>
        /// The query parameters are logged before delegating to WSDocumento. Unlike the methods
        /// that serialise objects, this logging is not wrapped in a try/catch.
        /// </summary>
        [WebMethod]
        public List<WSDocumento> GetAllDocumentosNotExported(DateTime dataInicio, DateTime dataFim, long UtilizadorID, long TerceiroID)
        {
            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + ";  " + dataInicio.ToString() + ", " + dataFim.ToString() + ", " + UtilizadorID.ToString() +", " + TerceiroID.ToString());
            return WSDocumento.GetAllNotExported(dataInicio, dataFim, UtilizadorID, TerceiroID);
        }

        /// <summary>
        /// Each ID is processed with a separate provider call, one after another. A null list makes
        /// string.Join throw before any document is marked.
        /// </summary>
        [WebMethod]
        public void MarkDocumentosAsExported(List<long> ExportedIDs)
        {

            MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; MarkDocumentosAsExported; " + string.Join(",", ExportedIDs));

            foreach (long item in ExportedIDs)
                Sige3AppBase.Database.PropertiesProvider.DocumentoTransferidoSetDataEnvio(item);
        }



        /// <summary>
        /// Returns the raw photo bytes of the product with the given ID.
        /// </summary>
        [WebMethod]
        public byte[] GetImagemProduto(WSProduto produto)
        {

            try
            {
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(produto);
                MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetImagemProduto; " + json);

            }
            catch (Exception ex)
            {
                MioApplicationBase.Log(ex);

            }




            Produto prd = Produto.GetByID(produto.ID);
            // A missing product, image or photo all give null, so callers cannot tell these cases
            // apart.
            if (prd == null || prd.Imagem == null || prd.Imagem.Foto == null) return null;



            return prd.Imagem.Foto.Foto;
        }


        /// <summary>
        /// The group and date range are logged, with logging failures swallowed, and the query is
        /// delegated to WSProdutoIO.
        /// </summary>
        [WebMethod]
        public List<WSProdutoIO> GetProdutoIOByGrupoDatas(WSProdutoGrupo grupo, DateTime dataInicio, DateTime dataFim)
        {
            try
            {
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(grupo);
                MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetProdutoIOByGrupoDatas; " + json + ", " + dataInicio.ToString() + ", " + dataFim.ToString());
            }
            catch (Exception ex)
            {
                MioApplicationBase.Log(ex);
            }

            return WSProdutoIO.GetByGrupoDatas(grupo, dataInicio, dataFim);
        }


        /// <summary>
        /// The same pattern is applied per product: log the inputs, then delegate the date-range
        /// query.
        /// </summary>
        [WebMethod]
        public List<WSProdutoIO> GetProdutoIOByProdutoDatas(WSProduto produto, DateTime dataInicio, DateTime dataFim)
        {
            try
            {
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(produto);
                MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetProdutoIOByProdutoDatas; " + json + ", " + dataInicio.ToString() + ", " + dataFim.ToString());
            }
            catch (Exception ex)
            {
                MioApplicationBase.Log(ex);
            }

            return WSProdutoIO.GetByProdutoDatas(produto, dataInicio, dataFim);
        }


        /// <summary>
        /// The same pattern is applied per IRS sector. The query still runs if serialising the
        /// sector fails.
        /// </summary>
        [WebMethod]
        public List<WSProdutoIO> GetProdutoIOBySectorDatas(WSSectorIRS sector, DateTime dataInicio, DateTime dataFim)
        {
            try
            {
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(sector);
                MioApplicationBase.LogCustomInFile("webService", DateTime.Now.ToString("HH:mm:ss") + "; GetProdutoIOBySectorDatas; " + json + ", " + dataInicio.ToString() + ", " + dataFim.ToString());
            }
            catch (Exception ex)
            {
                MioApplicationBase.Log(ex);

            }

            return WSProdutoIO.GetBySectorDatas(sector, dataInicio, dataFim);
        }







    }
}
