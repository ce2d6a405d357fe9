/*
 * Reads reference data, products and users back through the SIGE3 service after seeding rows with
 * Insert. The tests show which lists skip rows marked deleted, and that lookups by ID, Codigo or
 * ExternalID answer the inserted row while a miss answers null. They also show that user reads add
 * rows to tblRegistoAcessoInformacao.
 */
using System;
using System.Linq;
using QuabeLor.Business.Utilizadores;
using Xunit;
using static Backend.Tests.Sige3;

namespace Backend.Tests
{
    public class Sige3ReferenceTests
    {
        [Fact]
        public void ListsAndSingleItemsOfTheReferenceData()
        {
            var ws = Service;
            var nome = Unique("Ano");
            var ano = Insert("tblAno", "Nome, ExternalID", nome, Unique("A"));
            Insert("tblAno", "Nome, deleted", Unique("Apagado"), 1);
            Assert.Contains(ws.GetAllAno(), a => a.Nome == nome);
            // The row inserted with deleted = 1 is left out of GetAllAno; its Apagado prefix lets
            // the check find it among other tests' rows.
            Assert.DoesNotContain(ws.GetAllAno(), a => a.Nome.StartsWith("Apagado"));
            Assert.Equal(nome, ws.GetAno(ano).Nome);
            Assert.Null(ws.GetAno(-1));

            var sala = Unique("S");
            Insert("tblSala", "Nome, ExternalID", "Sala", sala);
            Assert.Equal("Sala", ws.GetSalaByExternalID(sala).Nome);

            var escalao = Insert("tblEscalao", "Nome, deleted", Unique("E"), 1);
            // GetAllEscalao leaves out the deleted level, while GetListaEscaloes still includes
            // it.
            Assert.DoesNotContain(ws.GetAllEscalao(), e => e.ID == escalao);
            Assert.Contains(ws.GetListaEscaloes(), e => e.ID == escalao);
        }

        [Fact]
        public void ProductsByCodeAndExternalID()
        {
            var ws = Service;
            var codigo = Unique("C");
            var ext = Unique("PX");
            var id = Insert("tblProduto", "Codigo, Descricao, PrecoBase, ExternalID", codigo, "Água", 0.5m, ext);
            Assert.Equal(id, ws.GetProdutoByCodigo(codigo).ID);
            // Both method pairs reach the same product, one pair by Codigo and the other by
            // ExternalID.
            Assert.Equal(id, ws.GetByCodigo(codigo).ID);
            Assert.Equal(codigo, ws.GetProdutoByExternalID(ext).Codigo);
            Assert.Equal(codigo, ws.GetByExternalID(ext).Codigo);
            Assert.Null(ws.GetProdutoByCodigo(Unique("NADA")));
            Assert.Equal(0.5m, ws.GetProduto(id).PrecoBase);
        }

        [Fact]
        public void UsersAreReadWithTheirLevelConfigAndEstablishmentAndTheReadIsRecorded()
        {
            var ws = Service;
            var ext = Unique("U");
            var escalao = Insert("tblEscalao", "Nome", "Escalão A");
            var id = Insert("tblUtilizador", "Nome, Processo, Tipo, ExternalID, refEscalao", "Rita", 700L, (int)UtilizadorTipos.Aluno, ext, escalao);
            var est = Insert("tblEstablecimento", "Nome", "Escola");
            Insert("tblUtilizadorProcessoEstablecimento", "refUtilizador, refEstablecimento, Processo", id, est, 700L);
            var antes = Convert.ToInt64(Scalar("SELECT COUNT(*) FROM tblRegistoAcessoInformacao"));

            var u = ws.GetUtilizador(id);
            Assert.Equal("Rita", u.Nome);
            Assert.Equal(escalao, u.Escalao.ID);
            // AcessoEscolar comes from the config that the fixture's LoadConfig hook fills in when
            // the user is read.
            Assert.True(u.Config.AcessoEscolar);          // the web app's settings, through LoadConfig
            Assert.Equal(id, ws.GetUtilizadorEstabelecimentoByExternalID(ext, est).ID);
            // The user is linked only to est, so the next establishment ID finds nothing.
            Assert.Null(ws.GetUtilizadorEstabelecimentoByExternalID(ext, est + 1));
            Assert.Contains(ws.GetAllUtilizador(), x => x.ID == id);
            // The four service reads above (GetUtilizador, the two establishment lookups and
            // GetAllUtilizador) add four log rows in total, and the newest row has Accao Read.
            Assert.Equal(antes + 4, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM tblRegistoAcessoInformacao")));
            Assert.Equal("Read", Scalar("SELECT Accao FROM tblRegistoAcessoInformacao ORDER BY ID DESC LIMIT 1"));
        }
    }
}
