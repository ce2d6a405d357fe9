/*
 * Checks the SIGE class-membership calls (setting the whole list, adding and removing a class),
 * assigning a level by ID and by external IDs, and saving years, subjects, levels, classes and
 * timetables, plus the two colours of a subject. Aluno inserts a fresh pupil, and Turmas reads
 * that pupil's class IDs back as one sorted, comma-separated string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using QuabeLor.Business.Utilizadores;
using SIGEWebService.DataClasses;
using Xunit;
using static Backend.Tests.Sige3;

namespace Backend.Tests
{
    public class Sige3ClassTests
    {
        private static long Aluno() => Insert("tblUtilizador", "Nome, Processo, Tipo, ExternalID", "Aluno", 9200L, 0, Unique("U"));

        /// <summary>
        /// string_agg over no rows gives NULL, which comes back as DBNull once the pupil has no
        /// class.
        /// </summary>
        private static object Turmas(long u) => Scalar("SELECT string_agg(refTurma::text, ',' ORDER BY refTurma) FROM tblUtilizadorTurma WHERE refUtilizador = @p0", u);

        [Fact]
        public void ClassesOfAUser()
        {
            var ws = Service;
            var u = Aluno();
            var a = Unique("T");
            var ta = Insert("tblTurma", "Nome, ExternalID", "7A", a);
            var b = Unique("T");
            var tb = Insert("tblTurma", "Nome, ExternalID", "7B", b);
            // UtilizadorDefenirTurmas resolves each class external ID. One unknown code refuses
            // the whole list, and an empty list is refused too.
            Assert.True(ws.UtilizadorDefenirTurmas(u, new List<string> { a }).Ok);
            Assert.Equal(ta.ToString(), Turmas(u));
            Assert.Equal("Não existe turma com o id: NOPE", ws.UtilizadorDefenirTurmas(u, new List<string> { "NOPE" }).Message);
            Assert.False(ws.UtilizadorDefenirTurmas(u, new List<string> { b, "NOPE" }).Ok);
            Assert.Equal(ta.ToString(), Turmas(u));                  // refused whole: the classes stay
            Assert.False(ws.UtilizadorDefenirTurmas(u, new List<string>()).Ok);

            Assert.True(ws.UtilizadorAdicionarTurma(u, tb).Ok);   // the user's other classes go
            Assert.Equal(tb.ToString(), Turmas(u));
            Assert.True(ws.UtilizadorRemoverTurma(u, tb).Ok);
            Assert.Equal(DBNull.Value, Turmas(u));
            // An unknown user ID is reported with that ID in the message.
            Assert.Equal("Não existe utilizador com o id: -1", ws.UtilizadorAdicionarTurma(-1, tb).Message);
        }

        [Fact]
        public void LevelOfAUser()
        {
            var ws = Service;
            var u = Aluno();
            var ext = Unique("E");
            var e = Insert("tblEscalao", "Nome, ExternalID", "Escalão B", ext);
            // SetEscalao stores the level ID in refEscalao, and an unknown ID gives a message
            // instead of an exception.
            Assert.True(ws.SetEscalao(u, e).Ok);
            Assert.Equal(e, Scalar("SELECT refEscalao FROM tblUtilizador WHERE ID = @p0", u));
            Assert.Equal("Escalão não existe", ws.SetEscalao(u, -3).Message);
            // The external-ID variant takes the user's external ID and the level's external ID.
            Assert.True(ws.SetEscalaoByExternalID(ws.GetUtilizador(u).ExternalID, ext).Ok);
            Assert.StartsWith("Não existe escalao", ws.SetEscalaoByExternalID(ws.GetUtilizador(u).ExternalID, "NOPE").Message);
        }

        [Fact]
        public void SaveYearsSubjectsLevelsTimetablesClassesAndColours()
        {
            var ws = Service;
            // true inserts and returns the new ID in Value. false updates the row named by ID and
            // fails when that ID does not exist.
            var ano = ws.SalvarAno(new WSAno { Nome = "9º ano" }, true);
            Assert.Equal("9º ano", ws.GetAno(ano.Value).Nome);
            var d = ws.SalvarDisciplina(new WSDisciplina { Nome = "Física" }, true).Value;
            Assert.True(ws.SalvarDisciplina(new WSDisciplina { ID = d, Nome = "Física e Química" }, false).Ok);
            Assert.Equal("Física e Química", ws.GetDisciplina(d).Nome);
            Assert.False(ws.SalvarDisciplina(new WSDisciplina { ID = -1, Nome = "x" }, false).Ok);
            Assert.True(ws.SalvarEscalao(new WSEscalao { Nome = "C" }, true).Ok);
            var t = ws.SalvarTurma(new WSTurma { Nome = "9A", refAno = ano.Value }, true).Value;
            Assert.Equal(ano.Value, ws.GetTurma(t).refAno);
            var h = ws.SalvarHorario(new WSHorario { refTurma = t, refDisciplina = d, DiaSemana = 2, ExternalID = Unique("H") }, true);
            Assert.Equal(d, ws.GetHorario(h.Value).refDisciplina);

            // Colours travel as ARGB integers, and the first one is stored as CorFundo.
            Assert.True(ws.MudarCoresDaDisciplina(d, Color.Red.ToArgb(), Color.White.ToArgb()).Ok);
            Assert.Equal(Color.Red.ToArgb(), Scalar("SELECT CorFundo FROM tblDisciplina WHERE ID = @p0", d));
            Assert.Equal("ID inválido: -7", ws.MudarCoresDaDisciplina(-7, 0, 0).Message);
        }
    }
}
