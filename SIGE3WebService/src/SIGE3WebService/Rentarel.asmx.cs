/*
 * Exposes a SOAP method that records a one-line sale document against a user's account at a given
 * sale point. CreateSale resolves the sale point, then the user, then the product, and checks the
 * balance before inserting the document with AnaliseSaldo as the integration's balance check. The
 * sale point reference is written only after the insert succeeds.
 */
namespace SIGE3WebService
{
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Services;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using QuabeLor.Sige3.Business;
    using QuabeLor.Business.Documentos;
    using QuabeLor.SIGE3.Reports;
    using QuabeLor.Business.Utilizadores;
    using QuabeLor.Business.Pos;

    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class Rentarel : System.Web.Services.WebService
    {
        [WebMethod]
        public SelsaBex.SaleResult CreateSale(long saleMachineID, long userIdentity, string productCode, string productDescription, decimal amount)
        {
            QuabeLor.Applications.MioApplicationBase.Log("CreateSale: " + userIdentity.ToString());

            var sale = new Documento(Sige3AppBase.Database);
            var now = Sige3AppBase.Now;
            var posto = QuabeLor.Business.Config.RedeSIGE.Postos.Posto.GetByID(Sige3AppBase.Database, saleMachineID);

            // Each failed lookup returns an error result early, so no document is inserted.
            if (posto == null)
            {
                return SelsaBex.SaleResult.Error("Posto não existe");
            }

            var utilizador = QuabeLor.Business.Utilizadores.Utilizador.GetByProcessoTipo(userIdentity, 0);

            if (utilizador == null)
            {
                return SelsaBex.SaleResult.Error("Utilizador não existe");
            }

            sale.FillUtilizador(QuabeLor.Business.MioApplication.SIGE.Params.Serie.GetSerie(now, QuabeLor.Types.Enums.TipoConfiguracaoSerie.UniCarderVendas, null), now, utilizador.Conta);

            QuabeLor.Business.Produtos.Produto produto = QuabeLor.Business.Produtos.ProdutoList.GetByCodigo(productCode);

            if (produto == null)
            {
                return SelsaBex.SaleResult.Error("Produto não existe");
            }

            // Adds one unit at the caller's amount, with the other three price components set to
            // zero.
            sale.Linhas.AddNormal(produto, productDescription, 1, new QuabeLor.Business.Produtos.PrecoProduto(amount, 0, 0, 0));

            // Fails when the balance plus the amount is negative. For example, a balance of -10
            // with an amount of 5 gives -5 and is rejected, while an amount of 10 gives 0 and
            // passes.
            if (utilizador.Conta.SaldoInv + amount < 0)
                return SelsaBex.SaleResult.Error("Saldo insuficiente");

            var result = sale.InsertAndIntegrate(true, AnaliseSaldo, null);

            QuabeLor.Applications.MioApplicationBase.Log("Venda resultado: " + result.IsOk());

            if (result.IsOk())
            {
                // The sale point is saved by a second row update after a successful insert, so a
                // failed sale never has it set.
                sale.refPosto = posto.ID;
                sale.UpdateRow();

                return SelsaBex.SaleResult.Success(sale.DocumentoID);
            }

            return SelsaBex.SaleResult.Error(result.GetErrorMessage());
        }

        /// <summary>
        /// A balance of zero counts as sufficient; only a negative SaldoInv gives Insuficiente.
        /// </summary>
        private AnaliseSaldoResult AnaliseSaldo(QuabeLor.Business.Utilizadores.Contas.UtilizadorConta conta)
        {
            if (conta.SaldoInv >= 0)
                return AnaliseSaldoResult.Ok();

            return AnaliseSaldoResult.Insuficiente();

        }
    }
}
