/*
 * Web service for account top-ups. AskRecharge checks the user and, for the one SYSID it knows,
 * gets a token and a payment transaction from MBRentarelAPI. It then stores a pending movement
 * that has no document yet. setRecharge confirms a payment by transaction id: it creates the
 * top-up document, links it to the movement or creates a new movement, and commits. After that it
 * sends the account's new ledger entry to every URL in BaseAPI.Urls. TransferInfo is the receiving
 * end of that send: it inserts an entry with the ID it is given. Two static locks keep top-up
 * requests and confirmations each running one at a time.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web;
using System.Web.Services;
using QuabeLor;

using QuabeLor.Business.Documentos;
using QuabeLor.Business.MioApplication.SIGE;
using QuabeLor.Business.Planos;
using QuabeLor.Sige3.Business;
using Applications = QuabeLor.Applications;

namespace CarregamentoAPI
{
    /// <summary>
    /// Summary description for CarregamentoAPI
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class CarregamentoAPI : System.Web.Services.WebService
    {
        /// <summary>
        /// Static, so they are shared by every service instance in the process. ASMX creates an
        /// instance per request, so instance fields could not serialize calls. One lock serves
        /// AskRecharge and the other serves setRecharge, so a request and a confirmation can still
        /// run at the same time.
        /// </summary>
        private static object processacarregamentos = new object();
        private static object processacallbacks = new object();

        /// <summary>
        /// Returns the new movement ID on success, or an error text. valor is passed unchanged to
        /// the external request and to the movement; setRecharge divides the same kind of value by
        /// 100 to get the document amount.
        /// </summary>
        [WebMethod]
        public Result<long> AskRecharge(Int32 valor, Int64 processo, Int32 tipoutilizador, string Identificador, String telemovel)
        {
            try
            {
                var utilizador = QuabeLor.Business.Utilizadores.Utilizador.GetByProcessoTipo(processo, tipoutilizador);

                // processo 0 is rejected even when a user is found for it.
                if (utilizador == null || processo == 0)
                {
                    Applications.MioApplicationBase.Log("Utilizador inválido");
                    return Result<long>.Error("Utilizador inválido");
                }
                else if (utilizador.Conta == null)
                {
                    Applications.MioApplicationBase.Log("Conta inválida");
                    return Result<long>.Error("Conta inválida");
                }

                Applications.MioApplicationBase.Log("AskRecharge 1");

                // The lock is held across both external HTTP calls, which have a 15 s timeout
                // each. One slow request therefore delays every other AskRecharge for up to about
                // 30 s.
                lock (processacarregamentos)
                {
                    Applications.MioApplicationBase.Log("AskRecharge 2");

                    // Only "UNISASUL" is handled. Any other SYSID breaks out of the switch and
                    // ends with the "SYSID Desconhecido" error below.
                    switch (QuabeLor.Business.Licences.Licenca.SYSID)
                    {
                        case "UNISASUL":

                            // An empty string comes back on failure and is not checked here. The
                            // transaction request still runs, and its reply decides the outcome.
                            var token = MBRentarelAPI.getTokenToTransaction();

                            // A null telemovel throws at Trim. The outer catch turns that into an
                            // error result carrying the exception message.
                            var transationresp = MBRentarelAPI.askTransaction(token, valor, telemovel.Trim(), utilizador.Processo.ToString());
                            if (transationresp == null)
                                return Result<long>.Error("Pedido de transacção falhou");

                            // int.Parse throws on a null or non-numeric status, and the outer
                            // catch handles that. Status 0 is success; any other number is sent
                            // back as the error text.
                            switch (int.Parse(transationresp.statusCode))
                            {
                                case 0: // Sucesso
                                    // Stored with document reference 0, which marks it as pending.
                                    // A later setRecharge with the same transaction id fills in
                                    // refDocumento. The phone is stored untrimmed here, even
                                    // though the trimmed form was sent.
                                    var idmov = DocumentoAPI.InsertMovimento(transationresp.id, 0, DateTime.Now, telemovel, Identificador, utilizador.UtilizadorID, valor, TiposDocumentoMBWay.None, QuabeLor.Enums.TipoPaymentProvider.None);

                                    // InsertMovimento reports failure as a value of 0 or less, and
                                    // no ID is returned in that case.
                                    if (idmov <= 0)
                                    {
                                        Applications.MioApplicationBase.Log("AskRecharge fim erro: Movimento inválido");
                                        return Result<long>.Error("Movimento inválido");
                                    }

                                    Applications.MioApplicationBase.Log("AskRecharge fim " + idmov.ToString());
                                    return Result<long>.NewOk(idmov);
                                default:
                                    Applications.MioApplicationBase.Log("AskRecharge fim erro: " + transationresp.statusCode);
                                    return Result<long>.Error(transationresp.statusCode);
                            }
                        default:
                            break;
                    }
                }

                Applications.MioApplicationBase.Log("AskRecharge fim");
                return Result<long>.Error("SYSID Desconhecido");
            }
            catch (Exception ex)
            {
                Applications.MioApplicationBase.Log("AskRecharge Erro:" + ex.ToString(), EventLogEntryType.Error);
                return Result<long>.Error(ex.Message);
            }
        }

        /// <summary>
        /// Inserts the entry with the ID carried in the message rather than a new one, so the entry
        /// keeps the ID it had where it was created. Every field is logged first. Any exception
        /// becomes an error result.
        /// </summary>
        [WebMethod]
        public Result TransferInfo(QuabeLor.WebServices.DataClasses.WSPlanoCC plano)
        {
            try
            {
                Applications.MioApplicationBase.Log("TransferInfo " + plano.ID.ToString() + "|" + plano.Data.ToString() + "|" + plano.Descricao + "|" + plano.Igonar.ToString() + "|" + plano.IsSaldoInicial.ToString() + "|" + plano.Mes.ToString() + "|" + plano.PC.ToString() + "|" + plano.refDocumento.ToString() + "|" + plano.refFechoCaixa.ToString() + "|" + plano.refPlano.ToString() + "|" + plano.UPD.ToString() + "|" + plano.USR.ToString() + "|" + plano.Valor.ToString());

                Sige3AppBase.Database.PropertiesProvider.Plano_InsertWithID(plano.ID, plano.Data, plano.Descricao, plano.Igonar, plano.IsSaldoInicial, plano.Mes, plano.PC, plano.refDocumento, plano.refFechoCaixa, plano.refPlano, plano.UPD, plano.USR, plano.Valor);

                return Result.NewOk();
            }
            catch (Exception ex)
            {
                Applications.MioApplicationBase.Log("TransferInfo Erro:" + ex.ToString(), EventLogEntryType.Error);
                return Result.Error(ex);
            }
        }

        /// <summary>
        /// Return codes: 0 means done or already done, 1 means unknown user or no account, 2 means
        /// the document or movement could not be saved and was rolled back, and 9 means an
        /// exception. A repeated call for an already linked transaction returns 0 without a second
        /// top-up.
        /// </summary>
        [WebMethod]
        public Int32 setRecharge(Int32 valor, Int64 processo, Int32 tipoutilizador, String transactionid, string modocarregamento)
        {
            try
            {

                Applications.MioApplicationBase.Log("setRecharge " + valor.ToString() + "|" + processo.ToString() + "|" + tipoutilizador.ToString() + "|" + transactionid + "|" + modocarregamento);

                var utilizador = QuabeLor.Business.Utilizadores.Utilizador.GetByProcessoTipo(processo, tipoutilizador);

                if (utilizador == null || processo == 0)
                {
                    Applications.MioApplicationBase.Log("Utilizador inválido");
                    return 1;
                }
                else if (utilizador.Conta == null)
                {
                    Applications.MioApplicationBase.Log("Conta inválida");
                    return 1;
                }

                lock (processacallbacks)
                {
                    // The movement is looked up inside the lock. Two callbacks for the same
                    // transaction therefore cannot both see it unlinked and both create a
                    // document.
                    var mov = DocumentoAPI.DocumentoMovimento(transactionid);

                    if (mov != null && mov.refDocumento > 0)
                    {
                        Applications.MioApplicationBase.Log("Carregamentos Já realizado");
                        return 0;
                    }

                    // Opens a transaction only when none is open. The CommitIfStartedByMe and
                    // RollbackIfStartedByMe calls below act only when this call opened it.
                    Sige3AppBase.Database.StartTransactionIfStartedByMe();
                    try
                    {
                        // The amount is divided by 100 as a decimal: valor 1250 gives 12.50. The
                        // document number series comes from Params.Multibanco.SerieCarregamentoMB.
                        var doc = utilizador.Conta.CarregamentoMB(false, ((decimal)valor) / 100, Sige3AppBase.Now, Params.Multibanco.SerieCarregamentoMB, modocarregamento);

                        if (doc == null)
                        {
                            Sige3AppBase.Database.RollbackIfStartedByMe();
                            Applications.MioApplicationBase.Log("Carregamentos MB ERRO erro a gerar documento");
                            return 2;
                        }

                        // A pending movement from AskRecharge is linked to the new document. When
                        // there was no prior request, a new movement is inserted, already linked
                        // and with an empty phone and identifier.
                        if (mov != null)
                        {
                            mov.refDocumento = doc.DocumentoID;

                            if (!mov.Update())
                            {
                                Sige3AppBase.Database.RollbackIfStartedByMe();
                                Applications.MioApplicationBase.Log("Carregamentos MB ERRO erro a gravar movimento");
                                return 2;
                            }
                        }
                        else
                        {
                            var idocumento = DocumentoAPI.InsertMovimento(transactionid, doc.DocumentoID, DateTime.Now, "", "", doc.refUtilizador, valor, TiposDocumentoMBWay.None, QuabeLor.Enums.TipoPaymentProvider.None);

                            if (idocumento <= 0)
                            {
                                Sige3AppBase.Database.RollbackIfStartedByMe();
                                Applications.MioApplicationBase.Log("Carregamentos MB ERRO erro a gravar movimento");

                                return 2;
                            }
                        }

                        // The commit comes before the forwarding, so a failure at a remote URL
                        // cannot undo the saved top-up.
                        Sige3AppBase.Database.CommitIfStartedByMe();

                        // Loads the ledger entries of the new document and keeps only the one on
                        // the account's own plan. If there is no such entry, nothing is forwarded.
                        var DocPlanos = new PlanoCCList(Sige3AppBase.Database);

                        DocPlanos.SelectByDocumento(doc);

                        var pcc = DocPlanos.Find(p => p.refPlano == utilizador.Conta.refPlano);

                        if (pcc != null)
                            Applications.MioApplicationBase.Log("URL: a redireccionar " + pcc.ID.ToString());

                        var plano = pcc == null ? null : CopyObject(pcc);

                        if (plano != null)
                        foreach (string surl in BaseAPI.Urls)
                        {
                            try
                            {
                                Applications.MioApplicationBase.Log("URL: a redireccionar " + surl);
                                // A new proxy is created for each URL, with a 20 s timeout. The
                                // call is asynchronous and its completion handler is empty, so the
                                // remote result is never read. An exception for one URL is logged
                                // and does not stop the others.
                                RedirectAPI.Service1 clientecarr = new RedirectAPI.Service1();

                                clientecarr.Url = surl;
                                clientecarr.Timeout = 20000;
                                clientecarr.TransferInfoCompleted += new RedirectAPI.TransferInfoCompletedEventHandler(clientecarr_TransferInfoCompleted);
                                clientecarr.TransferInfoAsync(plano);
                            }
                            catch (Exception exr) { Applications.MioApplicationBase.Log("URL: erro a redireccionar " + surl + " " + exr.Message); }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Rolls back when this call opened the transaction, resets the database
                        // object and reports 9.
                        Sige3AppBase.Database.RollbackIfStartedByMe();
                        Applications.MioApplicationBase.Log("Carregamentos MB ERRO " + ex.Message);
                        Sige3AppBase.Database.Reset();
                        return 9;
                    }
                }

                return 0;
            }
            catch (Exception ex)
            {
                // Any failure outside the transaction block also returns 9.
                Applications.MioApplicationBase.Log("TransferInfo:" + ex.ToString());
                return 9;
            }

        }

        /// <summary>
        /// Attached to every asynchronous TransferInfo call and does nothing, so the outcome of the
        /// forwarding is discarded.
        /// </summary>
        void clientecarr_TransferInfoCompleted(object sender, RedirectAPI.TransferInfoCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Copies a business ledger entry field by field into the proxy type, which carries the
        /// same fields that TransferInfo receives.
        /// </summary>
        private RedirectAPI.WSPlanoCC CopyObject(PlanoCC pcc)
        {
            RedirectAPI.WSPlanoCC plano = new RedirectAPI.WSPlanoCC();

            plano.Data = pcc.Data;
            plano.Descricao = pcc.Descricao;
            plano.ID = pcc.ID;
            plano.Igonar = pcc.Igonar;
            plano.IsSaldoInicial = pcc.IsSaldoInicial;
            plano.Mes = pcc.Mes;
            plano.PC = pcc.PC;
            plano.refDocumento = pcc.refDocumento;
            plano.refFechoCaixa = pcc.refFechoCaixa;
            plano.refPlano = pcc.refPlano;
            plano.UPD = pcc.UPD;
            plano.USR = pcc.USR;
            plano.Valor = pcc.Valor;

            return plano;
        }

    }
}
