/*
 * Builds a teacher, a class of two pupils, two rooms and a timetable that places the class and the
 * teacher in one room, then adds passes over two days. It then checks the pass queries: passes by
 * external ID in a period, who came to the teacher's room, each pupil's last pass on a day, and
 * pupils counted per day.
 */
using System;
using System.Linq;
using Xunit;
using static Backend.Tests.Sige3;

namespace Backend.Tests
{
    public class Sige3AttendanceTests
    {
        [Fact]
        public void PassesOfUsersRoomsAndClasses()
        {
            var ws = Service;
            var prof = Unique("P");
            var profID = Insert("tblUtilizador", "Nome, Tipo, ExternalID", "Ana", 1, prof);
            var ext = Unique("U");
            var u1 = Insert("tblUtilizador", "Nome, ExternalID", "Rita", ext);
            var u2 = Insert("tblUtilizador", "Nome", "Bruno");
            var turma = Unique("T");
            var t = Insert("tblTurma", "Nome, ExternalID", "7A", turma);
            // Both pupils join class t in one statement, with @p1 reused as the class in each
            // pair.
            Scalar("INSERT INTO tblUtilizadorTurma VALUES (@p0, @p1), (@p2, @p1)", u1, t, u2);
            var sala = Insert("tblSala", "Nome", "Sala 12");
            var outra = Insert("tblSala", "Nome", "Ginásio");
            var h = Insert("tblHorario", "refTurma", t);
            var hs = Insert("tblHorarioSala", "refHorario, refSala", h, sala);
            Insert("tblHorarioSalaProfessor", "refHorarioSala, refProfessor", hs, profID);
            var outsider = Insert("tblUtilizador", "Nome", "Visita");
            var dia = new DateTime(2025, 3, 10);
            // u1 passes the timetabled room and also has a pass with room 0 that day. u2 passes
            // the other room, an outsider passes the timetabled room, and u1 passes again the next
            // day.
            Insert("tblAcesso", "refUtilizador, refSala, Data, Entrada", u1, sala, dia.AddHours(10), true);
            Insert("tblAcesso", "refUtilizador, refSala, Data, Entrada", u1, 0L, dia.AddHours(8), true);
            Insert("tblAcesso", "refUtilizador, refSala, Data, Entrada", u2, outra, dia.AddHours(11), true);
            Insert("tblAcesso", "refUtilizador, refSala, Data, Entrada", outsider, sala, dia.AddHours(10.5), true);
            Insert("tblAcesso", "refUtilizador, refSala, Data, Entrada", u1, 0L, dia.AddDays(1).AddHours(8), true);

            // Two of u1's passes fall in the day range, the room-0 pass included, while the
            // next-day pass falls outside it.
            Assert.Equal(2, ws.GetAcessosByExternalIDEntreDatas(ext, dia, dia.AddHours(23)).Count);
            Assert.Empty(ws.GetAcessosByExternalIDEntreDatas("NOPE", dia, dia.AddHours(23)));

            // The teacher's room attendance lists u1 and the outsider, who both passed in the
            // timetabled room. u2 passed elsewhere. Filtering by the class drops the outsider.
            Assert.Equal(new[] { u1, outsider }, ws.GetAssiduidadeSalas(prof, dia, dia.AddDays(1)).Select(a => a.refUtilizador));
            Assert.Equal(new[] { u1 }, ws.GetAssiduidadeSalasFiltroTurma(prof, dia, dia.AddDays(1), turma).Select(a => a.refUtilizador));
            Assert.Empty(ws.GetAssiduidadeSalas("NOPE", dia, dia.AddDays(1)));
            Assert.Empty(ws.GetAssiduidadeSalasFiltroTurma(prof, dia, dia.AddDays(1), "NOPE"));

            // u1's last pass that day is the one at 10h, not the earlier room-0 pass. A class
            // pupil with no pass that day still appears, with a null Data.
            var ultimos = ws.GetUltimoAcessoByTurmaDia(t, dia);
            Assert.Equal(dia.AddHours(10), ultimos.Single(x => x.refUtilizador == u1).Data);
            Assert.Equal(dia.AddHours(11), ultimos.Single(x => x.refUtilizador == u2).Data);
            Assert.Null(ws.GetUltimoAcessoByTurmaDia(t, dia.AddDays(1)).Single(x => x.refUtilizador == u2).Data);

            // The totals count distinct pupils of the class, not passes: u1's two first-day passes
            // count once next to u2's, giving 2, then 1 for the next day.
            var dias = ws.GetDiasByTurmaDatas(t, dia, dia.AddDays(1));
            Assert.Equal(new[] { 2, 1 }, dias.Select(d => d.Total));
        }
    }
}
