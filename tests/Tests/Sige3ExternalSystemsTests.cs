/*
 * Checks the SIGE calls used by outside systems. It saves users matched on process number, tax
 * number or external ID, and one user who holds process numbers at two establishments. It also
 * covers lists split by whether ExternalID is set, timetables looked up by user, version strings,
 * export marks on documents, and queries of product movements. Each test draws random process and
 * tax numbers and Unique codes for the rows it matches on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuabeLor.Business.Utilizadores;
using SIGE3WebService.DataClasses;
using SIGEWebService.DataClasses;
using Xunit;
using static Backend.Tests.Sige3;

namespace Backend.Tests
{
    public class Sige3ExternalSystemsTests
    {
        [Fact]
        public void UsersFromOutsideSystemsAreFoundBeforeTheyAreSaved()
        {
            var ws = Service;
            var processo = 20000L + new Random().Next(10000);
            var ext = Unique("U");
            var escalao = Insert("tblEscalao", "Nome", "B");
            // This counts rows where the level is set both on the user and on the user's year row,
            // so 1 means both were written.
            Func<long, object> comEscalao = id => Scalar("SELECT COUNT(*) FROM tblUtilizador u JOIN tblUtilizadorAnoLectivo a ON a.refUtilizador = u.ID WHERE u.ID = @p0 AND u.refEscalao = @p1 AND a.refEscalao = @p1", id, escalao);
            // With nothing to match, SalvarUtilzador2 inserts the user and returns the new ID in
            // Value.
            var r = ws.SalvarUtilzador2(new WSUtilizador { Nome = "Rita", Processo = processo, Tipo = UtilizadorTipos.Aluno, ExternalID = ext, Escalao = new WSEscalao { ID = escalao } });
            Assert.True(r.Ok, r.Message);
            Assert.Equal(1L, comEscalao(r.Value));      // the level on the user and this year's row
            // The same process number under a new external ID finds the existing pupil and renames
            // it, so the same ID comes back.
            Assert.Equal(r.Value, ws.SalvarUtilzador2(new WSUtilizador { Nome = "Rita Sousa", Processo = processo, Tipo = UtilizadorTipos.Aluno, ExternalID = Unique("U") }).Value);
            Assert.Equal("Rita Sousa", Scalar("SELECT Nome FROM tblUtilizador WHERE ID = @p0", r.Value));
            // Matched by external ID, a change from pupil to staff is refused with this message.
            Assert.Equal("Alteração do tipo de utilizador não é permitida",
                ws.SalvarUtilzador2(new WSUtilizador { Nome = "Rita", Tipo = UtilizadorTipos.Funcionario, ExternalID = ws.GetUtilizador(r.Value).ExternalID }).Message);

            var nif = new Random().Next(100000000, 999999999).ToString();
            // A user saved as Utilizador with a tax number is stored as Funcionario. The next save
            // with that tax number and a new external ID updates the same row.
            var f = ws.SalvarUtilzador2(new WSUtilizador { Nome = "Carlos", Tipo = UtilizadorTipos.Utilizador, NContribuinte = nif, ExternalID = Unique("F") });
            Assert.Equal((int)UtilizadorTipos.Funcionario, Scalar("SELECT Tipo FROM tblUtilizador WHERE ID = @p0", f.Value));
            Assert.Equal(f.Value, ws.SalvarUtilzador2(new WSUtilizador { Nome = "Carlos Lima", Tipo = UtilizadorTipos.Funcionario, NContribuinte = nif, ExternalID = Unique("F") }).Value);

            var fExt = ws.GetUtilizador(f.Value).ExternalID;
            // SalvarUtilzadorByExternID matches on ExternalID alone. It renames the user and
            // writes the level in both places, and a change of type through it is refused.
            Assert.Equal(f.Value, ws.SalvarUtilzadorByExternID(new WSUtilizador { Nome = "C. Lima", Tipo = UtilizadorTipos.Funcionario, ExternalID = fExt, Escalao = new WSEscalao { ID = escalao } }).Value);
            Assert.Equal(1L, comEscalao(f.Value));
            Assert.False(ws.SalvarUtilzadorByExternID(new WSUtilizador { Nome = "X", Tipo = UtilizadorTipos.Aluno, ExternalID = fExt }).Ok);
            // The newest access-log row names the last user touched, written as "Utilizador:"
            // followed by the ID.
            Assert.Equal("Utilizador:" + f.Value, Scalar("SELECT Registo FROM tblRegistoAcessoInformacao ORDER BY ID DESC LIMIT 1"));
        }

        [Fact]
        public void OneUserUnderSeveralEstablishments()
        {
            var ws = Service;
            var e1 = Insert("tblEstablecimento", "Nome", "Sede");
            var e2 = Insert("tblEstablecimento", "Nome", "Básica");
            var escalao = Insert("tblEscalao", "Nome", "A");
            var processo = 40000L + new Random().Next(10000);
            var ext = Unique("U");
            // The two process numbers belong to one user, one number per establishment.
            var processos = new List<WSProcessoEstablecimento>
            {
                new WSProcessoEstablecimento { Processo = processo, EstablecimentoID = e1 },
                new WSProcessoEstablecimento { Processo = processo + 1, EstablecimentoID = e2 }
            };
            // Both year rows get the level, and SaidaLivre is stored on them as AcessoLivre.
            var r = ws.SalvarUtilizadorMulti(new WSUtilizador { Nome = "Inês", Tipo = UtilizadorTipos.Aluno, ExternalID = ext, DataNascimento = new DateTime(2014, 3, 1), Escalao = new WSEscalao { ID = escalao }, SaidaLivre = true }, processos);
            Assert.True(r.Ok, r.Message);
            Assert.Equal(2L, Scalar("SELECT COUNT(*) FROM tblUtilizadorProcessoEstablecimento WHERE refUtilizador = @p0", r.Value));
            Assert.Equal(2L, Scalar("SELECT COUNT(*) FROM tblUtilizadorAnoLectivo WHERE refUtilizador = @p0", r.Value));
            Assert.Equal(2L, Scalar("SELECT COUNT(*) FROM tblUtilizadorAnoLectivo WHERE refUtilizador = @p0 AND refEscalao = @p1 AND AcessoLivre", r.Value, escalao));
            Assert.Equal(escalao, ws.GetUtilizadorByExternalID(ext).Escalao.ID);     // read from this year's row

            // Saving again by the same external ID returns the same user. The older birth date
            // sent is not written, and the second establishment's process row stays even though
            // the list now has one entry.
            var again = ws.SalvarUtilizadorMulti(new WSUtilizador { Nome = "Inês M.", Tipo = UtilizadorTipos.Aluno, ExternalID = ext, DataNascimento = new DateTime(1800, 1, 1) }, processos.Take(1).ToList());
            Assert.Equal(r.Value, again.Value);
            Assert.Equal(new DateTime(2014, 3, 1), Scalar("SELECT DataNascimento FROM tblUtilizador WHERE ID = @p0", r.Value));   // kept
            Assert.Equal(2L, Scalar("SELECT COUNT(*) FROM tblUtilizadorProcessoEstablecimento WHERE refUtilizador = @p0", r.Value));
            // An empty user with no processes is refused with exactly "inválido".
            Assert.Equal("inválido", ws.SalvarUtilizadorMulti(new WSUtilizador(), new List<WSProcessoEstablecimento>()).Message);
            // A change of type through this call is refused as well.
            Assert.False(ws.SalvarUtilizadorMulti(new WSUtilizador { Tipo = UtilizadorTipos.Funcionario, ExternalID = ext }, processos).Ok);
        }

        [Fact]
        public void ListsSplitByExternalIDTimetablesAndVersions()
        {
            var ws = Service;
            // Each pair of lists splits rows by whether ExternalID is set, so a row that has one
            // appears only in the With list.
            var com = Insert("tblTurma", "Nome, ExternalID", "Com", Unique("T"));
            var sem = Insert("tblTurma", "Nome", "Sem");
            Assert.Contains(ws.GetAllTurmaWithExternalID(), t => t.ID == com);
            Assert.DoesNotContain(ws.GetAllTurmaWithExternalID(), t => t.ID == sem);
            Assert.Contains(ws.GetAllTurmaWithoutExternalID(), t => t.ID == sem);
            var e = Insert("tblEscalao", "Nome, ExternalID", "C", Unique("E"));
            Assert.Contains(ws.GetAllEscalaoWithExternalID(), x => x.ID == e);
            Assert.DoesNotContain(ws.GetAllEscalaoWithoutExternalID(), x => x.ID == e);
            var g = Insert("tblUtilizadorGrupo", "Nome, ExternalID", "G", Unique("G"));
            Assert.Contains(ws.GetAllUtilizadorGrupoWithExternalID(), x => x.ID == g);
            Assert.DoesNotContain(ws.GetAllUtilizadorGrupoWithoutExternalID(), x => x.ID == g);
            var h = Insert("tblHorario", "refTurma, ExternalID", com, Unique("H"));
            Assert.Contains(ws.GetAllHorarioWithExternalID(), x => x.ID == h);
            Assert.DoesNotContain(ws.GetAllHorarioWithoutExternalID(), x => x.ID == h);

            var ext = Unique("U");
            var u = Insert("tblUtilizador", "Nome, ExternalID", "Rita", ext);
            // Enrolling the user in class com makes h the user's only timetable, whether it is
            // looked up by user ID or by external ID.
            Scalar("INSERT INTO tblUtilizadorTurma VALUES (@p0, @p1)", u, com);
            Assert.Contains(ws.GetAllUtilizadorWithExternalID(), x => x.ID == u);
            Assert.DoesNotContain(ws.GetAllUtilizadorWithoutExternalID(), x => x.ID == u);
            Assert.Equal(new[] { h }, ws.GetHorarioByUtilizadorID(u).Select(x => x.ID));
            Assert.Equal(new[] { h }, ws.GetHorarioByExternalID(ext).Select(x => x.ID));
            Assert.Empty(ws.GetHorarioByExternalID("NOPE"));

            // The version is read as Versao then Revisao, so 4 and 7 give "4.7".
            Insert("corVersao", "Revisao, Versao", "7", "4");
            Assert.Equal("4.7", ws.GetDatabaseVersion());
            Assert.Equal("1.0.0.0", ws.GetCodeVersion());
        }

        [Fact]
        public void DocumentsForExportAndProductMovements()
        {
            var ws = Service;
            var dia = new DateTime(2033, 4, 5);
            var terceiro = new Random().Next(1000, 100000);
            var d1 = Insert("tblDocumento", "Tipo, Data, refUtilizador, refTerceiro, Total", 0, dia.AddHours(10), 1L, (long)terceiro, 1.5m);
            var d2 = Insert("tblDocumento", "Tipo, Data, refUtilizador, Total", 0, dia.AddHours(11), 2L, 2.5m);
            // Only d1 has a third party. Filtering by that party returns d1 alone, while 0 returns
            // both documents.
            Assert.Equal(new[] { d1 }, ws.GetAllDocumentosNotExported(dia, dia.AddDays(1), 0, terceiro).Select(d => d.ID));
            Assert.Equal(new[] { d1, d2 }, ws.GetAllDocumentosNotExported(dia, dia.AddDays(1), 0, 0).Select(d => d.ID));
            // Marking d1 as exported drops it from later not-exported lists.
            ws.MarkDocumentosAsExported(new List<long> { d1 });
            Assert.Equal(new[] { d2 }, ws.GetAllDocumentosNotExported(dia, dia.AddDays(1), 0, 0).Select(d => d.ID));

            var grupo = Insert("tblProdutoGrupo", "Nome", "Bebidas");
            var sector = Insert("tblSectorIRS", "Nome", "Alimentação");
            var img = Insert("tblImagem", "Nome, Dados", "agua", new byte[] { 1, 2 });
            var p = Insert("tblProduto", "Descricao, refProdutoGrupo, refSectorIRS, refImagem", "Água", grupo, sector, img);
            var io = Insert("tblProdutoIO", "refProduto, Tipo, Quant, Data", p, 0, 24f, dia);
            // The product's linked image bytes are returned, and an unknown product gives null.
            Assert.Equal(new byte[] { 1, 2 }, ws.GetImagemProduto(new WSProduto { ID = p }));
            Assert.Null(ws.GetImagemProduto(new WSProduto { ID = -1 }));
            // The movement is found through the product's group and through its SectorIRS row. A
            // range that starts a day later leaves it out.
            Assert.Equal(new[] { io }, ws.GetProdutoIOByGrupoDatas(new WSProdutoGrupo { ID = grupo }, dia, dia.AddDays(1)).Select(x => x.ID));
            Assert.Equal(new[] { io }, ws.GetProdutoIOBySectorDatas(new WSSectorIRS { ID = sector }, dia, dia.AddDays(1)).Select(x => x.ID));
            Assert.Empty(ws.GetProdutoIOByProdutoDatas(new WSProduto { ID = p }, dia.AddDays(1), dia.AddDays(2)));
        }
    }
}
