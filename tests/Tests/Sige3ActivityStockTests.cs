/*
 * Covers two groups of SIGE3 service calls. The first builds the activity hierarchy top-down
 * (activity, level, class, timetable slot, enrolment) and deletes it bottom-up. The second moves a
 * product's stock in a store through three entry points: by external codes, by row IDs, and by row
 * IDs with an explicit date.
 */
using System;
using System.Linq;
using QuabeLor.Business.Produtos.IOs;
using QuabeLor.WebServices.DataClasses;
using Xunit;
using static Backend.Tests.Sige3;

namespace Backend.Tests
{
    public class Sige3ActivityStockTests
    {
        [Fact]
        public void ActivitiesTheirClassesSessionsAndEnrolments()
        {
            var ws = Service;
            // Each Salvar call returns the new ID in Value, and the next level uses it as its
            // parent reference.
            var a = ws.SalvarActividade(new WSActividade { Nome = "Robótica" }).Value;
            Assert.Contains(ws.GetAllActividade(), x => x.ID == a && x.Nome == "Robótica");
            var n = ws.SalvarActividadeNivel(new WSActividadeNivel { refActividade = a, Nome = "Iniciação" }).Value;
            Assert.Contains(ws.GetAllActividadeNivel(), x => x.ID == n);
            var t = ws.SalvarActividadeTurma(new WSActividadeTurma { refActividade = a, refActividadeNivel = n, Nome = "A", Vagas = 12 }).Value;
            // The bool chooses insert (true) or update of the row named by ID (false). The update
            // moves the slot from day 3 to day 4.
            var h = ws.SalvarActividadeTurmaHorario(new WSActividadeTurmaHorario { refActividadeTurma = t, DiaSemana = 3 }, true).Value;
            Assert.True(ws.SalvarActividadeTurmaHorario(new WSActividadeTurmaHorario { ID = h, refActividadeTurma = t, DiaSemana = 4 }, false).Ok);
            Assert.Equal(4, ws.GetAllActividadeHorario().Single(x => x.ID == h).DiaSemana);
            var i = ws.SalvarUtilizadorActividade(new WSUtilizadorActividade { refUtilizador = 1, refActividadeTurma = t, DataInscricao = DateTime.Today }, true).Value;
            Assert.Contains(ws.GetAllUtilizadorActividade(), x => x.ID == i);

            // Deletion runs child first: the enrolment, then the slot, then the class. An unknown
            // ID reports failure instead of throwing.
            Assert.True(ws.ApagarUtilizadorActividade(i).Ok);
            Assert.True(ws.ApagarActividadeHorario(h).Ok);
            Assert.True(ws.ApagarActividadeTurma(t).Ok);
            Assert.DoesNotContain(ws.GetAllActividadeTurma(), x => x.ID == t);
            Assert.False(ws.ApagarActividadeTurma(-1).Ok);
        }

        [Fact]
        public void StockMovementsOfProductsInStores()
        {
            var ws = Service;
            var ext = Unique("PX");
            // The product and the store both get ExternalID codes, so MovimentarStock can address
            // them by those codes.
            var p = Insert("tblProduto", "Codigo, Descricao, ExternalID, DataUltimaEntrada", Unique("C"), "Água", ext, new DateTime(2020, 1, 1));
            var armExt = Unique("ARM");
            var arm = Insert("tblArmazem", "Nome, ExternalID", "Central", armExt);

            // An entry stores its unit price on the product as PrecoUltimaEntrada.
            Assert.True(ws.MovimentarStock(ext, ProdutoIOTipo.Entrada, 24, armExt, "Compra", 0.30m).Ok);
            Assert.Equal(0.30m, Scalar("SELECT PrecoUltimaEntrada FROM tblProduto WHERE ID = @p0", p));
            Assert.True(ws.MovimentarStockByID(p, ProdutoIOTipo.Saida, 4, arm, "Venda", 0.5m).Ok);
            Assert.True(ws.MovimentarStockDataByID(p, ProdutoIOTipo.Entrada, 6, arm, "Compra", 0.4m, new DateTime(2026, 1, 5)).Ok);
            // Tipo 1 counts as an exit, so the net stock is 24 - 4 + 6 = 26.
            Assert.Equal(26.0, Convert.ToDouble(Scalar("SELECT SUM(CASE WHEN Tipo = 1 THEN -Quant ELSE Quant END) FROM tblProdutoIO WHERE refProduto = @p0", p)));
            // The dated call stores the date it is given. That date is also the earliest of the
            // three movements.
            Assert.Equal(new DateTime(2026, 1, 5), Scalar("SELECT MIN(Data) FROM tblProdutoIO WHERE refProduto = @p0", p));
            // An unknown product is refused with a message, and each of the three entry points
            // refuses an unknown store.
            Assert.Equal("Produto inválido", ws.MovimentarStockByID(-1, ProdutoIOTipo.Saida, 1, arm, "", 0).Message);
            Assert.False(ws.MovimentarStock(ext, ProdutoIOTipo.Entrada, 1, "NOPE", "", 0).Ok);      // no such store: refused
            Assert.False(ws.MovimentarStockByID(p, ProdutoIOTipo.Saida, 1, -1, "", 0).Ok);
            Assert.False(ws.MovimentarStockDataByID(p, ProdutoIOTipo.Saida, 1, -1, "", 0, DateTime.Today).Ok);

            // The product has an ExternalID, so it appears only in the list of products that have
            // one.
            Assert.Contains(ws.GetAllArmazem(), x => x.ID == arm);
            Assert.Contains(ws.GetAllProdutoWithExternalID(), x => x.ID == p);
            Assert.DoesNotContain(ws.GetAllProdutoWithoutExternalID(), x => x.ID == p);
        }
    }
}
