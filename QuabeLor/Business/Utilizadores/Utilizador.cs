using System;
using System.Collections.Generic;
using QuabeLor.Business.Cartoes;
using QuabeLor.Business.Images;
using QuabeLor.Business.Turmas;
using QuabeLor.Business.Utilizadores.Horarios;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;

namespace QuabeLor.Business.Utilizadores
{
    public enum UtilizadorTipos
    {
        Aluno = 0,
        Funcionario = 1,
        Utilizador = 2,
        Cartao = 3
    }

    /// <summary>A person of the school (student, staff, teacher ...): tblUtilizador.</summary>
    public class Utilizador : DBEntityExternal<Utilizador>
    {
        public Utilizador(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
        public string NomeCompleto { get; set; }
        public long Processo { get; set; }
        public UtilizadorTipos Tipo { get; set; }
        public string NContribuinte { get; set; }
        public DateTime DataNascimento { get; set; }
        public string Morada { get; set; }
        public string CodigoPostal { get; set; }
        public string CodigoPostalDesignacao { get; set; }
        public string CodigoPostalExtencao { get; set; }
        public long refEscalao { get; set; }
        public long refImagem { get; set; }
        public string Pin { get; set; }
        public string AcesoWeb { get; set; }

        public long UtilizadorID
        {
            get { return ID; }
        }

        public int TipoAsInt
        {
            get { return (int)Tipo; }
        }

        private Imagem _imagem;

        public Imagem Imagem
        {
            get { return _imagem ?? (_imagem = refImagem == 0 ? null : Imagem.GetByID(Database, refImagem)); }
            set { _imagem = value; }
        }

        public UtilizadorTurmas Turmas
        {
            get { return new UtilizadorTurmas(this); }
        }

        private UtilizadorAnoLectivo _anoLectivo;

        /// <summary>This year's enrolment (access settings and level), made when missing.</summary>
        public UtilizadorAnoLectivo UtilizadorAnoLectivo
        {
            get
            {
                return _anoLectivo
                    ?? DBEntityBase.GetWhere<UtilizadorAnoLectivo>(Database, "refUtilizador = @p0 AND refAnoLectivo = @p1", ID, Sige3AppBase.AnoLectivoID)
                    ?? new UtilizadorAnoLectivo(Database) { refUtilizador = ID, refAnoLectivo = Sige3AppBase.AnoLectivoID, refEscalao = refEscalao };
            }
        }

        /// <summary>The year's access settings, set on the user and saved with it.</summary>
        private UtilizadorAnoLectivo Ano
        {
            get { return _anoLectivo ?? (_anoLectivo = UtilizadorAnoLectivo); }
        }

        [NoColumn] public bool AcessoEscolar { get { return UtilizadorAnoLectivo.UsaAcessoEscolar; } set { Ano.UsaAcessoEscolar = value; } }
        [NoColumn] public bool AutorizaSaidaAlmoco { get { return UtilizadorAnoLectivo.AcessoAlmoco; } set { Ano.AcessoAlmoco = value; } }
        [NoColumn] public bool SaidaFuros { get { return UtilizadorAnoLectivo.AcessoFuros; } set { Ano.AcessoFuros = value; } }
        [NoColumn] public bool SaidaIntervalos { get { return UtilizadorAnoLectivo.AcessoIntervalos; } set { Ano.AcessoIntervalos = value; } }
        [NoColumn] public bool SaidaLivre { get { return UtilizadorAnoLectivo.AcessoLivre; } set { Ano.AcessoLivre = value; } }
        [NoColumn] public bool SaidaUltimoTempo { get { return UtilizadorAnoLectivo.AcessoUltimoTempo; } set { Ano.AcessoUltimoTempo = value; } }

        /// <summary>Saves the access settings on the year's row; a new row is left to whoever enrols the user.</summary>
        private bool SaveAno()
        {
            if (_anoLectivo == null || _anoLectivo.ID == 0) return true;
            var ok = _anoLectivo.Update();
            _anoLectivo = null;
            return ok;
        }

        public override long Insert()
        {
            var id = base.Insert();
            return id > 0 && SaveAno() ? id : 0;
        }

        public override bool Update()
        {
            return base.Update() && SaveAno();
        }


        public static Utilizador GetByProcessoTipo(long processo, int tipo)
        {
            return GetWhere("Processo = @p0 AND Tipo = @p1 AND deleted = 0", processo, tipo);
        }

        public static Utilizador GetByNIF(string nif)
        {
            return string.IsNullOrEmpty(nif) ? null : GetWhere("NContribuinte = @p0 AND deleted = 0", nif);
        }

        /// <summary>The user's own timetable: the timetables of the classes the user is in.</summary>
        public HorarioList GetHorarioProprio()
        {
            var list = new HorarioList(Database);
            list.SelectWhere("deleted = 0 AND refTurma IN (SELECT refTurma FROM tblUtilizadorTurma WHERE refUtilizador = @p0)", ID);
            return list;
        }
    }

