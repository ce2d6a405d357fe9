/*
 * Exposes two SOAP operations that let a print system read a user's print balance and charge a
 * print job against it. Both identify the user by parsing UserIdentity as a number and looking up
 * the type-0 user with that number. Both exchange money as integers with an implied count of
 * decimal places given by Decimals. GetBudget converts the user's priority balance for the
 * configured print product into that integer form. SetTransaction turns the integer amount back
 * into a decimal, posts a one-line sale document against the user's priority account, and replies
 * with the new document ID and the balance left.
 */
using QuabeLor.Business.Utilizadores;
using QuabeLor.Business.Utilizadores.Contas;
using QuabeLor.Sige3.Business;
using System;
using System.Web;
using System.Web.Services;
using QuabeLor.Applications;
using QuabeLor.Applications.SIGE3;
using QuabeLor.Business.MioApplication;

namespace PrintAnyWay
{
    /// <summary>
    /// Descrição resumida de PrintAnyWayWS
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class PrintAnyWayWS : System.Web.Services.WebService
    {
        static SIGE3WebServiceApp App;
        /// <summary>
        /// Started records whether the shared application has been started, and StartLock guards
        /// the check-and-set so that two requests creating instances together don't both start it.
        /// </summary>
        static bool Started;
        static readonly object StartLock = new object();
        /// <summary>
        /// Reports the user's print-product balance as an integer plus a decimal count. It gives
        /// Status 0 on success and Status 1 when UserIdentity isn't numeric or no user matches.
        /// After any exception, which is logged, it returns null.
        /// </summary>
        [WebMethod]
        public GetBudgetRequestData GetBudget(GetBudgetModel user)
        {
            try
            {

                long processo;
                if (long.TryParse(user.UserIdentity, out processo))
                {
                    var utilizador = Utilizador.GetByProcessoTipo(processo, 0);
                    if (utilizador != null)
                    {
                        MioApplicationBase.Log("Utilizador not null" + processo, System.Diagnostics.EventLogEntryType.Error);
                        var saldoPrioritario = utilizador.GetSaldoPrioritario(QuabeLor.Business.MioApplication.SIGE.Params.ProdutoImpressao, null);
                        // Reads the decimal's scale: element 3 of decimal.GetBits holds sign and
                        // scale, with the scale in bits 16 to 23, which is byte 2 of that int on a
                        // little-endian machine. For 12.50 the scale is 2, so the reply has
                        // Decimals 2 and Budget 12.50 × 100 = 1250, while 12.5 would give 125 with
                        // Decimals 1.
                        var decimais = System.BitConverter.GetBytes(decimal.GetBits(saldoPrioritario)[3])[2];

                        MioApplicationBase.Log("Utilizador not null saldo= " + saldoPrioritario + " " + processo, System.Diagnostics.EventLogEntryType.Error);
                        // The (int) cast truncates toward zero, and a scaled balance outside int
                        // range throws OverflowException, which the catch turns into a null reply.
                        return new GetBudgetRequestData
                        {
                            BcVersion = "1",
                            Budget = (int)(saldoPrioritario * (decimal)(int)Math.Pow(10, decimais)),
                            Decimals = decimais,
                            Status = 0,
                            StatusDescription = "Sucesso"
                        };
                    }
                    else
                    {
                        MioApplicationBase.Log("Utilizador desconhecido" + processo, System.Diagnostics.EventLogEntryType.Error);
                        return new GetBudgetRequestData { BcVersion = "1", Status = 1, StatusDescription = " Erro, utilizador/conta inválida" };
                    }
                }
                else
                {
                    return new GetBudgetRequestData
                    {
                        BcVersion = "1",
                        Budget = 0,
                        Decimals = 0,
                        Status = 1,
                        StatusDescription = " Erro, utilizador/conta inválida"
                    };
                }
            }
            catch (Exception ex)
            {
                MioApplicationBase.Log(ex);
                return null;
            }
        }
        /// <summary>
        /// ASMX builds an instance per request, so this runs on every call, but only the first
        /// caller through the lock creates and runs the shared application.
        /// </summary>
        public PrintAnyWayWS()
        {
            lock (StartLock)
            {
                if (!Started)
                {
                    Started = true;
                    App = new SIGE3WebServiceApp();
                    MioApplicationBase.Run(App);
                }
            }
        }

        /// <summary>
        /// Charges Amount, scaled down by 10^Decimals, to the user's priority account as a sale of
        /// the print product. A non-numeric identity, an unknown user or a negative amount gives
        /// Status 1. A failed posting or any exception gives Status 2 with the error text.
        /// </summary>
        [WebMethod]
        public TransactionResponceData SetTransaction(SetTransationModel model)
        {
            try
            {
                
                long processo;
                if (!long.TryParse(model.UserIdentity, out processo))
                {
                    return new TransactionResponceData
                    {
                        BcVersion = "1",
                        Status = 1,
                        StatusDescription = "Erro, utilizador/conta inválida"
                    };
                }

                var utilizador = Utilizador.GetByProcessoTipo(processo, 0);
                if (utilizador == null)
                {
                    return new TransactionResponceData
                    {
                        BcVersion = "1",
                        Status = 1,
                        StatusDescription = "Erro, utilizador/conta inválida"
                    };
                }

                if (model.Amount < 0)
                {
                    return new TransactionResponceData
                    {
                        BcVersion = "1",
                        Status = 1,
                        StatusDescription = "Erro, valor inválido"
                    };
                }

                var documento = new QuabeLor.Business.Documentos.Documento(Sige3AppBase.Database);
                var now = Sige3AppBase.Now;
                var serie = QuabeLor.Business.MioApplication.SIGE.Params.Serie.GetSerie(now, QuabeLor.Types.Enums.TipoConfiguracaoSerie.Loja);
                // Amount 200 with Decimals 2 becomes 200 / 100 = 2.00, and the header is filled
                // from the priority account chosen for that value.
                documento.FillUtilizador(serie, now, utilizador.GetContaPrioritaria(model.Amount / (decimal)(int)Math.Pow(10, model.Decimals), QuabeLor.Business.MioApplication.SIGE.Params.ProdutoImpressao, null));

                // The same account lookup is repeated; its type decides which PrecoProduto
                // argument carries the value: the second for Premios accounts, the first
                // otherwise.
                var c = utilizador.GetContaPrioritaria(model.Amount / (decimal)(int)Math.Pow(10, model.Decimals), QuabeLor.Business.MioApplication.SIGE.Params.ProdutoImpressao, null);
                if (c.Tipo == ContaTipos.Premios)
                    documento.Linhas.AddNormal(QuabeLor.Business.MioApplication.SIGE.Params.ProdutoImpressao, 1, new QuabeLor.Business.Produtos.PrecoProduto(0, model.Amount / (decimal)(int)Math.Pow(10, model.Decimals)));
                else
                    documento.Linhas.AddNormal(QuabeLor.Business.MioApplication.SIGE.Params.ProdutoImpressao, 1, new QuabeLor.Business.Produtos.PrecoProduto(model.Amount / (decimal)(int)Math.Pow(10, model.Decimals), 0));


                var r = documento.InsertAndIntegrate(); //por defeito nao grava o movimento financeiro e conta no caso do atendimento pos
                if (!r.IsOk())
                {
                    //08102015 mantem codigo na resposta, para depois aparecer a mensagem de que falta saldo ao utilizador
                    return new TransactionResponceData
                    { 
                        Status = 2,
                        StatusDescription = r.GetErrorMessage()
                    };
                }
                else
                {
                    // Budject is read after the posting, so it is the balance left after this
                    // charge, in the request's units; RequestDT uses the current culture's default
                    // format.
                    return new TransactionResponceData
                    {
                        Status = 0,//sucesso
                        StatusDescription = "Sucesso",
                        BcVersion = "1",
                        Decimals = model.Decimals,
                        Budject = (int)(utilizador.GetSaldoPrioritario(QuabeLor.Business.MioApplication.SIGE.Params.ProdutoImpressao, null) * (decimal)(int)Math.Pow(10, model.Decimals)),
                        RequestDT = Sige3AppBase.Now.ToString(),
                        TransactionAmount = model.Amount,
                        TransactionId = r.Documento.ID.ToString(),
                        UserIdentity = model.UserIdentity
                    };
                }

            }
            catch (Exception ex)
            {
                MioApplicationBase.Log(ex);
                // Unlike GetBudget, an exception here still yields a filled reply.
                return new TransactionResponceData
                {
                    Status = 2,//erro do sige3
                    StatusDescription = ex.Message
                };

            }
        }
    }

