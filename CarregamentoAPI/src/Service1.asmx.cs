/*
 * Exposes three SOAP operations for recharging a user account. AskRecharge finds the user, asks
 * the external payment API for a transaction and records a pending movement under the returned
 * transaction id. setRecharge later receives that id, creates the recharge document in a database
 * transaction, links or inserts the movement and commits. It then sends the resulting plan line to
 * each configured redirect URL through the RedirectAPI client. TransferInfo accepts a plan line in
 * that same shape and inserts it. Two static locks serialize the two recharge operations within
 * the process.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using QuabeLor;
using QuabeLor.Sige3.Business;


using QuabeLor.BusinessLayer;
using QuabeLor.BusinessLayer.Config;
using QuabeLor.Data.Sige3;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Business.Documentos;
using QuabeLor.Business.Planos;
using QuabeLor.Enums;
using CarregamentoAPI.RedirectAPI;
using Result = QuabeLor.Result;
using Applications = QuabeLor.Applications;


namespace CarregamentoAPI
{
    /// <summary>
    /// Summary description for Service1
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class Service1 : System.Web.Services.WebService
    {
        /// <summary>
        /// This lock is static, so all requests in the process share it. Only one AskRecharge runs
        /// its remote calls at a time, and each waits through up to two 15-second HTTP calls of the
        /// one before it.
        /// </summary>
        static object processacarregamentos = new object();
        /// <summary>
        /// Serializes setRecharge, so the check for an existing movement and the creation of the
        /// document happen as one step per process. Two callbacks with the same transaction id
        /// cannot both see it as new here.
        /// </summary>
        static object processacallbacks = new object();

        /// <summary>
        /// Returns the new movement id on success, or an error result whose message is the reason
        /// or the remote statusCode.
        /// </summary>
        [WebMethod]
        public Result<long> AskRecharge(int valor, long processo, int tipoutilizador, string Identificador, string telemovel)
        {
            try
            {
                Utilizador u = Utilizador.GetByProcessoTipo(processo, tipoutilizador);

                // A processo of 0 is rejected even if a user is found for it.
                if (u == null || processo == 0)
                {
                    Applications.MioApplicationBase.Log("Utilizador inválido");
                    return Result<long>.Error("Utilizador inválido");
                }

                if (u.Conta == null)
                {
                    Applications.MioApplicationBase.Log("Conta inválida");
                    return Result<long>.Error("Conta inválida");
                }
 
                Applications.MioApplicationBase.Log("AskRecharge 1");
                lock (processacarregamentos)
                {
                    Applications.MioApplicationBase.Log("AskRecharge 2");
                   
                    // Only one SYSID value is handled; any other licence returns an error without
                    // calling the remote API.
                    switch (QuabeLor.Business.Licences.Licenca.SYSID)
                    {
                        case "OBRONIA" :
                            string token = MBRentarelAPI.getTokenToTransaction();
                            TransactionResponse res = MBRentarelAPI.askTransaction(token, valor, telemovel.Trim(), u.Processo.ToString());
                            // A null reply means the HTTP call or its parsing failed, and
                            // askTransaction has already logged the detail.
                            if (res == null)
                                return Result<long>.Error("Pedido de transacção falhou");
                            // A statusCode of "0" records the movement, while a code such as "5"
                            // goes back to the caller as the error text "5". A non-numeric
                            // statusCode throws and is reported through the catch below.
                            if (int.Parse(res.statusCode) == 0)
                            {
                                // The movement is stored under the remote transaction id with
                                // document 0, which marks it as not yet fulfilled; setRecharge
                                // later finds it by that id and fills in refDocumento.
                                long movid = QuabeLor.Business.Documentos.DocumentoAPI.InsertMovimento(res.id, 0, DateTime.Now, telemovel, Identificador, u.UtilizadorID, valor, TiposDocumentoMBWay.Indefinido, TipoPaymentProvider.OEN, false, "", "");
                                if (movid < 1)
                                {
                                    Applications.MioApplicationBase.Log("AskRecharge fim erro: Movimento inválido");
                                    return Result<long>.Error("Movimento inválido");

                                }
                                else
                                {
                                    Applications.MioApplicationBase.Log("AskRecharge fim " + movid);
                                    return Result<long>.NewOk(movid);
                                }
                            }
                            else
                            {
                                Applications.MioApplicationBase.Log("AskRecharge fim erro: " + res.statusCode);
                                return Result<long>.Error(res.statusCode);
                            }
                        default:
                            Applications.MioApplicationBase.Log("AskRecharge fim");
                            return Result<long>.Error("SYSID Desconhecido");
                    }
                }

                
            }
            catch(Exception ex)
            {
                Applications.MioApplicationBase.Log("AskRecharge Erro:" + ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
                return Result<long>.Error(ex.Message);
            }
        }

        /// <summary>
        /// Inserts the received plan line under its own ID rather than a new one. Any failure,
        /// including a null plan, is logged and returned as an error result.
        /// </summary>
        [WebMethod]
        public Result TransferInfo(QuabeLor.WebServices.DataClasses.WSPlanoCC plano)
        {
            try
            {
                Applications.MioApplicationBase.Log("TransferInfo " + plano.ID + "|" + plano.Data + "|" + plano.Descricao + "|" + plano.Igonar + "|"+ plano.IsSaldoInicial+ "|" + plano.Mes+"|"+plano.PC+"|"+plano.refDocumento+"|"+plano.refFechoCaixa+"|"+plano.refPlano+"|"+plano.UPD+"|"+plano.USR+"|"+plano.Valor);
                Sige3AppBase.Database.PropertiesProvider.Plano_InsertWithID(
                plano.ID,plano.Data,plano.Descricao,plano.Igonar,plano.IsSaldoInicial,plano.Mes,plano.PC,plano.refDocumento,
                plano.refFechoCaixa,plano.refPlano,plano.UPD,plano.USR,plano.Valor);
                return Result.NewOk();
            }
            catch(Exception ex)
            {
                Applications.MioApplicationBase.Log("TransferInfo Erro:" + ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
                return Result.Error(ex);

            }
        }

        /// <summary>
        /// Returns 0 when the recharge was made now or had already been made for this transaction
        /// id, 1 when the user or account is invalid, 2 when the document or movement could not be
        /// saved, and 9 on an exception.
        /// </summary>
        [WebMethod]
        public int setRecharge(int valor, long processo, int tipoutilizador, string transactionid, string modocarregamento)
        {

            int res;
            try
            {
                Applications.MioApplicationBase.Log("setRecharge " + valor + "|" + processo + "|" + tipoutilizador + "|" + transactionid +"|"+ modocarregamento);
                Utilizador u = Utilizador.GetByProcessoTipo(processo, tipoutilizador);

                if (u == null || processo == 0)
                {
                    Applications.MioApplicationBase.Log("Utilizador inválido");
                    res = 1;
                }
                else
                {
                    if (u.Conta == null)
                    {
                        Applications.MioApplicationBase.Log("Conta inválida");
                        res = 1;
                    }
                    else
                    {

                        lock (processacallbacks)
                        {
                            // A movement that already has a document means this transaction id was
                            // processed before, so the call succeeds without recharging again. A
                            // movement with refDocumento 0 is the one AskRecharge left pending.
                            DocumentoAPI mov = DocumentoAPI.DocumentoMovimento(transactionid);

                            if (mov != null && mov.refDocumento > 0)
                            {
                                Applications.MioApplicationBase.Log("Carregamentos Já realizado");
                                res = 0;
                            }
                            else
                            {
                                // Every exit between here and the commit rolls back first, so a
                                // failed document or movement write leaves no partial recharge.
                                Sige3AppBase.Database.StartTransactionIfStartedByMe();
                                try
                                {
                                    // valor is divided by 100, so 1250 becomes 12.50, credited
                                    // with the configured recharge series and the given
                                    // modocarregamento.
                                    Documento doc = u.Conta.CarregamentoMB(false, ((decimal)valor / 100), Sige3AppBase.Now, QuabeLor.Business.MioApplication.SIGE.Params.Multibanco.SerieCarregamentoMB, modocarregamento);

                                    if (doc == null)
                                    {
                                        Sige3AppBase.Database.RollbackIfStartedByMe();

                                        Applications.MioApplicationBase.Log("Carregamentos MB ERRO erro a gerar documento");
                                        res = 2;
                                        return res;
                                    }
                                    else
                                    {
                                        // A pending movement from AskRecharge is linked to the new
                                        // document; without one, a new movement is inserted that
                                        // already points to the document.
                                        if (mov != null)
                                        {
                                            mov.refDocumento = doc.DocumentoID;
                                            if (!mov.Update())
                                            {
                                                Sige3AppBase.Database.RollbackIfStartedByMe();

                                                Applications.MioApplicationBase.Log("Carregamentos MB ERRO erro a gravar movimento");
                                                res = 2;
                                                return res;
                                            }
                                        }
                                        else
                                        {
                                            long moid = DocumentoAPI.InsertMovimento(transactionid, doc.DocumentoID, DateTime.Now, "", "", doc.refUtilizador, valor, TiposDocumentoMBWay.Indefinido, TipoPaymentProvider.OEN, false, "", "");
                                            if (moid < 1)
                                            {
                                                Sige3AppBase.Database.RollbackIfStartedByMe();

                                                Applications.MioApplicationBase.Log("Carregamentos MB ERRO erro a gravar movimento");
                                                res = 2;
                                                return res;
                                            }

                                        }
                                        // The commit comes before forwarding, so the forwarding
                                        // calls below do not run inside the transaction.
                                        Sige3AppBase.Database.CommitIfStartedByMe();

                                        PlanoCCList planos = new PlanoCCList(Sige3AppBase.Database);
                                        planos.SelectByDocumento(doc);
                                        // Only the plan line for the account's own plan is
                                        // forwarded; if the document produced none, nothing is
                                        // sent.
                                        PlanoCC pcc = planos.Find(p => p.refPlano == u.Conta.refPlano);
                                        if (pcc != null)
                                            Applications.MioApplicationBase.Log("URL: a redireccionar " + pcc.ID);
                                        
                                        List<string> erros = new List<string>();
                                        WSPlanoCC wspcc = pcc == null ? null : CopyObject(pcc);

                                        if (wspcc != null)
                                        foreach (string s in BaseAPI.Urls)
                                        {
                                            try
                                            {
                                                Applications.MioApplicationBase.Log("URL: a redireccionar " + s);
                                                // A separate client is made for each URL.
                                                // TransferInfoAsync returns without waiting, so
                                                // setRecharge does not block on the redirect
                                                // targets, and the per-URL catch sees only failures
                                                // that happen while starting the call.
                                                RedirectAPI.Service1 wsr = new RedirectAPI.Service1();
                                                wsr.Url = s;
                                                wsr.Timeout = 20000;
                                                // The completion handler is empty, so results and
                                                // errors of the forwarded calls are not examined.
                                                wsr.TransferInfoCompleted += new TransferInfoCompletedEventHandler(clientecarr_TransferInfoCompleted);
                                                wsr.TransferInfoAsync(wspcc);
                                            }
                                            catch (Exception ex)
                                            {
                                                Applications.MioApplicationBase.Log("URL: erro a redireccionar " + s + " " + ex.Message);
                                            }
                                        }

                                    }
                                }
                                catch (Exception ex)
                                {
                                    Sige3AppBase.Database.RollbackIfStartedByMe();

                                    Applications.MioApplicationBase.Log("Carregamentos MB ERRO " + ex.Message);
                                    // After a failed transaction the database object is reset
                                    // before 9 is returned.
                                    Sige3AppBase.Database.Reset();

                                    res = 9;
                                    return res;
                                }
                            }
                        }
                        // Reached both on the already-processed path and after a successful
                        // recharge.
                        res = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Applications.MioApplicationBase.Log("TransferInfo:" + ex.ToString());
                // Any exception outside the inner transaction, such as one during the user lookup,
                // yields 9.
                res = 9;
            }

            return res;
        }

        private void clientecarr_TransferInfoCompleted(object sender, TransferInfoCompletedEventArgs e)
        {
            
        }

        /// <summary>
        /// Copies each field of the stored plan line into the generated SOAP type, because the
        /// client proxy only accepts its own WSPlanoCC class.
        /// </summary>
        private WSPlanoCC CopyObject(PlanoCC pcc)
        {
            WSPlanoCC wspcc = new WSPlanoCC();
            
            wspcc.Data = pcc.Data;
            wspcc.Descricao = pcc.Descricao;
            wspcc.ID = pcc.ID;
            wspcc.Igonar = pcc.Igonar;
            wspcc.IsSaldoInicial = pcc.IsSaldoInicial;
            wspcc.Mes = pcc.Mes;
            wspcc.PC = pcc.PC;
            wspcc.refDocumento = pcc.refDocumento;
            wspcc.refFechoCaixa = pcc.refFechoCaixa;
            wspcc.refPlano = pcc.refPlano;
            wspcc.UPD = pcc.UPD;
            wspcc.USR = pcc.USR;
            wspcc.Valor = pcc.Valor;

            return wspcc;
        }
    }
}
