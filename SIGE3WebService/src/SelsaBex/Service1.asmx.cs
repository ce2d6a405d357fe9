/*
 * Exposes SOAP operations for a print-accounting client: reading a user's print balance, charging
 * printed work against it, and returning a stored document as a PDF. GetBudget and SetTransaction
 * resolve the user the same way, by process number or card serial depending on a configuration
 * setting. Both then exclude the account types blocked for any of the user's groups before reading
 * the balance for the configured print product. SetTransaction hands the descaled amount to
 * VendaImpressoes, which posts a one-line sale document and returns its ID. Both operations log
 * inputs and replies to a daily text file through WriteLog and wrap the reply in a Resposta.
 */
using QuabeLor;
using QuabeLor.Applications;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Business.Utilizadores.Contas;
using QuabeLor.Sige3.Business;
using QuabeLor.Types.Enums;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using NLog;
using QuabeLor.Business.Utilizadores.Grupos;
using System.Xml.Serialization;
using QuabeLor.Business.Entidades;
using QuabeLor.Business.Documentos.Tipos;
using QuabeLor.Business.Produtos;
using QuabeLor.Business.Documentos;
using QuabeLor.Business.Pos;
using QuabeLor.Business.Planos;
using QuabeLor.Business.Cartoes;
using QuabeLor.SIGE3.Reports.Financeiros.Documentos;