    public class UtilizadorList : DBEntityList<Utilizador>
    {
        public UtilizadorList(Sige3Database db) : base(db) { }

        public static UtilizadorList GetByTipo(UtilizadorTipos tipo)
        {
            var list = new UtilizadorList(Sige3AppBase.Database);
            list.SelectWhere("deleted = 0 AND Tipo = @p0", (int)tipo);
            return list;
        }

        public static UtilizadorList GetAll()
        {
            var list = new UtilizadorList(Sige3AppBase.Database);
            list.SelectAll();
            return list;
        }
    }

    /// <summary>The classes a user is in (tblUtilizadorTurma).</summary>
    public class UtilizadorTurmas
    {
        private readonly Utilizador _utilizador;

        public UtilizadorTurmas(Utilizador utilizador)
        {
            _utilizador = utilizador;
        }

        public void AddTurma(Turma t)
        {
            _utilizador.Database.ExecuteNonQuery("INSERT INTO tblUtilizadorTurma (refUtilizador, refTurma) SELECT @p0, @p1 WHERE NOT EXISTS (SELECT 1 FROM tblUtilizadorTurma WHERE refUtilizador = @p0 AND refTurma = @p1)", _utilizador.ID, t.ID);
        }

        public void RemoveTurma(Turma t)
        {
            _utilizador.Database.ExecuteNonQuery("DELETE FROM tblUtilizadorTurma WHERE refUtilizador = @p0 AND refTurma = @p1", _utilizador.ID, t.ID);
        }

        public void RemoveTurmas(bool todas)
        {
            _utilizador.Database.ExecuteNonQuery("DELETE FROM tblUtilizadorTurma WHERE refUtilizador = @p0", _utilizador.ID);
        }
    }

    /// <summary>A user's enrolment in a school year: tblUtilizadorAnoLectivo.</summary>
    public class UtilizadorAnoLectivo : DBEntity<UtilizadorAnoLectivo>
    {
        public UtilizadorAnoLectivo(Sige3Database db) : base(db) { }

        public long refUtilizador { get; set; }
        public long refAnoLectivo { get; set; }
        public long refEstabelecimento { get; set; }
        public long refEscalao { get; set; }
        public bool UsaAcessoEscolar { get; set; }
        public bool AcessoAlmoco { get; set; }
        public bool AcessoFuros { get; set; }
        public bool AcessoIntervalos { get; set; }
        public bool AcessoLivre { get; set; }
        public bool AcessoUltimoTempo { get; set; }
    }

    public class UtilizadorAnoLectivoList : DBEntityList<UtilizadorAnoLectivo>
    {
        public UtilizadorAnoLectivoList(Sige3Database db) : base(db) { }

        public static UtilizadorAnoLectivoList SelectAllByUtilizadorAnoLectivo(Sige3Database db, long utilizadorID, long anoLectivoID)
        {
            var list = new UtilizadorAnoLectivoList(db);
            list.SelectWhere("refUtilizador = @p0 AND refAnoLectivo = @p1", utilizadorID, anoLectivoID);
            return list;
        }
    }

    /// <summary>A user's process number at an establishment: tblUtilizadorProcessoEstablecimento.</summary>
    public class UtilizadorProcessoEstablecimento : DBEntity<UtilizadorProcessoEstablecimento>
    {
        public UtilizadorProcessoEstablecimento(Sige3Database db) : base(db) { }

        public long refUtilizador { get; set; }
        public long refEstablecimento { get; set; }
        public long Processo { get; set; }
    }

    public class UtilizadorProcessoEstablecimentoList : DBEntityList<UtilizadorProcessoEstablecimento>
    {
        public UtilizadorProcessoEstablecimentoList(Sige3Database db) : base(db) { }

        public void SelectByrefUtilizador(long refUtilizador)
        {
            SelectWhere("refUtilizador = @p0", refUtilizador);
        }
    }
}
