/*
 * Entity classes map activity tables to properties: an activity, its levels, its classes, each
 * class's weekly sessions and users' enrolments, linked to one another by their ref* ID fields. A
 * failed portal login is a separate record, with a static method that inserts it through the
 * application-wide database.
 */
using System;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;

namespace QuabeLor.Business.Actividades
{
    /// <summary>An extracurricular activity: tblActividade.</summary>
    public class Actividade : DBEntityExternal<Actividade>
    {
        public Actividade(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
        public string Descricao { get; set; }
    }
}

namespace QuabeLor.Business.ActividadeNivels
{
    /// <summary>A level of an activity: tblActividadeNivel.</summary>
    public class ActividadeNivel : DBEntityExternal<ActividadeNivel>
    {
        public ActividadeNivel(Sige3Database db) : base(db) { }

        /// <summary>
        /// The ID of the owning activity is the level's only link to it.
        /// </summary>
        public long refActividade { get; set; }
        public string Nome { get; set; }
    }
}

namespace QuabeLor.Business.ActividadeTurmas
{
    /// <summary>A class of an activity: tblActividadeTurma.</summary>
    public class ActividadeTurma : DBEntityExternal<ActividadeTurma>
    {
        public ActividadeTurma(Sige3Database db) : base(db) { }

        public long refActividade { get; set; }
        /// <summary>
        /// A class stores its activity and its level as two separate IDs, so moving a class to
        /// another activity means updating both.
        /// </summary>
        public long refActividadeNivel { get; set; }
        public string Nome { get; set; }
        public int Vagas { get; set; }
    }
}

namespace QuabeLor.Business.ActividadeTurmaHorarios
{
    /// <summary>A session of an activity's class: tblActividadeTurmaHorario.</summary>
    public class ActividadeTurmaHorario : DBEntityExternal<ActividadeTurmaHorario>
    {
        public ActividadeTurmaHorario(Sige3Database db) : base(db) { }

        /// <summary>
        /// Each session row belongs to one activity class, so a class that meets several times a
        /// week has several rows.
        /// </summary>
        public long refActividadeTurma { get; set; }
        public int DiaSemana { get; set; }
        public DateTime HoraInicio { get; set; }
        public DateTime HoraFim { get; set; }
    }
}

namespace QuabeLor.Business.UtilizadorIncricaoActividades
{
    /// <summary>A user's enrolment in an activity's class: tblUtilizadorInscricaoActividade.</summary>
    public class UtilizadorInscricaoActividade : DBEntityExternal<UtilizadorInscricaoActividade>
    {
        public UtilizadorInscricaoActividade(Sige3Database db) : base(db) { }

        public long refUtilizador { get; set; }
        /// <summary>
        /// An enrolment points at a class, not at the activity; the activity is reached through the
        /// class's refActividade.
        /// </summary>
        public long refActividadeTurma { get; set; }
        public DateTime DataInscricao { get; set; }
    }
}

namespace QuabeLor.Business.Acessos
{
    using QuabeLor.Sige3.Business;

    /// <summary>A failed login of the portal: tblAcessoPortalInvalido, counted by GetIPCardBloqueado15.</summary>
    public class AcessoPortalInvalido : DBEntity<AcessoPortalInvalido>
    {
        public AcessoPortalInvalido(Sige3Database db) : base(db) { }

        public string IP { get; set; }
        public string Utilizador { get; set; }
        public DateTime Data { get; set; }

        public static void Registar(string ip, string user, string pass, DateTime data)
        {
            // This needs Sige3AppBase.Database, which SetConnection fills. The row is stamped with
            // the caller's date rather than the clock, and only the IP, user and date are stored.
            new AcessoPortalInvalido(Sige3AppBase.Database) { IP = ip, Utilizador = user, Data = data }.Insert();
        }
    }
}
