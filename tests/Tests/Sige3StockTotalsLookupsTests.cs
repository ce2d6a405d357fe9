/*
 * Checks reading and setting stock, yearly and per-group totals, and lookups by process number,
 * ExternalID and tax number. It also covers saving marks, absences and reference rows keyed by
 * ExternalID. Each test seeds its own rows and compares the service's answers with numbers it can
 * trace from those rows. The totals test reads the counts before and after its inserts, so rows
 * from other tests cancel out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SIGE3WebService.DataClasses;
using SIGEWebService.DataClasses;
using Xunit;
using static Backend.Tests.Sige3;

namespace Backend.Tests
{
    public class Sige3StockTotalsLookupsTests
    {
        [Fact]
        public void StockAtADateAndSetByAnInventoryMovement()
        {
            var ws = Service;
            var familia = Insert("tblFamilia", "Nome", "Bebidas");
            var p = Insert("tblProduto", "Descricao, refFamilia", "Água", familia);
            var a1 = Insert("tblArmazem", "Nome", "Central");
            var a2 = Insert("tblArmazem", "Nome", "Bar");
            var dia = new DateTime(2034, 1, 10);
            // There are three movements: 24 in at Central on dia, 10 in at Bar a day later, and a
            // Tipo 1 movement of 4 at Central on day two, which the totals below subtract.
            Insert("tblProdutoIO", "refProduto, refArmazem, Tipo, Quant, Data", p, a1, 0, 24f, dia);
            Insert("tblProdutoIO", "refProduto, refArmazem, Tipo, Quant, Data", p, a2, 0, 10f, dia.AddDays(1));
            Insert("tblProdutoIO", "refProduto, refArmazem, Tipo, Quant, Data", p, a1, 1, 4f, dia.AddDays(2));
            var produto = new WSProduto { ID = p };

            Assert.Equal(3, ws.GetProdutoIOByFamiliaDatas(new WSFamilia { ID = familia }, dia, dia.AddDays(3)).Count);
            // By day five all three movements count: 24 + 10 - 4 = 30. Central on day one holds
            // only the 24, because the 4 comes a day later.
            Assert.Equal(30, ws.GetStockAData(produto, dia.AddDays(5)));
            Assert.Equal(24, ws.GetStockADataByArmazem(produto, dia.AddDays(1), a1));
            // Setting Central to 15 on day three makes it read 15 afterwards, and the total
            // becomes 15 + 10 = 25.
            Assert.True(ws.SetStockProdutoByData(p, a1, "Contagem", 15, dia.AddDays(3)).Value);
            Assert.Equal(15, ws.GetStockADataByArmazem(produto, dia.AddDays(4), a1));
            Assert.Equal(25, ws.GetStockAData(produto, dia.AddDays(4)));
            Assert.True(ws.SetStockProduto(p, a2, "Contagem", 3).Value);
            // SetStockProduto sets the count as of now, so the read is taken a minute ahead; Bar
            // then reads 3.
            Assert.Equal(3, ws.GetStockADataByArmazem(produto, DateTime.Now.AddMinutes(1), a2));
            // Product ID -1 is refused with false.
            Assert.False(ws.SetStockProduto(-1, a1, "x", 1).Value);
        }

        [Fact]
        public void TotalsByExternalID()
        {
            var ws = Service;
            var antes = ws.GetTotaisAno().Single();
            Insert("tblAno", "Nome, ExternalID", "1", Unique("A"));
            Insert("tblAno", "Nome", "2");
            var depois = ws.GetTotaisAno().Single();
            // One year has an ExternalID and one does not, so Total rises by 2, ComExternalID by 1
            // and SemExternalID by 1.
            Assert.Equal(new[] { antes.Total + 2, antes.ComExternalID + 1, antes.SemExternalID + 1 }, new[] { depois.Total, depois.ComExternalID, depois.SemExternalID });
            var g = Insert("tblUtilizadorGrupo", "Nome", "G");
            var u = Insert("tblUtilizador", "Nome, ExternalID", "Rita", Unique("U"));
            Insert("tblUtilizador", "Nome", "Outro");
            Scalar("INSERT INTO tblUtilizadorGrupos VALUES (@p0, @p1)", u, g);
            // Only Rita is in the group, and she has an ExternalID, so the group's ComExternalID
            // is 1; Outro is in no group and is not counted.
            Assert.Equal(1L, ws.GetTotaisUtilizadorByGrupo(g).Single().ComExternalID);
        }

        [Fact]
        public void LookupsForOutsideSystems()
        {
            var ws = Service;
            var processo = new Random().Next(100000, 200000);
            var ext = Unique("U");
            var rita = Insert("tblUtilizador", "Nome, NomeCompleto, Processo, Tipo, ExternalID", "Rita", "Rita Sousa", (long)processo, 0, ext);
            // Rita and Carlos share a process number but differ in Tipo. A lookup by process alone
            // answers Rita, and adding Tipo 1 answers Carlos.
            var carlos = Insert("tblUtilizador", "Nome, Processo, Tipo, NContribuinte", "Carlos", (long)processo, 1, "501234560");
            Assert.Equal(rita, ws.GetUtilizadorByProcesso(processo).ID);
            Assert.Equal(carlos, ws.GetUtilizadorByProcessoTipo(processo, 1).ID);
            Assert.Contains(ws.GetAllUtilizadorByTipo(1), x => x.ID == carlos);
            Assert.Equal(rita, ws.GetUtilizadorByExternalID(ext).ID);
            Assert.Null(ws.GetUtilizadorByExternalID("NOPE"));

            Assert.Equal(rita, ws.GetUtilizadorParaInovarASE(9, 0, "", ext, "").ID);                   // by external id
            Assert.Equal(carlos, ws.GetUtilizadorParaInovarASE(1, 0, "501234560", "X", "").ID);        // a valid tax number of that type
            // When the tax number and ExternalID both miss, the process number with the matching
            // NomeCompleto finds Rita. The same process number with a different name finds nobody.
            Assert.Equal(rita, ws.GetUtilizadorParaInovarASE(5, processo, "501234561", "X", "Rita Sousa").ID);   // process number and name
            Assert.Null(ws.GetUtilizadorParaInovarASE(5, processo, "501234561", "X", "Outra"));

            var turma = Unique("T");
            var t = Insert("tblTurma", "Nome, ExternalID", "7A", turma);
            Assert.Equal(t, ws.GetTurmaByExternalID(turma).ID);
            Assert.Null(ws.GetDisciplinaByExternalID("NOPE"));
            Assert.True(ws.UtilizadorAdicionarTurmaByExternalID(ext, turma).Ok);
            Assert.Equal(t, Scalar("SELECT refTurma FROM tblUtilizadorTurma WHERE refUtilizador = @p0", rita));
            // An unknown class ExternalID and an unknown user ExternalID each give their own
            // message; the real pair then succeeds.
            Assert.StartsWith("Não existe turma", ws.UtilizadorRemoverTurmaByExternalID(ext, "NOPE").Message);
            Assert.StartsWith("Não existe utilizador", ws.UtilizadorRemoverTurmaByExternalID("NOPE", turma).Message);
            Assert.True(ws.UtilizadorRemoverTurmaByExternalID(ext, turma).Ok);
        }

        [Fact]
        public void MarksAndAbsencesAndSavesByExternalID()
        {
            var ws = Service;
            var ext = Unique("U");
            var u = Insert("tblUtilizador", "Nome, ExternalID", "Rita", ext);
            // The test creates the user's row for the service's AnoLectivoID, and marks are
            // counted and read by that row's ID.
            var ano = Insert("tblUtilizadorAnoLectivo", "refUtilizador, refAnoLectivo", u, QuabeLor.Sige3.Business.Sige3AppBase.AnoLectivoID);
            var d = Insert("tblDisciplina", "Nome", "Matemática");
            var nota = new WSNotasDisciplinas { Disciplina = new WSDisciplina { ID = d }, NotaPrimeiroPeriodo = 3, FIPrimeiroPeriodo = 1, FJTerceiroPeriodo = 2 };
            Assert.True(ws.SalvarNotasFaltas(ext, new List<WSNotasDisciplinas> { nota }).Ok);
            nota.NotaPrimeiroPeriodo = 5;
            // Saving again with a new first-period mark leaves three rows for the year, not more.
            // The first period then reads 5.0, and the third period keeps its 2 justified
            // absences.
            Assert.True(ws.SalvarNotasFaltas(ext, new List<WSNotasDisciplinas> { nota }).Ok);
            Assert.Equal(3L, Scalar("SELECT COUNT(*) FROM tblNotasUtilizador WHERE refUtilizadorAnoLectivo = @p0", ano));
            Assert.Equal(5.0, Scalar("SELECT n.Nota FROM tblNotasUtilizador n JOIN tblNotasPeriodo p ON p.ID = n.refNotasPeriodo WHERE p.Nome = '1º Periodo' AND refUtilizadorAnoLectivo = @p0", ano));
            Assert.Equal(2, Scalar("SELECT n.FaltasJustificadas FROM tblNotasUtilizador n JOIN tblNotasPeriodo p ON p.ID = n.refNotasPeriodo WHERE p.Nome = '3º Periodo' AND refUtilizadorAnoLectivo = @p0", ano));
            // A mark with no discipline is refused with Disciplina inválida, and an unknown user
            // ExternalID gives Ok false.
            Assert.Equal("Disciplina inválida", ws.SalvarNotasFaltas(ext, new List<WSNotasDisciplinas> { new WSNotasDisciplinas() }).Message);
            Assert.False(ws.SalvarNotasFaltas("NOPE", new List<WSNotasDisciplinas>()).Ok);

            var e = Unique("E");
            var id = ws.SalvarEscalaoExternalID(new WSEscalao { Nome = "A", ExternalID = e }).Value;
            // Saving with an ExternalID that already exists answers the same ID and renames the
            // row. Horarios work the same way, with DiaSemana changing from 2 to 3.
            Assert.Equal(id, ws.SalvarEscalaoExternalID(new WSEscalao { Nome = "A1", ExternalID = e }).Value);
            Assert.Equal("A1", ws.GetEscalaoByExternalID(e).Nome);
            var a = Unique("A");
            Assert.Equal(ws.SalvarAnoExternalID(new WSAno { Nome = "7", ExternalID = a }).Value, ws.GetAnoByExternalID(a).ID);
            Assert.True(ws.SalvarTurmaExternalID(new WSTurma { Nome = "7A", ExternalID = Unique("T") }).Ok);
            Assert.True(ws.SalvarDisciplinaExternalID(new WSDisciplina { Nome = "Físico-Química", ExternalID = Unique("D") }).Ok);
            var h = Unique("H");
            var hid = ws.SalvarHorarioExternalID(new WSHorario { DiaSemana = 2, ExternalID = h }).Value;
            Assert.Equal(hid, ws.SalvarHorarioExternalID(new WSHorario { DiaSemana = 3, ExternalID = h }).Value);
            Assert.Equal(3, Scalar("SELECT DiaSemana FROM tblHorario WHERE ID = @p0", hid));
        }
    }
}
