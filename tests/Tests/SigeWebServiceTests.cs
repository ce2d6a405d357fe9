/*
 * Covers the web service's cash, card, account, meal and school-data calls by inserting rows
 * directly and reading them back through the service. Random process numbers, Unique codes and
 * fixed days far ahead keep these rows apart from rows left by other tests.
 * CashClosingsCardsAndAccounts depends on its order: the card and account steps use the user
 * created earlier. That user's ExternalID changes partway through, so every later lookup must use
 * the new key.
 */
using System;
using System.Linq;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Business.Utilizadores.Contas;
using Xunit;
using static Backend.Tests.Sige3;

namespace Backend.Tests
{
    public class SigeWebServiceTests
    {
        [Fact]
        public void CashClosingsCardsAndAccounts()
        {
            var ws = Service;
            var posto = Insert("corPosto", "Codigo, Nome", Unique("P"), "Bar");
            var dia = new DateTime(2035, 6, 7);
            Insert("tblFechoCaixa", "refPosto, Data, TotalNumerario", posto, dia.AddHours(18), 120m);
            // The closing at 18:00 on dia lies inside the range from dia to the next day, so
            // exactly one closing comes back and Single does not throw.
            Assert.Equal(120m, ws.GetFechoCaixaByDatasPosto(dia, dia.AddDays(1), posto).Single().TotalNumerario);

            // A random process number from 300000 to 399999 keeps repeated runs from matching
            // users with the same number left by earlier runs.
            var processo = new Random().Next(300000, 400000);
            var ext = Unique("U");
            var u = Insert("tblUtilizador", "Nome, Processo, Tipo, ExternalID", "Rita", (long)processo, 0, ext);
            // Rita already has a card with serial OLD, so assigning by her ExternalID is expected
            // to replace the serial on that same card.
            Insert("tblCartao", "Serial, CardNumber, refUtilizador", "OLD", (long)processo, u);
            Assert.True(ws.AtribuirSerialByExternalID("NEW", ext).Ok);
            Assert.Equal("NEW", Scalar("SELECT Serial FROM tblCartao WHERE refUtilizador = @p0", u));
            var ext2 = Unique("U");
            // Bruno is inserted with no card, so assigning a serial to him has to create one.
            var u2 = Insert("tblUtilizador", "Nome, Processo, ExternalID", "Bruno", (long)processo + 1, ext2);
            // The card validity setting is deleted and set again to "3", so the expiry asserted
            // below is exactly today plus three years, whatever value an earlier run left.
            Scalar("DELETE FROM tblConfigParam WHERE Chave = 'MioApplication.ValidadeCartoes'");
            Insert("tblConfigParam", "Chave, Valor", "MioApplication.ValidadeCartoes", "3");
            Assert.True(ws.AtribuirSerialByExternalID("S2", ext2).Ok);      // a new card in possession, valid for 3 years
            Assert.Equal(DateTime.Today.AddYears(3), Convert.ToDateTime(Scalar("SELECT DataValidade FROM tblCartao WHERE refUtilizador = @p0", u2)).Date);
            Assert.Equal(1, Scalar("SELECT Estado FROM tblCartao WHERE refUtilizador = @p0", u2));
            Assert.Equal("S2", Scalar("SELECT Serial FROM tblCartao WHERE refUtilizador = @p0", u2));
            // An ExternalID that matches no user is refused instead of creating a card.
            Assert.False(ws.AtribuirSerialByExternalID("S", "NOPE").Ok);
            ws.ActualizarChaveUtilizador(processo, ext + "X");               // the user changes now
            // Rita's card qualifies because the rekey above changed her user row within the
            // five-minute window.
            Assert.Contains(ws.GetCartoesAtivosComUtilizadorAtualizadosDepoisDe(DateTime.Now.AddMinutes(-5)), c => c.refUtilizador == u);
            Assert.DoesNotContain(ws.GetCartoesAtivosComUtilizadorAtualizadosDepoisDe(DateTime.Now.AddMinutes(-5)), c => c.refUtilizador == u2);   // not in use
            // ext has to follow the rekey, otherwise GetSaldosByExternal below would find no user.
            ext += "X";

            Assert.True(ws.SetSaldoSubsidio(u, 10).Ok);
            Assert.True(ws.SetSaldoManuais(u, 30).Ok);
            Assert.True(ws.SetSaldoVisitasEstudo(u, 5).Ok);
            Assert.True(ws.Multa(u, 0.5m, "Multa refeição").Ok);
            Assert.True(ws.Venda(processo, 1.2m, "Bar").Ok);
            Assert.True(ws.VendaTipo(processo, 0.3m, "Papelaria", UtilizadorTipos.Aluno).Ok);
            var saldos = ws.GetSaldosByExternal(ext);     // what the user owes: credits are negative
            // Worked through: 0.5 fine + 1.2 sale + 0.3 sale = 2.0 owed on the normal account. The
            // set balances of 10, 30 and 5 are credits, so they come back as -10, -30 and -5.
            // Nothing touches the support-articles balance, which stays 0.
            Assert.Equal(new[] { 2.0m, -10m, 0m, -30m, -5m }, new[] { saldos.SaldoNormal, saldos.SaldoSubsidiado, saldos.SaldoArtigosApoio, saldos.SaldoManuais, saldos.SaldoVisitasEstudo });
            Assert.True(ws.RetornarSaldoSubsidio(u).Ok);
            Assert.True(ws.RetornarSaldoManuais(u).Ok);
            // After RetornarSaldoManuais the manuals balance, -30 before, is back to 0.
            Assert.Equal(0m, ws.GetSaldosByExternal(ext).SaldoManuais);
            // The assertion needs all three charges on the Normal account, in the order they were
            // recorded.
            Assert.Equal(new[] { "Multa refeição", "Bar", "Papelaria" }, ws.GetMovimentos(u, ContaTipos.Normal, DateTime.Today, DateTime.Now.AddMinutes(1)).Select(m => m.Descricao));
            Assert.Equal(2, ws.GetMovimentos(u, ContaTipos.AlunoComSubsidio, DateTime.Today, DateTime.Now.AddMinutes(1)).Count);   // set, returned
            Assert.False(ws.SetSaldoSubsidio(-1, 1).Ok);
            Assert.False(ws.Venda(-1, 1m, "Bar").Ok);                          // no such user: refused, not a crash
            // A key that matches no user gives null instead of empty balances or an exception.
            Assert.Null(ws.GetSaldosByExternal("NOPE"));
        }

