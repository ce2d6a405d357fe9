/*
 * Drives the ERP-facing services against the test database. WSPrimavera writes master data into
 * SIGE tables: families, cost centres, payment terms, payment modes and articles. SIGEToPrimavera
 * hands documents and users out and takes back the IDs the ERP accepted. SIGEAcessos counts the
 * people inside access zones. Codes are made with Unique, and each effect is read back with SQL
 * through Scalar.
 */
using System;
using System.Linq;
using Xunit;
using static Backend.Tests.Sige3;

namespace Backend.Tests
{
    public class PrimaveraTests
    {
        private static WSPrimavera.WSPrimavera Erp()
        {
            var ws = Service;
            return new WSPrimavera.WSPrimavera();
        }

        [Fact]
        public void MasterDataFromTheErpIsInsertedOrUpdatedByCode()
        {
            // Saving the same family code twice updates it in place: the count stays at one and
            // the second description wins.
            var erp = Erp();
            Assert.Equal("OK", erp.Ping());
            var fam = Unique("F");
            Assert.True(erp.SaveFamilia(new WSPrimavera.WSPFamilia { Familia = fam, Descricao = "Bebidas" }).Ok);
            Assert.True(erp.SaveFamilia(new WSPrimavera.WSPFamilia { Familia = fam, Descricao = "Bebidas frias" }).Ok);
            Assert.Equal("Bebidas frias", Scalar("SELECT Nome FROM tblFamilia WHERE Codigo = @p0", fam));
            Assert.Equal(1L, Scalar("SELECT COUNT(*) FROM tblFamilia WHERE Codigo = @p0", fam));
            // Each missing field is refused with a message of its own instead of being saved.
            Assert.Equal("Família não pode ser NULL", erp.SaveFamilia(new WSPrimavera.WSPFamilia { Descricao = "x" }).Message);
            Assert.Equal("Descrição não pode ser NULL", erp.SaveFamilia(new WSPrimavera.WSPFamilia { Familia = "x" }).Message);

            var cc = Unique("CC");
            Assert.True(erp.SaveCentroCusto(new WSPrimavera.WSPCentrosCusto { Centro = cc, Descricao = "Refeitório" }).Ok);
            // Inactivo does not remove the cost centre; it sets the deleted column of the existing
            // code to 1.
            Assert.True(erp.SaveCentroCusto(new WSPrimavera.WSPCentrosCusto { Centro = cc, Descricao = "Refeitório", Inactivo = true }).Ok);
            Assert.Equal(1, Scalar("SELECT deleted FROM tblCentroCusto WHERE Codigo = @p0", cc));
            var cp = Unique("CP");
            Assert.True(erp.SaveCondicaoPagamento(new WSPrimavera.WSPCondicoesPagamento { CondPag = cp, Descricao = "30 dias", Dias = 30 }).Ok);
            Assert.Equal(30, Scalar("SELECT Dias FROM tblCondicaoPagamento WHERE Codigo = @p0", cp));

            var mp = Unique("MP");
            // Exactly one payment-kind flag must be set. CartaoCredito is stored as that enum
            // value in TipoEnum, and no flag or two flags are refused with the flag count in the
            // message.
            Assert.True(erp.SaveModoPagamento(new WSPrimavera.WSPModosPagamento { Movim = mp, Descricao = "Multibanco", CartaoCredito = true }).Ok);
            Assert.Equal((int)QuabeLor.Types.Enums.ModoPagamentoTipos.CartaoCredito, Scalar("SELECT TipoEnum FROM tblModoPagamento WHERE Codigo = @p0", mp));
            Assert.Equal("Modo de Pagamento Inválido: 0 modos", erp.SaveModoPagamento(new WSPrimavera.WSPModosPagamento { Movim = mp }).Message);
            Assert.Equal("Modo de Pagamento Inválido: 2 modos", erp.SaveModoPagamento(new WSPrimavera.WSPModosPagamento { Movim = mp, Cheque = true, Vale = true }).Message);

            var iva = Unique("I");
            // The article needs VAT codes that exist. The "00" row is inserted only when no row
            // has that code yet, so repeated inserts never duplicate it.
            Insert("tblIva", "Codigo, Taxa", iva, 23m);
            if (Scalar("SELECT ID FROM tblIva WHERE Codigo = '00'") == null) Insert("tblIva", "Codigo", "00");
            var art = Unique("A");
            // SaveArtigo resolves the VAT and family codes to row IDs. refIva follows the code on
            // each save, and the second save updates the description and VAT of the same article.
            Assert.True(erp.SaveArtigo(new WSPrimavera.WSPArtigo { Artigo = art, Descricao = "Sumo", IVA = iva, Familia = fam, PVP1 = 0.8f }).Ok);
            Assert.Equal(Scalar("SELECT ID FROM tblIva WHERE Codigo = @p0", iva), Scalar("SELECT refIva FROM tblProduto WHERE Codigo = @p0", art));
            Assert.True(erp.SaveArtigo(new WSPrimavera.WSPArtigo { Artigo = art, Descricao = "Sumo natural", IVA = "00", Familia = fam, PVP1 = 0.9f }).Ok);
            Assert.Equal(Scalar("SELECT ID FROM tblIva WHERE Codigo = '00'"), Scalar("SELECT refIva FROM tblProduto WHERE Codigo = @p0", art));
            Assert.Equal("Sumo natural", Scalar("SELECT Descricao FROM tblProduto WHERE Codigo = @p0", art));
            // An unknown code is named in the message, and when both codes are wrong a combined
            // message is returned.
            Assert.Equal("Código de IVA Inválido: NOPE", erp.SaveArtigo(new WSPrimavera.WSPArtigo { Artigo = art, IVA = "NOPE", Familia = fam }).Message);
            Assert.Equal("Código de Família Inválido: NOPE", erp.SaveArtigo(new WSPrimavera.WSPArtigo { Artigo = art, IVA = iva, Familia = "NOPE" }).Message);
            Assert.StartsWith("Código de IVA e Família Inválido", erp.SaveArtigo(new WSPrimavera.WSPArtigo { Artigo = art, IVA = "X", Familia = "Y" }).Message);
        }