namespace SelsaBex
{
    /// <summary>
    /// Descrição resumida de Service1
    /// </summary>
    [WebService(Namespace = "http://MomBudgetService.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class Service1 : System.Web.Services.WebService
    {

        /// <summary>
        /// Serializes WriteLog's appends from concurrent requests.
        /// </summary>
        static object rlog = new object();
        /// <summary>
        /// Appends one line to logs_yyyyMMdd.txt in the application's base directory. Newlines are
        /// removed so each entry stays on one line, and file errors are swallowed so logging never
        /// fails a request. Time parts aren't zero-padded, so 9:05:03.007 is written as 9:5:3.7.
        /// </summary>
        private static void WriteLog(string texto)
        {
            lock (rlog) { 
            texto = texto.Replace("\n", "");

            var appd = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                File.AppendAllText(System.IO.Path.Combine(appd, "logs_" + DateTime.Now.ToString("yyyyMMdd") + ".txt"), DateTime.Now.ToString("yyyy-MM-dd") + " " + DateTime.Now.Hour + ":" + DateTime.Now.Minute + ":" + DateTime.Now.Second + "." + DateTime.Now.Millisecond + " | " + texto + "\r\n");
            }
            catch { }
            }
        }
        /// <summary>
        /// Returns the user's print balance scaled by 10^Decimals. An unresolved user gives Status
        /// "100" with Budget 0; otherwise the reply has Status "0" and "OK".
        /// </summary>
        [WebMethod]
        public Resposta GetBudget(string BcVersion, string CustomerCode, decimal Decimals, string UserIdentity)
        {
            WriteLog("GetBudget BcVersion: " + BcVersion + "|CustomerCode: " + CustomerCode + "|Decimals: " + Decimals + "|UserIdentity: " + UserIdentity);

            BudgetRequestData d = new BudgetRequestData();
            d.Name = UserIdentity;
            d.UserIdentity = UserIdentity;
            d.BcVersion = BcVersion;
            d.CustomerCode = CustomerCode;
            d.Decimals = Decimals;
            // Local server time, to the millisecond.
            d.RequestDT = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            Utilizador user=null;
            Cartao c = null;
                long num = 0;
            // Processo parses UserIdentity as a number and finds the type-0 user with it, and a
            // failed parse leaves num at 0. Cartao finds the card by serial, then its user, and
            // takes num from that user's process number. Any other setting leaves user null.
            switch (QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.IdentificadorUniFLOW)
            {
                case UniflowKeyTipos.Processo:
                    long.TryParse(UserIdentity, out num);
                    user = Utilizador.GetByProcessoTipo(num, 0);
                    break;
                case UniflowKeyTipos.Cartao:
                    c = Cartao.GetBySerial(UserIdentity);
                    if (c == null)
                        break;
                    user = Utilizador.GetByID(c.refUtilizador);
                    if (user != null)
                        num = user.Processo;
                    break;
                default:
                    break;
            }

            // The num check also rejects an identity that parses to 0, and a card user whose
            // process number is 0.
            if (user == null|| num == 0)
            {
                d.Budget = 0;
                d.Status = "100";
                d.StatusDescription = "Utilizador invalido";
            }
            else {
                // Collects the account types barred for printing: a type is added when any of the
                // user's groups appears in that type's configured list, and at most once however
                // many groups match.
                List<ContaTipos> contasBloqueadasImpressao = new List<ContaTipos>();
                foreach (var grupo in user.Grupos)
                {
                    if (QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.UniflowBloqueiGrupoNormal.Contains(grupo.ID))
                        if (!contasBloqueadasImpressao.Contains(ContaTipos.Normal))
                            contasBloqueadasImpressao.Add(ContaTipos.Normal);

                    if (QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.UniflowBloqueiGrupoArtigoApoio.Contains(grupo.ID))
                        if (!contasBloqueadasImpressao.Contains(ContaTipos.ArtigoApoio))
                            contasBloqueadasImpressao.Add(ContaTipos.ArtigoApoio);

                    if (QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.UniflowBloqueiGrupoSuplementos.Contains(grupo.ID))
                        if (!contasBloqueadasImpressao.Contains(ContaTipos.Suplemento))
                            contasBloqueadasImpressao.Add(ContaTipos.Suplemento);
                }

                // Decimals 2 gives factor 100, so a balance of 3.456 becomes (int)345.6 = 345,
                // since the cast truncates toward zero.
                var factor = Math.Pow(10, (double)Decimals);
                d.Budget = (int)(user.GetSaldoPrioritario(QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.ProdutoCarregamentoCannon, contasBloqueadasImpressao) * (decimal)factor);
                d.Status = "0";
                d.StatusDescription = "OK";
            }
            WriteLog("GetBudget Resposta: " + d.Budget + "|" + d.Status + "|" + d.StatusDescription);
            Resposta r = new Resposta();
            r.BudgetRequestData = d;
            return r;
        }
        /// <summary>
        /// Charges Amount / 10^Decimals to the user and reports the balance left. An unresolved
        /// user is answered with Status "0", Budget 0, TransactionID "0" and an empty description,
        /// and is logged as an error. A failed sale gives Status "304" with the sale's message.
        /// </summary>
        [WebMethod]
        public Resposta SetTransaction(string BcVersion, string CustomerCode, decimal Decimals, string UserIdentity, decimal Amount, TransactionData TransactionData)
        {
            WriteLog("SetTransaction BcVersion: " + BcVersion + "|CustomerCode: " + CustomerCode + "|Decimals: " + Decimals + "|UserIdentity: " + UserIdentity + "|Amount: " + Amount);

            // The body was already read to bind the parameters, so the stream is rewound before
            // the raw request is logged.
            Context.Request.InputStream.Position = 0;
            System.IO.TextReader reader = new StreamReader(Context.Request.InputStream);
            QuabeLor.Applications.MioApplicationBase.Log("total: " + reader.ReadToEnd());

            TransactionRequestData d = new TransactionRequestData();
            d.Name = UserIdentity;
            d.UserIdentity = UserIdentity;
            d.BcVersion = BcVersion;
            d.CustomerCode = CustomerCode;
            d.Decimals = Decimals;
            d.TransactionAmount = Amount;
            d.RequestDT = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            Utilizador user = null;
            Cartao c = null;
            long num = 0;
            switch (QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.IdentificadorUniFLOW)
            {
                case UniflowKeyTipos.Processo:
                    long.TryParse(UserIdentity, out num);
                    user = Utilizador.GetByProcessoTipo(num, 0);
                    break;
                case UniflowKeyTipos.Cartao:
                    c = Cartao.GetBySerial(UserIdentity);
                    if (c == null)
                        break;
                    user = Utilizador.GetByID(c.refUtilizador);
                    if (user != null)
                        num = user.Processo;
                    break;
                default:
                    break;
            }

            // Unlike GetBudget, this case keeps Status "0", and only TransactionID "0" and the
            // error log mark it.
            if (user == null || num == 0)
            {
                d.Budget = 0;
                d.Status = "0";
                d.StatusDescription = "";
                d.TransactionID = "0";
                MioApplicationBase.Log("resposta: Invalid user", System.Diagnostics.EventLogEntryType.Error);
            }
            else
            {

                // Same blocking rules as GetBudget, used here only for the balance reported
                // afterwards; VendaImpressoes builds its own list.
                List<ContaTipos> contasBloqueadasImpressao = new List<ContaTipos>();
                foreach (var grupo in user.Grupos)
                {
                    if (QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.UniflowBloqueiGrupoNormal.Contains(grupo.ID))
                        if (!contasBloqueadasImpressao.Contains(ContaTipos.Normal))
                            contasBloqueadasImpressao.Add(ContaTipos.Normal);

                    if (QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.UniflowBloqueiGrupoArtigoApoio.Contains(grupo.ID))
                        if (!contasBloqueadasImpressao.Contains(ContaTipos.ArtigoApoio))
                            contasBloqueadasImpressao.Add(ContaTipos.ArtigoApoio);

                    if (QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.UniflowBloqueiGrupoSuplementos.Contains(grupo.ID))
                        if (!contasBloqueadasImpressao.Contains(ContaTipos.Suplemento))
                            contasBloqueadasImpressao.Add(ContaTipos.Suplemento);
                }

                var factor = Math.Pow(10, (double)Decimals);
                // Amount 150 with Decimals 2 posts a sale of 1.50. The balance is read after the
                // sale, so on success it already reflects the charge.
                var r=VendaImpressoes(Amount / (decimal)factor, user);
                d.Budget = (int)(user.GetSaldoPrioritario(QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.ProdutoCarregamentoCannon, contasBloqueadasImpressao) * (decimal)factor);
                if (r.Ok)
                {          
                    // The transaction ID is the new sale document's DocumentoID.
                    d.TransactionID = r.Value.ToString();
                    d.Status = "0";
                    d.StatusDescription = "";
                    MioApplicationBase.Log("resposta: " + r.Message);
                }
                else
                {
                    d.TransactionID = "0";
                    d.Status = "304";
                    d.StatusDescription = r.Message;
                    MioApplicationBase.Log("resposta: " + r.Message, System.Diagnostics.EventLogEntryType.Error);
                }
            }

            WriteLog("SetTransaction Resposta: " + d.Budget + "|" + d.Status + "|"+d.TransactionID + "|" + d.StatusDescription );
            Resposta resposta = new Resposta();
            resposta.TransactionRequestData = d;
            return resposta;
        }

        /// <summary>
        /// Returns the PDF of the document with this ID, such as a TransactionID from
        /// SetTransaction, or null when no such document exists.
        /// </summary>
        [WebMethod]
        public byte[] GetImpressaoPDFbyDoc(long documentoid)
        {
            var doc = Documento.GetByID(Sige3AppBase.Database, documentoid);
            if (doc == null)
                return null;
            return NewDocumento_Print.PrintPDF(doc);
        }
        /// <summary>
        /// Returns the main account balance with its sign flipped, or 0 when the user or its
        /// account is missing.
        /// </summary>
        private decimal GetSaldoNormal(Utilizador ut)
        {
            if (ut == null || ut.Conta == null)
                return 0;
            return -ut.Conta.Saldo;
        }
        /// <summary>
        /// Posts a sale of the configured print product for valor against the user's priority
        /// account. It returns the new document's ID, or an error carrying the posting's message.
        /// ut must be non-null, since it is dereferenced at once.
        /// </summary>
        private Result<long> VendaImpressoes(decimal valor, Utilizador ut)
        {
            MioApplicationBase.Log("VendaImpressoes " + valor + "|" + ut.UtilizadorID);
            var doc = new Documento(Sige3AppBase.Database);
            
            var now = Sige3AppBase.Now;
            // Store-type series valid at the current application time.
            var serie = QuabeLor.Business.MioApplication.SIGE.Params.Serie.GetSerie(now, TipoConfiguracaoSerie.Loja);

            var contasBloqueadasImpressao = new List<ContaTipos>();
            foreach (var grupo in ut.Grupos)
            {
                if (QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.UniflowBloqueiGrupoNormal.Contains(grupo.ID))
                    if (!contasBloqueadasImpressao.Contains(ContaTipos.Normal))
                        contasBloqueadasImpressao.Add(ContaTipos.Normal);

                if (QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.UniflowBloqueiGrupoArtigoApoio.Contains(grupo.ID))
                    if (!contasBloqueadasImpressao.Contains(ContaTipos.ArtigoApoio))
                        contasBloqueadasImpressao.Add(ContaTipos.ArtigoApoio);

                if (QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.UniflowBloqueiGrupoSuplementos.Contains(grupo.ID))
                    if (!contasBloqueadasImpressao.Contains(ContaTipos.Suplemento))
                        contasBloqueadasImpressao.Add(ContaTipos.Suplemento);
            }
            // Chooses the priority account for this amount among types not blocked for the user's
            // groups; it fills the document header and its type picks the price argument.
            var c = ut.GetContaPrioritaria(valor, QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.ProdutoCarregamentoCannon, contasBloqueadasImpressao);

            doc.FillUtilizador(serie, now, c);
            // Premios accounts carry the value in PrecoProduto's second argument, all others in
            // the first.
            if (c.Tipo == ContaTipos.Premios)
                doc.Linhas.AddNormal(QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.ProdutoCarregamentoCannon, QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.ProdutoCarregamentoCannon.Descricao, 1, new PrecoProduto(0, valor, 0));
            else
                doc.Linhas.AddNormal(QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.ProdutoCarregamentoCannon, QuabeLor.Business.MioApplication.SIGE.Params.Integracoes.ProdutoCarregamentoCannon.Descricao, 1, new PrecoProduto(valor, 0, 0));

            var result = doc.InsertAndIntegrate(); //por defeito nao grava o movimento financeiro e conta no caso do atendimento pos
            MioApplicationBase.Log("VendaImpressoes fim resultado: "+ result.IsOk());
            if (result.IsOk())
                return Result<long>.NewOk(doc.DocumentoID);
            return Result<long>.Error(result.GetErrorMessage());
        }
        /// <summary>
        /// Joins each transaction's Data with ", " and ends it with CRLF, one line per transaction.
        /// An empty array gives an empty string, and a null array throws.
        /// </summary>
        private string GetAsString(Transaction[] TransactionData)
        {
            var texto = "";

            
            foreach (var t in TransactionData)
            {
                texto += string.Join(", ", t.Data) + "\r\n";
            }
            return texto;
        }
    }
    public class ArrayOfString
    {
        public string String { get; set; }
    }
    /// <summary>
    /// Budget is a decimal but GetBudget only sets it from an int, so it has no fractional part.
    /// </summary>
    public class BudgetRequestData
    {
        public string BcVersion { get; set; }
        public string CustomerCode { get; set; }
        public decimal Decimals { get; set; }
        public string Name { get; set; }
        public string UserIdentity { get; set; }
        public decimal Budget { get; set; }
        public string RequestDT { get; set; }
        public string Status { get; set; }
        public string StatusDescription { get; set; }
        
	
    }
    /// <summary>
    /// GetBudget fills only BudgetRequestData and SetTransaction only TransactionRequestData.
    /// Namespace "" serializes these elements unqualified rather than in the service namespace, and
    /// a null one is left out of the XML.
    /// </summary>
    public class Resposta
    {
        [XmlElement(Namespace = "")]
        public BudgetRequestData BudgetRequestData { get; set; }
        [XmlElement(Namespace = "")]
        public TransactionRequestData TransactionRequestData { get; set; }
    }
    public class Transaction
    {
        /// <summary>
        /// Starting with an empty list keeps Data non-null on a new instance.
        /// </summary>
        public Transaction()
        {
            Data = new List<string>();
        }
        public List<string> Data { get; set; }
    }
    public class TransactionData
    {
        /// <summary>
        /// Starting with an empty list keeps Transaction non-null on a new instance.
        /// </summary>
        public TransactionData()
        {
            Transaction = new List<Transaction>();
        }
        public List<Transaction> Transaction { get; set; }
    }
    /// <summary>
    /// TransactionAmount echoes the undivided Amount, and RequestDT is stamped to the second.
    /// </summary>
    public class TransactionRequestData
    {
        public string BcVersion { get; set; }
        public string CustomerCode { get; set; }
        public decimal Decimals { get; set; }
        public string UserIdentity { get; set; }
        public string Name { get; set; }
        public decimal Budget { get; set; }
        public decimal TransactionAmount { get; set; }
        public string TransactionID { get; set; }
        public string RequestDT { get; set; }
        public string Status { get; set; }
        public string StatusDescription { get; set; }
    }
}