    public class GetBudgetModel
    {
        public string BcVersion { get; set; }
        public string UserIdentity { get; set; }
    }
    public class GetBudgetRequestData
    {
        /*
         <GetBudgetRequestData>
                            <BcVersion>1</BcVersion> 
                            <Budget>100</Budget> 
                            <Decimals>1</Decimals> 
                            <UserIdentity>Teste058</UserIdentity> 
                            <Status>0</Status> 
                            <StatusDescription>...</StatusDescription> 
                          </GetBudgetRequestData>
         */
        public string BcVersion { get; set; }
        /// <summary>
        /// Balance in units of 10^-Decimals: 1250 with Decimals 2 stands for 12.50.
        /// </summary>
        public int Budget { get; set; }
        public int Decimals { get; set; }
        public string UserIdentity { get; set; }
        public int Status { get; set; }
        public string StatusDescription { get; set; }
    }

    public class SetTransationModel
    {
        /*
          <TransactionRequestData> 
                      <BcVersion>1</BcVersion> 
                      <UserIdentity>Teste058</UserIdentity> 
                      <Amount>200</Amount> 
                      <TransactionDate>.NET Timestamp</TransactionDate> 
                      <TransactionID >1</TransactionID> 
                      <Decimals>2</Decimals> 
                    </TransactionRequestData>
         */
        public string BcVersion { get; set; }
        public int Decimals { get; set; }
        /// <summary>
        /// Integer amount with Decimals implied places, e.g. 200 with Decimals 2 is 2.00; negative
        /// values are rejected.
        /// </summary>
        public int Amount { get; set; }
        public string UserIdentity { get; set; }
        public DateTime TransactionDate { get; set; }
        public string TransactionId { get; set; }
    }
    public class TransactionResponceData
    {
        /*
         * <TransactionRequestData> 
                  <BcVersion>1</BcVersion> 
                  <UserIdentity>Teste058</UserIdentity> 
                  <Budget>900</Budget> 
                  <TransactionAmount>200</TransactionAmount > 
                  <TransactionID >1</TransactionID > 
                  <Decimals>1</Decimals> 
                  <RequestDT>.NET Timestamp</RequestDT> 
                  <Status>0</Status > 
                  <StatusDescription>...</StatusDescription> 
                </TransactionRequestData>
         */

        public string BcVersion { get; set; }
        public int Decimals { get; set; }
        /// <summary>
        /// Balance remaining after the transaction, in the same units as Amount.
        /// </summary>
        public int Budject { get; set; }
        public string UserIdentity { get; set; }
        public int TransactionAmount { get; set; }
        public string TransactionId { get; set; }
        public string RequestDT { get; set; }
        public string StatusDescription { get; set; }
        /// <summary>
        /// 0 success, 1 rejected input, 2 failed posting or exception.
        /// </summary>
        public int Status { get; set; }
    }
}