        [Fact]
        public void DayTotalsOfAWorkstationAndMeals()
        {
            var ws = Service;
            var posto = Insert("corPosto", "Codigo", Unique("P"));
            var dia = new DateTime(2035, 7, 8);
            // Five documents on one workstation. Tipo 0 at 2 is unsubsidised, Tipo 0 at 0.73 is
            // subsidised, then Tipo 2 at 1.46, Tipo 3 at 0.5, and a Tipo 0 at 9 on the following
            // day that none of the day's totals may include.
            Insert("tblDocumento", "Tipo, Data, refPosto, Total, Subsidiado", 0, dia.AddHours(10), posto, 2m, false);
            Insert("tblDocumento", "Tipo, Data, refPosto, Total, Subsidiado", 0, dia.AddHours(11), posto, 0.73m, true);
            Insert("tblDocumento", "Tipo, Data, refPosto, Total, Subsidiado", 2, dia.AddHours(12), posto, 1.46m, false);
            Insert("tblDocumento", "Tipo, Data, refPosto, Total, Subsidiado", 3, dia.AddHours(13), posto, 0.5m, false);
            Insert("tblDocumento", "Tipo, Data, refPosto, Total, Subsidiado", 0, dia.AddDays(1), posto, 9m, false);
            // Each total picks out a single document. Normal sales leave out the subsidised Tipo 0
            // row, giving 2 and not 2.73, and the 9 from the next day is left out of all four
            // totals.
            Assert.Equal(new[] { 2m, 0.73m, 1.46m, 0.5m }, new[] { ws.GetVendasNormaisByPostoData(posto, dia), ws.GetVendasSubsidiadasByPostoData(posto, dia),
                ws.GetVendasRefeicoesByPostoData(posto, dia), ws.GetMultasRefeicoesByPostoData(posto, dia) });

            var escalao = Insert("tblEscalao", "Nome", "A");
            var ciclo = Insert("tblTurmaCiclo", "Nome", "3º");
            var turma = Insert("tblTurma", "Nome, refCiclo", "7A", ciclo);
            var u1 = Insert("tblUtilizador", "Nome, refEscalao", "Rita", escalao);
            var u2 = Insert("tblUtilizador", "Nome", "Bruno");
            // tblUtilizadorTurma is filled by position, user first and class second. Only Rita
            // gets a class, and only she has an escalao.
            Scalar("INSERT INTO tblUtilizadorTurma VALUES (@p0, @p1)", u1, turma);
            var almoco = Insert("tblPeriodo", "Nome", "Almoço");
            var r1 = Insert("tblRefeicao", "refUtilizador, Data, refPeriodo", u1, dia, almoco);
            Insert("tblRefeicao", "refUtilizador, Data, refPeriodo", u2, dia, almoco);
            // Asking for Rita's meals between dia and the next day returns only her own meal, not
            // Bruno's.
            Assert.Equal(new[] { r1 }, ws.GetRefeicoes(u1, dia, dia.AddDays(1)).Select(r => r.ID));
            // Both meals of the day are found whether the day is given as a time within it or as
            // the day itself. Both use the lunch period, so that period's total is 2.
            Assert.Equal(2, ws.GetRefeicoes2(dia.AddHours(15)).Count);
            Assert.Equal(2, ws.GetRefeicoesByDias(dia).Count);
            Assert.Equal(2, ws.GetTotaisRefeicoesByDia(dia).Single(t => t.refPeriodo == almoco).Total);
            // Filtering by escalao and cycle keeps only Rita, because Bruno has neither an escalao
            // nor a class in that cycle.
            Assert.Equal(new[] { r1 }, ws.GetByDatesEscalaoCiclo(dia, escalao, ciclo).Select(r => r.ID));
        }

