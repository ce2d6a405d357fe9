/*
 * Drives the sales, printing and recharge services against the shared test database and checks
 * account balances afterwards. Aluno creates a user with a process number and an account whose
 * Saldo holds the money as a negative number, and Saldo reads it back. A balance going from -2 to
 * -0.8 therefore means 1.2 was spent. Each test draws process numbers from its own random range,
 * and these ranges do not overlap. The extern alias lets the last test load the standalone
 * recharge app's types alongside the CarregamentoAPI used before it.
 */
extern alias carregamento;
using System;
using System.Linq;
using Xunit;
using static Backend.Tests.Sige3;

namespace Backend.Tests
{
    public class Sige3SalesTests
    {
        /// <summary>
        /// Money is stored negated, so Aluno(p, 2m) leaves Saldo at -2. Tipo 0 is used for both the
        /// user and the account, and the account ID comes back through conta.
        /// </summary>
        private static long Aluno(long processo, decimal dinheiro, out long conta)
        {
            var u = Insert("tblUtilizador", "Nome, Processo, Tipo", "Aluno", processo, 0);
            conta = Insert("tblConta", "refUtilizador, Tipo, Saldo", u, 0, -dinheiro);
            return u;
        }

        private static decimal Saldo(long conta) => Convert.ToDecimal(Scalar("SELECT Saldo FROM tblConta WHERE ID = @p0", conta));

        [Fact]
        public void VendingSaleChargesTheStudentOnTheVendingSeries()
        {
            var ws = Service;
            var rentarel = new SIGE3WebService.Rentarel();
            var processo = (long)new Random().Next(600000, 700000);
            long conta;
            Aluno(processo, 2m, out conta);
            var posto = Insert("corPosto", "Codigo", Unique("VM"));
            var codigo = Unique("COLA");
            Insert("tblProduto", "Codigo, Descricao", codigo, "Cola");

            var r = rentarel.CreateSale(posto, processo, codigo, "Cola lata", 1.2m);
            Assert.True(r.Ok, r.ErroMessage);
            // Saldo -2 plus the 1.2 sale gives -0.8. The document carries the posto, a series
            // named after the current year and a plan line of 1.2.
            Assert.Equal(-0.8m, Saldo(conta));
            Assert.Equal(posto, Scalar("SELECT refPosto FROM tblDocumento WHERE ID = @p0", r.DocumentoID));
            Assert.Equal("UniCarderVendas " + DateTime.Now.Year, Scalar("SELECT Serie FROM tblDocumento WHERE ID = @p0", r.DocumentoID));
            Assert.Equal(1.2m, Scalar("SELECT Valor FROM tblPlano WHERE refDocumento = @p0", r.DocumentoID));
            // Only 0.8 is left, so a second 1.2 sale is refused and the balance stays at -0.8.
            Assert.Equal("Saldo insuficiente", rentarel.CreateSale(posto, processo, codigo, "Cola", 1.2m).ErroMessage);
            Assert.Equal(-0.8m, Saldo(conta));
            // An unknown posto, process number or product code each gives its own error text.
            Assert.Equal("Posto não existe", rentarel.CreateSale(-1, processo, codigo, "Cola", 0.1m).ErroMessage);
            Assert.Equal("Utilizador não existe", rentarel.CreateSale(posto, -1, codigo, "Cola", 0.1m).ErroMessage);
            Assert.Equal("Produto não existe", rentarel.CreateSale(posto, processo, "NOPE", "Cola", 0.1m).ErroMessage);
        }

