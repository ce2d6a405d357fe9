/*
 * Defines the web-service shapes of zones, stations, rooms, activities, activity levels, activity
 * classes, their timetables and user enrolments, most as WSEntity subclasses over a business
 * entity. Read-only classes query access records with raw SQL through Sige3AppBase.Database, which
 * binds the arguments by position to @p0 onward. WSApagavel gives its subclasses a soft delete: it
 * loads the entity by the object's ID and saves it with deleted set. The constructors that take an
 * entity copy its same-named properties onto the new object with ObjectCopy.CopyProperties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using QuabeLor;
using QuabeLor.Business.ActividadeNivels;
using QuabeLor.Business.ActividadeTurmaHorarios;
using QuabeLor.Business.ActividadeTurmas;
using QuabeLor.Business.Actividades;
using QuabeLor.Data.Comum;
using QuabeLor.Business.Salas;
using QuabeLor.Business.Turmas;
using QuabeLor.Business.UtilizadorIncricaoActividades;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Business.Zonas;
using QuabeLor.Data;
using QuabeLor.Sige3.Business;
using SIGEWebService;

namespace QuabeLor.WebServices.DataClasses
{
    public class WSZona : WSEntity<WSZona, Zona>
    {
        public string Nome { get; set; }
        public string ExternalID { get; set; }
    }

    public class WSPosto : WSEntity<WSPosto, corPosto>
    {
        public string Codigo { get; set; }
        public string Nome { get; set; }
    }

    public class WSSala : WSEntity<WSSala, Sala>
    {
        public string Nome { get; set; }
        public string Descricao { get; set; }
        public string ExternalID { get; set; }

        public static WSSala GetByExternalID(string externalID)
        {
            return From(Sala.GetByExternalID(externalID));
        }
    }

    /// <summary>A pass of a user in a room where a teacher gives lessons.</summary>
    public class WSAcessoSala
    {
        public long refUtilizador { get; set; }
        public string Nome { get; set; }
        public long refSala { get; set; }
        public string Sala { get; set; }
        public DateTime Data { get; set; }

        private const string Query =
            "SELECT a.refUtilizador, u.Nome, a.refSala, s.Nome, a.Data FROM tblAcesso a " +
            "JOIN tblUtilizador u ON u.ID = a.refUtilizador JOIN tblSala s ON s.ID = a.refSala " +
            "WHERE a.deleted = 0 AND a.Data BETWEEN @p1 AND @p2 AND a.refSala IN (SELECT hs.refSala FROM tblHorarioSala hs " +
            "JOIN tblHorarioSalaProfessor hsp ON hsp.refHorarioSala = hs.ID WHERE hsp.refProfessor = @p0 AND hs.deleted = 0 AND hsp.deleted = 0)";

        /// <summary>
        /// Values are read by their position in Query's select list. refUtilizador, refSala and
        /// Data are unboxed directly, so they must come back as non-null bigint and timestamp
        /// values, while the two names become null for DBNull.
        /// </summary>
        private static List<WSAcessoSala> Read(DataTable t)
        {
            var list = new List<WSAcessoSala>();
            foreach (DataRow r in t.Rows)
                list.Add(new WSAcessoSala { refUtilizador = (long)r[0], Nome = r[1] as string, refSala = (long)r[2], Sala = r[3] as string, Data = (DateTime)r[4] });
            return list;
        }

        /// <summary>The passes of the class's students in the teacher's rooms.</summary>
        public static List<WSAcessoSala> GetAssiduidade(Utilizador professor, Turma turma, DateTime inicio, DateTime fim)
        {
            // The class filter is appended as @p3. The arguments must stay in p0 to p3 order
            // because the database binds each one by its position.
            return Read(Sige3AppBase.Database.Select(Query + " AND a.refUtilizador IN (SELECT refUtilizador FROM tblUtilizadorTurma WHERE refTurma = @p3) ORDER BY a.Data",
                professor.ID, inicio, fim, turma.ID));
        }

        public static List<WSAcessoSala> GetAssiduidade(Utilizador professor, DateTime inicio, DateTime fim)
        {
            return Read(Sige3AppBase.Database.Select(Query + " ORDER BY a.Data", professor.ID, inicio, fim));
        }
    }

    public class WSActividade : WSEntity<WSActividade, Actividade>
    {
        public string Nome { get; set; }
        public string Descricao { get; set; }
        public string ExternalID { get; set; }
    }

    public class WSActividadeNivel : WSEntity<WSActividadeNivel, ActividadeNivel>
    {
        public long refActividade { get; set; }
        public string Nome { get; set; }
        public string ExternalID { get; set; }
    }

    /// <summary>Base of the WS classes that can delete their entity.</summary>
    public abstract class WSApagavel<TWS, TEntity> : WSEntity<TWS, TEntity>
        where TWS : WSApagavel<TWS, TEntity>, new()
        where TEntity : DBEntity<TEntity>
    {
        /// <summary>
        /// Soft delete: the entity with this object's ID gets deleted set and is saved with Update,
        /// so the row stays in the table. Returns an error when no entity has that ID or when
        /// Update fails, and Ok(true) otherwise.
        /// </summary>
        public Result<bool> Apagar()
        {
            var entity = DBEntity<TEntity>.GetByID(ID);
            if (entity == null) return Result<bool>.Error("Não existe o registo com o ID: " + ID);
            entity.deleted = Deleteds.Deleted;
            return entity.Update() ? Result<bool>.NewOk(true) : Result<bool>.Error(entity.ErrorMsg());
        }
    }

    public class WSActividadeTurma : WSApagavel<WSActividadeTurma, ActividadeTurma>
    {
        public WSActividadeTurma() { }

        /// <summary>
        /// A null entity leaves every property at its default; otherwise same-named properties are
        /// copied from it.
        /// </summary>
        public WSActividadeTurma(ActividadeTurma entity)
        {
            if (entity != null) ObjectCopy.CopyProperties(entity, this);
        }

        public long refActividade { get; set; }
        public long refActividadeNivel { get; set; }
        public string Nome { get; set; }
        public int Vagas { get; set; }
        public string ExternalID { get; set; }
    }

    public class WSActividadeTurmaHorario : WSApagavel<WSActividadeTurmaHorario, ActividadeTurmaHorario>
    {
        public WSActividadeTurmaHorario() { }

        public WSActividadeTurmaHorario(ActividadeTurmaHorario entity)
        {
            if (entity != null) ObjectCopy.CopyProperties(entity, this);
        }

        public long refActividadeTurma { get; set; }
        public int DiaSemana { get; set; }
        public DateTime HoraInicio { get; set; }
        public DateTime HoraFim { get; set; }
        public string ExternalID { get; set; }
    }

    public class WSUtilizadorActividade : WSApagavel<WSUtilizadorActividade, UtilizadorInscricaoActividade>
    {
        public WSUtilizadorActividade() { }

        public WSUtilizadorActividade(UtilizadorInscricaoActividade entity)
        {
            if (entity != null) ObjectCopy.CopyProperties(entity, this);
        }

        public long refUtilizador { get; set; }
        public long refActividadeTurma { get; set; }
        public DateTime DataInscricao { get; set; }
        public string ExternalID { get; set; }
    }

    /// <summary>A student's last pass of a day.</summary>
    public class WSUltimoAcesso
    {
        public long refUtilizador { get; set; }
        public string Nome { get; set; }
        public DateTime? Data { get; set; }
        public bool Entrada { get; set; }

        /// <summary>Each student of the class with the last pass of the day (none when absent).</summary>
        public static List<WSUltimoAcesso> GetUltimoAcessoByTurmaDia(long turmaID, DateTime dia)
        {
            var list = new List<WSUltimoAcesso>();
            // The LEFT JOIN LATERAL picks each student's latest non-deleted pass from midnight of
            // dia up to, but not including, the next midnight, so a dia at 14:30 still covers the
            // whole day. Students with no pass keep their row with a NULL Data, and COALESCE sets
            // Entrada to false for them.
            foreach (DataRow r in Sige3AppBase.Database.Select(
                "SELECT u.ID, u.Nome, a.Data, COALESCE(a.Entrada, false) FROM tblUtilizadorTurma ut JOIN tblUtilizador u ON u.ID = ut.refUtilizador " +
                "LEFT JOIN LATERAL (SELECT Data, Entrada FROM tblAcesso WHERE refUtilizador = u.ID AND deleted = 0 AND Data >= @p1 AND Data < @p2 ORDER BY Data DESC LIMIT 1) a ON true " +
                "WHERE ut.refTurma = @p0 AND u.deleted = 0 ORDER BY u.Nome", turmaID, dia.Date, dia.Date.AddDays(1)).Rows)
                list.Add(new WSUltimoAcesso { refUtilizador = (long)r[0], Nome = r[1] as string, Data = r[2] as DateTime?, Entrada = (bool)r[3] });
            return list;
        }
    }

    /// <summary>How many students of a class came in on a day.</summary>
    public class WSAcessoContagem
    {
        public DateTime Dia { get; set; }
        public int Total { get; set; }

        public static List<WSAcessoContagem> GetUltimoAcessoByTurmaDia(long turmaID, DateTime inicio, DateTime fim)
        {
            var list = new List<WSAcessoContagem>();
            // Counts each student of the class once per day with any non-deleted pass, whatever
            // its Entrada value; three passes by one student on one day count as 1. The whole of
            // fim's day is included by ending before the midnight after it. Days with no pass do
            // not appear in the list.
            foreach (DataRow r in Sige3AppBase.Database.Select(
                "SELECT a.Data::date, COUNT(DISTINCT a.refUtilizador) FROM tblAcesso a JOIN tblUtilizadorTurma ut ON ut.refUtilizador = a.refUtilizador " +
                "WHERE ut.refTurma = @p0 AND a.deleted = 0 AND a.Data >= @p1 AND a.Data < @p2 GROUP BY a.Data::date ORDER BY 1", turmaID, inicio.Date, fim.Date.AddDays(1)).Rows)
                list.Add(new WSAcessoContagem { Dia = (DateTime)r[0], Total = Convert.ToInt32(r[1]) });
            return list;
        }
    }
}