        [Fact]
        public void GroupsStudentsAndLists()
        {
            var ws = Service;
            var u = Insert("tblUtilizador", "Nome", "Rita");
            var g = Insert("tblUtilizadorGrupo", "Nome", "Clube");
            // Adding and then removing the link moves this user's count in tblUtilizadorGrupos
            // from 1 back to 0.
            Assert.True(ws.AddGroupToUser(u, g).Ok);
            Assert.Equal(1L, Scalar("SELECT COUNT(*) FROM tblUtilizadorGrupos WHERE refUtilizador = @p0", u));
            Assert.True(ws.RemoveGroupFromUser(u, g).Ok);
            Assert.Equal(0L, Scalar("SELECT COUNT(*) FROM tblUtilizadorGrupos WHERE refUtilizador = @p0", u));
            // IDs that match no group or no user return messages instead of throwing.
            Assert.StartsWith("Não exsite grupo", ws.AddGroupToUser(u, -1).Message);
            Assert.StartsWith("Não exsite utilizador", ws.RemoveGroupFromUser(-1, g).Message);

            // Uses an existing group of Tipo 1 if there is one, otherwise inserts one. The
            // assertion after SalvarAluno expects the new student to be in this group.
            var alunos = Convert.ToInt64(Scalar("SELECT ID FROM tblUtilizadorGrupo WHERE Tipo = 1 LIMIT 1") ?? Insert("tblUtilizadorGrupo", "Nome, Tipo", "Alunos", 1));
            var misi = new Random().Next(1000, 100000);
            // The random IDMISI is passed as the last argument of SalvarAluno to name the school.
            // The next line makes sure a 'Normal' row exists in tblRegimeEnsino before saving.
            var escola = Insert("tblEstablecimento", "Nome, IDMISI", "Escola", misi);
            if (Scalar("SELECT ID FROM tblRegimeEnsino WHERE Nome = 'Normal'") == null) Insert("tblRegimeEnsino", "Nome", "Normal");
            var ext = Unique("U");
            var nomeTurma = Unique("7");
            var r = ws.SalvarAluno(ext, "Joana Costa", 800, new DateTime(2013, 5, 2), "123456789", "F", "Rua A", 4000, 123, "Porto", true, false, true, 0, 7, 1, nomeTurma, misi);
            Assert.True(r.Ok, r.Message);
            var id = Convert.ToInt64(Scalar("SELECT ID FROM tblUtilizador WHERE ExternalID = @p0", ext));
            Assert.Equal(alunos, Scalar("SELECT refGrupo FROM tblUtilizadorGrupos WHERE refUtilizador = @p0", id));
            // The class named nomeTurma that the student is linked to must belong to the school
            // inserted above.
            Assert.Equal(escola, Scalar("SELECT t.refEstablecimento FROM tblUtilizadorTurma ut JOIN tblTurma t ON t.ID = ut.refTurma WHERE ut.refUtilizador = @p0 AND t.Nome = @p1", id, nomeTurma));
            Assert.Equal(true, Scalar("SELECT AcessoLivre FROM tblUtilizadorAnoLectivo WHERE refUtilizador = @p0", id));
            var outra = Unique("7");
            // Saving again with the same ExternalID updates the one user. The class link moves to
            // outra and the address to Rua B, and there is still only one row for that key.
            Assert.True(ws.SalvarAluno(ext, "Joana Costa", 800, new DateTime(2013, 5, 2), "123456789", "F", "Rua B", 4000, 123, "Porto", false, false, true, 0, 7, 1, outra, misi).Ok);
            Assert.Equal(1L, Scalar("SELECT COUNT(*) FROM tblUtilizador WHERE ExternalID = @p0", ext));
            Assert.Equal(outra, Scalar("SELECT t.Nome FROM tblUtilizadorTurma ut JOIN tblTurma t ON t.ID = ut.refTurma WHERE ut.refUtilizador = @p0", id));
            Assert.Equal("Rua B", Scalar("SELECT Morada FROM tblUtilizador WHERE ID = @p0", id));
            // PassarTodasParaSemTurma empties tblUtilizadorTurma completely, not just this
            // student's links, as the count of 0 below shows.
            Assert.True(ws.PassarTodasParaSemTurma());
            Assert.Equal(0L, Scalar("SELECT COUNT(*) FROM tblUtilizadorTurma"));

            Assert.Contains(ws.GetAllEstablecimento(), e => e.ID == escola);
            var anoLectivo = Insert("tblAnoLectivo", "Nome", "2035/36");
            Assert.Contains(ws.GetAnosLectivos(), x => x.ID == anoLectivo);
            var a = Insert("tblAno", "Nome, ExternalID", "9", Unique("A"));
            // A year inserted with an ExternalID appears only in the "with" list. The cycle and
            // subject below have none, so they appear only in the "without" lists.
            Assert.Contains(ws.GetAllAnoWithExternalID(), x => x.ID == a);
            Assert.DoesNotContain(ws.GetAllAnoWithoutExternalID(), x => x.ID == a);
            var c = Insert("tblTurmaCiclo", "Nome", "2º");
            Assert.Contains(ws.GetAllCicloWithoutExternalID(), x => x.ID == c);
            Assert.DoesNotContain(ws.GetAllCicloWithExternalID(), x => x.ID == c);
            var d = Insert("tblDisciplina", "Nome", "EV");
            Assert.Contains(ws.GetAllDisciplinaWithoutExternalID(), x => x.ID == d);
            Assert.DoesNotContain(ws.GetAllDisciplinaWithExternalID(), x => x.ID == d);
        }
    }
}
