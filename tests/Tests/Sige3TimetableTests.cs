/*
 * Exercises the timetable calls of the web service against the database. A teacher, a class and a
 * subject are inserted directly, and lessons are saved one at a time and as a list. They are then
 * soft-deleted, restored, and removed by teacher and as a whole. The shared Service and the
 * Insert, Scalar and Unique helpers come from the static Sige3 import, and Unique keys keep rows
 * left by other tests from matching. The steps run in order, because the deletion checks work on
 * the lesson saved first.
 */
using System;
using System.Collections.Generic;
using QuabeLor.Types.Enums2;
using QuabeLor.WebServices.DataClasses;
using SIGEWebService.DataClasses;
using Xunit;
using static Backend.Tests.Sige3;

namespace Backend.Tests
{
    public class Sige3TimetableTests
    {
        [Fact]
        public void LessonsWithRoomAndTeacherAreSavedAndDeleted()
        {
            var ws = Service;
            var prof = Unique("P");
            var profID = Insert("tblUtilizador", "Nome, Processo, Tipo, ExternalID", "Ana", 50L, 1, prof);
            var turma = Unique("T");
            var t = Insert("tblTurma", "Nome, ExternalID", "7A", turma);
            var dExt = Unique("D");
            var d = Insert("tblDisciplina", "Nome, ExternalID", "Matemática", dExt);
            var hExt = Unique("H");

            // The result's Value is used as the ID of the tblHorarioSalaProfessor row, and the
            // next assertion checks that this row points at the teacher inserted above.
            var r = ws.SalvarHorarioSalaProfessor(new WSHorario { refTurma = t, refDisciplina = d, ExternalID = hExt }, new WSSala { Nome = "Lab", ExternalID = Unique("S") }, prof);
            Assert.True(r.Ok, r.Message);
            Assert.Equal(profID, Scalar("SELECT refProfessor FROM tblHorarioSalaProfessor WHERE ID = @p0", r.Value));
            // Saving again with the same ExternalID hExt, now with DiaSemana 4, must reuse the
            // existing tblHorario row, so the count below stays at 1 rather than 2.
            var again = ws.SalvarHorarioSalaProfessor(new WSHorario { refTurma = t, refDisciplina = d, DiaSemana = 4, ExternalID = hExt }, new WSSala { Nome = "Lab", ExternalID = Unique("S") }, prof);
            Assert.Equal(1L, Scalar("SELECT COUNT(*) FROM tblHorario WHERE ExternalID = @p0", hExt));
            // A teacher key that matches no user is refused with a message instead of an
            // exception.
            Assert.StartsWith("Não existe professor", ws.SalvarHorarioSalaProfessor(new WSHorario { ExternalID = Unique("H") }, new WSSala { ExternalID = Unique("S") }, "NOPE").Message);

            var lista = ws.SalvarListaHorarioSalaProfessor(new WSDisciplina { ExternalID = dExt }, new DateTime(2026, 12, 14, 10, 0, 0), new DateTime(2026, 12, 14, 11, 30, 0),
                DiasSemana.Segunda, new WSSala { Nome = "Sala 1", ExternalID = Unique("S") }, prof, new List<string> { turma });
            Assert.True(lista.Ok, lista.Message);
            // Class keys in the list that match no class are refused in the same way, through the
            // result's Message.
            Assert.StartsWith("Não existe turma", ws.SalvarListaHorarioSalaProfessor(new WSDisciplina { ExternalID = dExt }, DateTime.Now, DateTime.Now,
                DiasSemana.Segunda, new WSSala { ExternalID = Unique("S") }, prof, new List<string> { "NOPE" }).Message);

            var h = Convert.ToInt64(Scalar("SELECT ID FROM tblHorario WHERE ExternalID = @p0", hExt));
            Assert.True(ws.ApagarHorario(h).Ok);
            // Deletion is soft: the row stays in the table and its deleted flag goes from 0 to 1,
            // then back to 0 after DesapagarHorario.
            Assert.Equal(1, Scalar("SELECT deleted FROM tblHorario WHERE ID = @p0", h));
            Assert.True(ws.DesapagarHorario(h).Ok);
            Assert.Equal(0, Scalar("SELECT deleted FROM tblHorario WHERE ID = @p0", h));
            Assert.Equal("Horário não existe", ws.ApagarHorario(-1).Message);

            // The count below reaches lessons only through tblHorarioSala and
            // tblHorarioSalaProfessor, so it covers only this teacher's lessons that are still
            // undeleted.
            Assert.True(ws.ApagarHorarioByUtilizador(prof).Ok);       // the teacher's lessons
            Assert.Equal(0L, Scalar("SELECT COUNT(*) FROM tblHorario h JOIN tblHorarioSala hs ON hs.refHorario = h.ID JOIN tblHorarioSalaProfessor p ON p.refHorarioSala = hs.ID WHERE p.refProfessor = @p0 AND h.deleted = 0", profID));
            // An empty list and an empty key are refused rather than treated as a request to
            // delete nothing.
            Assert.False(ws.ApagarHorarioByListaUtilizador(new List<string>()).Ok);
            Assert.False(ws.ApagarHorarioByUtilizador("").Ok);
            // The count that follows covers the whole table, so lessons inserted by any other test
            // are also expected to be deleted here.
            ws.ApagarHorarios();
            Assert.Equal(0L, Scalar("SELECT COUNT(*) FROM tblHorario WHERE deleted = 0"));
        }
    }
}