        [Fact]
        public void PrintBudgetAndChargeFromThePrizesAccountFirst()
        {
            var ws = Service;
            var processo = (long)new Random().Next(700000, 800000);
            long normal;
            var u = Aluno(processo, 5m, out normal);
            // This is a second account for the same user, with Tipo 7 and 0.2 in it; the test
            // expects it to be charged before the normal account.
            var premios = Insert("tblConta", "refUtilizador, Tipo, Saldo", u, 7, -0.2m);
            var codigo = Unique("IMP");
            Insert("tblProduto", "Codigo, Descricao", codigo, "Impressão");
            // The print product is found through this config key, so any older value is removed
            // before the test sets it.
            Scalar("DELETE FROM tblConfigParam WHERE Chave = 'SIGE.ProdutoImpressao'");
            Insert("tblConfigParam", "Chave, Valor", "SIGE.ProdutoImpressao", codigo);
            var pa = new PrintAnyWay.PrintAnyWayWS();

            var budget = pa.GetBudget(new PrintAnyWay.GetBudgetModel { UserIdentity = processo.ToString() });
            // Budget comes back as an integer scaled by Decimals; dividing by 10^Decimals gives
            // 0.2, the amount held in the second account.
            Assert.Equal(0.2m, budget.Budget / (decimal)Math.Pow(10, budget.Decimals));
            var t = pa.SetTransaction(new PrintAnyWay.SetTransationModel { UserIdentity = processo.ToString(), Amount = 10, Decimals = 2 });
            Assert.Equal(0, t.Status);
            // Amount 10 with Decimals 2 is 0.10, so the second account goes from -0.2 + 0.10 to
            // -0.1.
            Assert.Equal(-0.1m, Saldo(premios));                     // 0.10 paid by the prizes account
            Assert.Equal(10, t.Budject);                              // what is left, in cents
            Assert.Equal(1, pa.SetTransaction(new PrintAnyWay.SetTransationModel { UserIdentity = processo.ToString(), Amount = -10, Decimals = 2 }).Status);
            Assert.Equal(-0.1m, Saldo(premios));                     // a negative amount is refused
            pa.SetTransaction(new PrintAnyWay.SetTransationModel { UserIdentity = processo.ToString(), Amount = 50, Decimals = 2 });
            // 0.50 is more than the 0.10 left on the second account, so the whole amount comes off
            // the normal account: -5 + 0.5 = -4.5, and the second account stays at -0.1.
            Assert.Equal(-4.5m, Saldo(normal));                       // more than the prizes: the normal account
            Assert.Equal(-0.1m, Saldo(premios));
            // 100000 with Decimals 2 is 1000, more than either balance, so the answer is Status 2
            // and no balance changes.
            Assert.Equal(2, pa.SetTransaction(new PrintAnyWay.SetTransationModel { UserIdentity = processo.ToString(), Amount = 100000, Decimals = 2 }).Status);
            Assert.Equal(-4.5m, Saldo(normal));                       // more than the money: refused, nothing charged
            // Status 1 is returned for a non-numeric identity and for process number 1; the
            // process-number case also holds for SetTransaction.
            Assert.Equal(1, pa.GetBudget(new PrintAnyWay.GetBudgetModel { UserIdentity = "abc" }).Status);
            Assert.Equal(1, pa.GetBudget(new PrintAnyWay.GetBudgetModel { UserIdentity = "1" }).Status);
            Assert.Equal(1, pa.SetTransaction(new PrintAnyWay.SetTransationModel { UserIdentity = "1", Amount = 1 }).Status);
        }

        [Fact]
        public void SelsaBexBudgetLeavesOutTheAccountsTheGroupsBlock()
        {
            var ws = Service;
            var processo = (long)new Random().Next(800000, 900000);
            long normal;
            var u = Aluno(processo, 3m, out normal);
            var serial = Unique("S");
            Insert("tblCartao", "Serial, CardNumber, refUtilizador", serial, processo, u);
            var codigo = Unique("IMPC");
            Insert("tblProduto", "Codigo, Descricao", codigo, "Impressão Canon");
            // Clearing every Integracoes.* key means the print product, the blocking group and the
            // identifier setting come only from this test.
            Scalar("DELETE FROM tblConfigParam WHERE Chave LIKE 'Integracoes.%'");
            Insert("tblConfigParam", "Chave, Valor", "Integracoes.ProdutoCarregamentoCannon", codigo);
            var selsa = new SelsaBex.Service1();

            // The 3.00 in the normal account is reported as 300.
            Assert.Equal(300m, selsa.GetBudget("1", "C", 2, processo.ToString()).BudgetRequestData.Budget);
            var g = Insert("tblUtilizadorGrupo", "Nome", "Sem impressões");
            Scalar("INSERT INTO tblUtilizadorGrupos VALUES (@p0, @p1)", u, g);
            // Once this key names a group the user belongs to, the budget drops to 0.
            Insert("tblConfigParam", "Chave, Valor", "Integracoes.UniflowBloqueiGrupoNormal", g.ToString());
            Assert.Equal(0m, selsa.GetBudget("1", "C", 2, processo.ToString()).BudgetRequestData.Budget);
            Assert.Equal("100", selsa.GetBudget("1", "C", 2, serial).BudgetRequestData.Status);     // a serial while the key is the process number
            // With Integracoes.IdentificadorUniFLOW set to 1, the card serial stored in tblCartao
            // is accepted and the status becomes 0.
            Insert("tblConfigParam", "Chave, Valor", "Integracoes.IdentificadorUniFLOW", "1");
            Assert.Equal("0", selsa.GetBudget("1", "C", 2, serial).BudgetRequestData.Status);
            // There is no document -1, so no PDF comes back.
            Assert.Null(selsa.GetImpressaoPDFbyDoc(-1));
        }

