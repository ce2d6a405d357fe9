/*
 * Maps a class's weekly lessons to tblHorario and offers a soft delete of the whole table.
 */
using System;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Business.Utilizadores.Horarios
{
    /// <summary>A lesson of a class's timetable: tblHorario.</summary>
    public class Horario : DBEntityExternal<Horario>
    {
        public Horario(Sige3Database db) : base(db) { }

        public long refTurma { get; set; }
        public long refDisciplina { get; set; }
        public int DiaSemana { get; set; }
        public DateTime HoraInicio { get; set; }
        public DateTime HoraFim { get; set; }
        public DateTime DataInicio { get; set; }
        public DateTime DataFim { get; set; }
    }

    public class HorarioList : DBEntityList<Horario>
    {
        public HorarioList(Sige3Database db) : base(db) { }

        /// <summary>Marks every timetable deleted.</summary>
        public static void DeleteAll()
        {
            // Sets deleted on every row with no filter and always uses Sige3AppBase.Database,
            // whatever database the list holds.
            Sige3AppBase.Database.ExecuteNonQuery("UPDATE tblHorario SET deleted = 1");
        }
    }
}
