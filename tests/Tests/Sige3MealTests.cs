/*
 * Books, exports and cancels zero-cost meals through the SIGE3 service, and saves users' zone
 * permissions, checking each result against rows read back with Scalar. Each test first takes the
 * shared Service, which sets up the database and the LoadConfig hook, then seeds its own rows with
 * Insert. Unique names keep those rows from clashing with rows other tests leave in the shared
 * database. The meal test runs in a fixed order: booking fails until the product config exists,
 * then it succeeds, the booking is exported, and finally it is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SIGE3WebService.DataClasses;
using Xunit;
using static Backend.Tests.Sige3;

namespace Backend.Tests
{
    public class Sige3MealTests
    {
        [Fact]
        public void ZeroCostMealsAreBookedExportedAndCancelled()
        {
            var ws = Service;
            var u = Insert("tblUtilizador", "Nome, ExternalID", "Rita", Unique("U"));
            var almoco = Insert("tblPeriodo", "Nome", "Almoço");
            var dia = new DateTime(2031, 5, 6);
            Insert("tblEmenta", "Data, refPeriodo, Prato", dia, almoco, "Peixe");
            Assert.Contains(ws.GetEmentasByDatas(dia, dia), e => e.Prato == "Peixe");
            Assert.Contains(ws.GetAllPeriodo(), p => p.ID == almoco);
            var pedido = new List<WSMarcarRefeicao> { new WSMarcarRefeicao { Data = dia, refPeriodo = almoco } };

            // Removing the key first makes the missing-config case happen whatever earlier runs
            // left behind; the refused booking writes nothing, so the unexported list comes back
            // null, not empty.
            Scalar("DELETE FROM tblConfigParam WHERE Chave = 'Gestor.IntegracaoProdutoCustoZero'");
            Assert.Equal("O produto de refeições de custo zero não está configurado", ws.MarcarRefeicaoCustoZero(u, pedido).Single().Message);
            Assert.Null(ws.GetRefeicaoNaoExportada(dia, dia));
            var codigo = Unique("REF");
            var produto = Insert("tblProduto", "Codigo, Descricao", codigo, "Refeição custo zero");
            // The config value is the product's Codigo, not its ID; the next booking stores that
            // product's ID in refProduto.
            Insert("tblConfigParam", "Chave, Valor", "Gestor.IntegracaoProdutoCustoZero", codigo);

            Assert.Empty(ws.MarcarRefeicaoCustoZero(u, pedido));
            Assert.Equal(produto, Scalar("SELECT refProduto FROM tblRefeicao WHERE refUtilizador = @p0", u));
            // Booking the same day and period twice is refused. Each of the bad inputs that follow
            // (unknown period, unknown user, empty list) also gives exactly one error.
            Assert.StartsWith("Refeição já marcada", ws.MarcarRefeicaoCustoZero(u, pedido).Single().Message);
            Assert.StartsWith("Período inválido", ws.MarcarRefeicaoCustoZero(u, new List<WSMarcarRefeicao> { new WSMarcarRefeicao { Data = dia, refPeriodo = -1 } }).Single().Message);
            Assert.Equal("Utilizador inválido", ws.MarcarRefeicaoCustoZero(-1, pedido).Single().Message);
            Assert.Equal("Não foram indicadas refeições", ws.MarcarRefeicaoCustoZero(u, new List<WSMarcarRefeicao>()).Single().Message);

            // The booking shows once in the unexported list until SetRefeicaoExportada, called
            // with the same day and period, marks it as exported.
            Assert.Single(ws.GetRefeicaoNaoExportada(dia, dia), r => r.refUtilizador == u);
            Assert.Empty(ws.SetRefeicaoExportada(u, pedido));
            Assert.DoesNotContain(ws.GetRefeicaoNaoExportada(dia, dia), r => r.refUtilizador == u);

            var cancelar = new List<WSCancelarRefeicao> { new WSCancelarRefeicao { Data = dia, refPeriodo = almoco } };
            Assert.Empty(ws.CancelarRefeicaoCustoZero(u, cancelar));
            // A second cancel finds no meal, which shows that the first cancel removed the
            // booking.
            Assert.StartsWith("Refeição não existe", ws.CancelarRefeicaoCustoZero(u, cancelar).Single().Message);
        }

        [Fact]
        public void UsersAreAllowedIntoZones()
        {
            var ws = Service;
            var ext = Unique("U");
            var u = Insert("tblUtilizador", "Nome, ExternalID", "Rita", ext);
            var zona = Unique("Z");
            var z = Insert("tblZona", "Nome, ExternalID", "Biblioteca", zona);
            var erros = ws.SalvarUtilizadorZona(new List<WSUtilizadorZona>
            {
                new WSUtilizadorZona { UtilizadorExternalID = ext, ZonaExternalID = zona, Permitido = true },
                new WSUtilizadorZona { UtilizadorExternalID = ext, ZonaExternalID = "NOPE", Permitido = true }
            });
            // The batch reports only the entry with the unknown zone; the valid entry in the same
            // call is still saved.
            Assert.StartsWith("Não existe zona", erros.Single().Message);
            Assert.Equal(true, Scalar("SELECT Permitido FROM tblUtilizadorZona WHERE refUtilizador = @p0 AND refZona = @p1", u, z));
            // Saving the same user and zone again with Permitido false changes the stored value,
            // which then reads back as false.
            ws.SalvarUtilizadorZona(new List<WSUtilizadorZona> { new WSUtilizadorZona { UtilizadorExternalID = ext, ZonaExternalID = zona, Permitido = false } });
            Assert.Equal(false, Scalar("SELECT Permitido FROM tblUtilizadorZona WHERE refUtilizador = @p0 AND refZona = @p1", u, z));
        }
    }
}