        [Fact]
        public void MBWayRechargeIsCreditedOnceAndPlanEntriesTravel()
        {
            var ws = Service;
            var api = new CarregamentoAPI.CarregamentoAPI();
            var processo = (long)new Random().Next(900000, 999999);
            long conta;
            Aluno(processo, 0m, out conta);
            var tx = Unique("TX");
            // The amount is in cents: 450 becomes -4.5 on the account.
            Assert.Equal(0, api.setRecharge(450, processo, 0, tx, "MBWAY"));
            Assert.Equal(-4.5m, Saldo(conta));
            // Repeating the same TransactionID still answers 0 but credits nothing more.
            Assert.Equal(0, api.setRecharge(450, processo, 0, tx, "MBWAY"));    // the same transaction: already done
            Assert.Equal(-4.5m, Saldo(conta));
            // tblDocumentoAPI links the transaction to a document of recharge type, and that
            // document's plan line carries the -4.5.
            var doc = Convert.ToInt64(Scalar("SELECT refDocumento FROM tblDocumentoAPI WHERE TransactionID = @p0", tx));
            Assert.Equal((int)QuabeLor.Business.Documentos.DocumentoTipos.Carregamento, Scalar("SELECT Tipo FROM tblDocumento WHERE ID = @p0", doc));
            Assert.Equal(-4.5m, Scalar("SELECT Valor FROM tblPlano WHERE refDocumento = @p0", doc));
            // Result 1 is returned for an unknown process number and for a user with no account.
            Assert.Equal(1, api.setRecharge(450, -5, 0, Unique("TX"), "MBWAY"));
            var semConta = (long)new Random().Next(1000000, 2000000);
            Insert("tblUtilizador", "Nome, Processo, Tipo", "Sem conta", semConta, 0);
            Assert.Equal(1, api.setRecharge(450, semConta, 0, Unique("TX"), "MBWAY"));

            Assert.Equal("SYSID Desconhecido", api.AskRecharge(450, processo, 0, "X", "912345678").Message);   // no licence installed
            Assert.Equal("Utilizador inválido", api.AskRecharge(450, -5, 0, "X", "9").Message);
            // For a bad user or a user without an account, the answer names that problem instead
            // of SYSID Desconhecido.
            Assert.Equal("Conta inválida", api.AskRecharge(450, semConta, 0, "X", "9").Message);

            var id = 5000000 + new Random().Next(100000);
            // The plan line arrives with its own ID and with refPlano set to the account.
            // TransferInfo stores it under that ID, and sending the same ID a second time is
            // refused.
            var plano = new QuabeLor.WebServices.DataClasses.WSPlanoCC { ID = id, Data = DateTime.Now, Descricao = "remoto", PC = "outra", USR = "WebService", UPD = DateTime.Now, refPlano = conta, Valor = -3m };
            Assert.True(api.TransferInfo(plano).Ok);
            Assert.Equal("remoto", Scalar("SELECT Descricao FROM tblPlano WHERE ID = @p0", (long)id));
            Assert.False(api.TransferInfo(plano).Ok);
        }

        [Fact]
        public void TheRechargeAppOnItsOwn()
        {
            var ws = Service;
            var api = new carregamento::CarregamentoAPI.Service1();
            var processo = (long)new Random().Next(2000000, 3000000);
            long conta;
            Aluno(processo, 0m, out conta);
            var tx = Unique("TY");
            // The standalone app also credits 1250 cents only once per TransactionID: two calls
            // give a single -12.5.
            Assert.Equal(0, api.setRecharge(1250, processo, 0, tx, "MBWAY"));
            Assert.Equal(0, api.setRecharge(1250, processo, 0, tx, "MBWAY"));
            Assert.Equal(-12.5m, Saldo(conta));
            Assert.Equal(1, api.setRecharge(100, -9, 0, Unique("TY"), "MBWAY"));
            Assert.Equal("SYSID Desconhecido", api.AskRecharge(100, processo, 0, "X", "9").Message);
            Assert.Equal("Utilizador inválido", api.AskRecharge(100, -9, 0, "X", "9").Message);
            var id = 6000000 + new Random().Next(100000);
            // No refPlano or Descricao is given, yet the line is still stored once under the
            // received ID.
            Assert.True(api.TransferInfo(new carregamento::QuabeLor.WebServices.DataClasses.WSPlanoCC { ID = id, Data = DateTime.Now, PC = "x", USR = "x", UPD = DateTime.Now, Valor = 1 }).Ok);
            Assert.Equal(1L, Scalar("SELECT COUNT(*) FROM tblPlano WHERE ID = @p0", (long)id));
            var tz = Unique("TY");
            Assert.Equal(0, api.setRecharge(100, processo, 0, tz, "MBWAY"));      // the app's own entries go on after the one received
            // The join through tblDocumentoAPI finds the plan line of recharge tz, and its ID must
            // be greater than id.
            Assert.True(Convert.ToInt64(Scalar("SELECT p.ID FROM tblPlano p JOIN tblDocumentoAPI a ON a.refDocumento = p.refDocumento WHERE a.TransactionID = @p0", tz)) > id);
        }
    }
}