        [Fact]
        public void DocumentsToTheErpAndWhatItTook()
        {
            var ws = Service;
            var erp = new WebService1.SIGEToPrimavera();
            Assert.Equal("Ok:1.4", erp.Ping().Value);
            // Marking every existing document as already sent leaves GetDocuments with only the
            // rows inserted below. The empty check after ReturnMovements relies on this.
            Scalar("UPDATE tblDocumento SET DataEnvioPrimavera = now()");
            var processo = new Random().Next(500000, 600000);
            var u = Insert("tblUtilizador", "Nome, Processo", "Rita", (long)processo);
            var conta = Insert("tblConta", "refUtilizador, Substituida", u, true);
            var nd = Insert("tblTipoDocumento", "Nome, Tipo", "Nota de débito", (int)QuabeLor.Types.Enums2.TiposDocumento.NotaDebito);
            // A payment mode with TipoEnum 0 is what GetDocuments reports as TiposPagamento.Num.
            var num = Insert("tblModoPagamento", "Codigo, TipoEnum", Unique("N"), 0);
            // The single payment of 3.5 covers the total. The line's unit price of 1.46 comes back
            // later as the string "1.46", so prices reach the ERP as formatted text.
            var d = Insert("tblDocumento", "Num, Data, refUtilizador, refConta, refTipoDocumento, Total", 12L, new DateTime(2036, 1, 2), u, conta, nd, 3.5m);
            Insert("tblDocumentoLinha", "refDocumento, Descricao, Quant, PrecoUnitario", d, "Senha", 2m, 1.46m);
            Insert("tblDocumentoPagamento", "refDocumento, refModoPagamento, Total", d, num, 3.5m);

            var outro = Insert("tblDocumento", "Num, Data, refUtilizador, refConta, Total", 13L, new DateTime(2036, 1, 3), u, conta, 1m);   // no type, as the services write them

            // Each document carries its SIGE row ID as idMov, which picks both inserted documents
            // out of the list.
            var docs = erp.GetDocuments("primavera", "<PASSWORD>");
            Assert.Equal(SIGEToPrimavera.DataClasses.TipoDoc.Outro, docs.Single(x => x.Cabecalho.idMov == outro).Cabecalho.TipoDoc);
            var doc = docs.Single(x => x.Cabecalho.idMov == d);
            Assert.Equal(processo.ToString(), doc.Cabecalho.NumeroAluno);
            Assert.Equal(SIGEToPrimavera.DataClasses.TipoDoc.ADCS, doc.Cabecalho.TipoDoc);     // debit note of a replaced account
            Assert.Equal(d, doc.Cabecalho.idMov);
            Assert.Equal("1.46", doc.Linhas.Single().PrecoUnitario);
            Assert.Equal(SIGEToPrimavera.DataClasses.TiposPagamento.Num, doc.ModosRecebimento.Single().TipoPagamento);
            // A wrong password throws a plain Exception rather than returning an empty list.
            Assert.Equal("Password Inválida", Assert.Throws<Exception>(() => erp.GetDocuments("primavera", "x")).Message);

            // ReturnMovements takes the acknowledged IDs as one comma-separated string. Once both
            // are returned, nothing is pending.
            erp.ReturnMovements("primavera", "<PASSWORD>", d + "," + outro, "");
            Assert.Empty(erp.GetDocuments("primavera", "<PASSWORD>"));
            // ReturnStudents stamps DataEnvioPrimavera on the user, and a non-numeric entry
            // anywhere in its list makes the whole call throw.
            erp.ReturnStudents("primavera", "<PASSWORD>", u.ToString(), "");
            Assert.NotEqual(DBNull.Value, Scalar("SELECT DataEnvioPrimavera FROM tblUtilizador WHERE ID = @p0", u));
            Assert.Throws<Exception>(() => erp.ReturnStudents("primavera", "<PASSWORD>", "1,x", ""));
        }

        [Fact]
        public void PeopleInsideTheAccessZones()
        {
            var ws = Service;
            // The count taken before inserting is the baseline, so only the change caused here is
            // asserted.
            var antes = new SIGE3WebService.SIGEAcessos().UtilizadoresDentro();
            var z1 = Insert("tblZona", "Nome", "Portão");
            var z2 = Insert("tblZona", "Nome", "Biblioteca");
            // The count rises by two. User 1's latest pass is an entry in both zones, so user 1
            // counts once per zone. User 2's latest pass at the gate is an exit, so user 2 is not
            // inside.
            Insert("tblAcesso", "refUtilizador, refZona, Data, Entrada", 1L, z1, DateTime.Now.AddHours(-2), true);
            Insert("tblAcesso", "refUtilizador, refZona, Data, Entrada", 2L, z1, DateTime.Now.AddHours(-1), true);
            Insert("tblAcesso", "refUtilizador, refZona, Data, Entrada", 2L, z1, DateTime.Now, false);
            Insert("tblAcesso", "refUtilizador, refZona, Data, Entrada", 1L, z2, DateTime.Now, true);
            Assert.Equal(antes + 2, new SIGE3WebService.SIGEAcessos().UtilizadoresDentro());
        }
    }
}
