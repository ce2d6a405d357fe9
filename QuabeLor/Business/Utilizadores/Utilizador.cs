/*
 * Defines the person entity and what hangs off it: accounts chosen by a fixed payment priority,
 * the card, the image, groups, classes, and the enrolment row of the current school year. The
 * access flags and the establishment are not columns of the person. They are proxies to that
 * enrolment row, which is loaded lazily and cached. Insert and Update save the person first and
 * then that row, so the person's ID is known before the row is linked. Group and class links are
 * written straight to their link tables by SQL through the person's Database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuabeLor.Business.Cartoes;
using QuabeLor.Business.Images;
using QuabeLor.Business.Turmas;
using QuabeLor.Business.Utilizadores.Contas;
using QuabeLor.Business.Utilizadores.Grupos;
using QuabeLor.Business.Utilizadores.Horarios;
using QuabeLor.Types.Enums2;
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
        public Sexos Sexo { get; set; }
        public DateTime DataActualizacao { get; set; }
        public DateTime? DataEnvioPrimavera { get; set; }

        /// <summary>The user's normal account, null when there is none.</summary>
        public UtilizadorConta Conta
        {
            // Each read queries the account anew; nothing is cached.
            get { return GetConta(ContaTipos.Normal); }
        }

        public UtilizadorConta GetConta(ContaTipos tipo)
        {
            return UtilizadorConta.Get(Database, ID, tipo);
        }

        private Cartao _cartao;

        /// <summary>The accounts that pay, in their order: prizes, support items, supplements, normal.</summary>
        private static readonly ContaTipos[] Prioridade = { ContaTipos.Premios, ContaTipos.ArtigoApoio, ContaTipos.Suplemento, ContaTipos.Normal };

        /// <summary>
        /// The account that pays a value for a product: the first, in priority, not blocked and with
        /// money for it; else the last one not blocked; null when there is none.
        /// </summary>
        public UtilizadorConta GetContaPrioritaria(decimal valor, QuabeLor.Business.Produtos.Produto produto, List<ContaTipos> contasBloqueadas)
        {
            // Holds the last account seen that was not blocked but could not pay; it is returned
            // when no account can pay.
            UtilizadorConta ultima = null;
            foreach (var tipo in Prioridade)
            {
                // A null blocked list blocks nothing.
                if (contasBloqueadas != null && contasBloqueadas.Contains(tipo)) continue;
                var conta = GetConta(tipo);
                // A missing account is skipped and never becomes the fallback.
                if (conta == null) continue;
                // An account pays only with a positive balance that covers the value. For a value
                // of 5, with prizes at 2 and normal at 10, normal is chosen. With normal at 3
                // instead, no account pays and normal is still returned as the last one seen.
                if (conta.SaldoInv >= valor && conta.SaldoInv > 0) return conta;
                ultima = conta;
            }
            return ultima;
        }

        /// <summary>The money of the account that pays first for the product (see GetContaPrioritaria).</summary>
        public decimal GetSaldoPrioritario(QuabeLor.Business.Produtos.Produto produto, List<ContaTipos> contasBloqueadas)
        {
            // With a value of 0 this picks the first account in priority with a positive balance,
            // else the last existing unblocked one, whose balance is then zero or less.
            var conta = GetContaPrioritaria(0, produto, contasBloqueadas);
            return conta == null ? 0 : conta.SaldoInv;
        }

        /// <summary>The card assigned to the user, null when there is none.</summary>
        public Cartao Cartao
        {
            // Cached once found; when the user has no card the query runs again on each read,
            // because null is not cached.
            get { return _cartao ?? (_cartao = DBEntityBase.GetWhere<Cartao>(Database, "refUtilizador = @p0 AND deleted = 0", ID)); }
        }

        public UtilizadorGrupos Grupos
        {
            // Built anew on each read, so it reflects the link table at that moment.
            get { return new UtilizadorGrupos(this); }
        }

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
            // A refImagem of 0 gives null without a query. The setter replaces only the cached
            // object and leaves refImagem as it is.
            get { return _imagem ?? (_imagem = refImagem == 0 ? null : Imagem.GetByID(Database, refImagem)); }
            set { _imagem = value; }
        }

        public UtilizadorTurmas Turmas
        {
            // Built anew on each read; it holds no state besides the user.
            get { return new UtilizadorTurmas(this); }
        }

        private UtilizadorAnoLectivo _anoLectivo;

        /// <summary>This year's enrolment (access settings and level), made when missing.</summary>
        public UtilizadorAnoLectivo UtilizadorAnoLectivo
        {
            get
            {
                // Takes the first row for the user in the current school year (the lowest ID), or
                // else a new unsaved row for that year. It keeps that row until SaveAno clears it.
                return _anoLectivo ?? (_anoLectivo =
                    UtilizadorAnoLectivoList.SelectAllByUtilizadorAnoLectivo(Database, ID, Sige3AppBase.AnoLectivoID).FirstOrDefault()
                    ?? new UtilizadorAnoLectivo(Database) { refAnoLectivo = Sige3AppBase.AnoLectivoID });
            }
        }

        /// <summary>
        /// These flags are marked NoColumn so they stay out of tblUtilizador's insert and update.
        /// Reading or setting any of them loads this year's row, and a change is stored only when
        /// the user is inserted or updated.
        /// </summary>
        [NoColumn] public bool AcessoEscolar { get { return UtilizadorAnoLectivo.UsaAcessoEscolar; } set { UtilizadorAnoLectivo.UsaAcessoEscolar = value; } }
        [NoColumn] public bool AutorizaSaidaAlmoco { get { return UtilizadorAnoLectivo.AcessoAlmoco; } set { UtilizadorAnoLectivo.AcessoAlmoco = value; } }
        [NoColumn] public bool SaidaFuros { get { return UtilizadorAnoLectivo.AcessoFuros; } set { UtilizadorAnoLectivo.AcessoFuros = value; } }
        [NoColumn] public bool SaidaIntervalos { get { return UtilizadorAnoLectivo.AcessoIntervalos; } set { UtilizadorAnoLectivo.AcessoIntervalos = value; } }
        [NoColumn] public bool SaidaLivre { get { return UtilizadorAnoLectivo.AcessoLivre; } set { UtilizadorAnoLectivo.AcessoLivre = value; } }
        [NoColumn] public bool SaidaUltimoTempo { get { return UtilizadorAnoLectivo.AcessoUltimoTempo; } set { UtilizadorAnoLectivo.AcessoUltimoTempo = value; } }

        /// <summary>This year's establishment of the user (a 0 leaves it as it is).</summary>
        [NoColumn]
        public long EstablecimentoID
        {
            get { return UtilizadorAnoLectivo.refEstabelecimento; }
            // A value of 0 or less is ignored, so a caller with no establishment leaves the
            // current one in place.
            set { if (value > 0) UtilizadorAnoLectivo.refEstabelecimento = value; }
        }

        /// <summary>
        /// Saves the year's row read or changed through the user; a new one is made at the default
        /// establishment with the user's level.
        /// </summary>
        private bool SaveAno()
        {
            // There is nothing to save when the row was never read or set through the user.
            if (_anoLectivo == null) return true;
            // Linked here because a new user's ID exists only after base.Insert.
            _anoLectivo.refUtilizador = ID;
            if (_anoLectivo.ID == 0)
            {
                // The defaults apply only to a row not yet in the database; an existing row keeps
                // what it has.
                if (_anoLectivo.refEstabelecimento == 0) _anoLectivo.refEstabelecimento = QuabeLor.Business.Entidades.Establecimento.GetDefaultEntidade();
                if (_anoLectivo.refEscalao == 0) _anoLectivo.refEscalao = refEscalao;
            }
            var ok = _anoLectivo.UpdateOrInsert();
            // Cleared so that the next read loads the row as stored, including its new ID.
            _anoLectivo = null;
            return ok;
        }

        public override long Insert()
        {
            // Stamped before the base insert so the time is written with the row.
            DataActualizacao = DateTime.Now;
            var id = base.Insert();
            // The year's row is saved only after the user's row has its ID; a failure of either
            // step gives 0.
            return id > 0 && SaveAno() ? id : 0;
        }

        public override bool Update()
        {
            DataActualizacao = DateTime.Now;
            // The year's row is saved only when the user's row was updated.
            return base.Update() && SaveAno();
        }


        public static Utilizador GetByProcessoTipo(long processo, int tipo)
        {
            // Runs on the application's database; rows marked deleted are not found, and with
            // several matches the lowest ID wins.
            return GetWhere("Processo = @p0 AND Tipo = @p1 AND deleted = 0", processo, tipo);
        }

        public static Utilizador GetByNIF(string nif)
        {
            // An empty or null number returns null without a query.
            return string.IsNullOrEmpty(nif) ? null : GetWhere("NContribuinte = @p0 AND deleted = 0", nif);
        }

        /// <summary>The user's own timetable: the timetables of the classes the user is in.</summary>
        public HorarioList GetHorarioProprio()
        {
            var list = new HorarioList(Database);
            // Selects the timetables not marked deleted for every class the user is linked to in
            // tblUtilizadorTurma.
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
            // The kind is passed as its int value, the form in which enums are stored.
            list.SelectWhere("deleted = 0 AND Tipo = @p0", (int)tipo);
            return list;
        }

        public static UtilizadorList GetAll()
        {
            var list = new UtilizadorList(Sige3AppBase.Database);
            // Loads every user not marked deleted from the application's database.
            list.SelectAll();
            return list;
        }
    }

    /// <summary>The groups a user is in (tblUtilizadorGrupos).</summary>
    public class UtilizadorGrupos : List<UtilizadorGrupo>
    {
        private readonly Utilizador _utilizador;

        public UtilizadorGrupos(Utilizador utilizador)
        {
            _utilizador = utilizador;
            // The groups are read once here; AddGrupo and RemoveGrupo change only the database,
            // not this list.
            AddRange(UtilizadorGrupo.SelectList("deleted = 0 AND ID IN (SELECT refGrupo FROM tblUtilizadorGrupos WHERE refUtilizador = @p0)", utilizador.ID));
        }

        public void AddGrupo(UtilizadorGrupo grupo)
        {
            // A null group is ignored.
            if (grupo == null) return;
            // Inserts the link only when it is missing, so adding the same group twice leaves a
            // single row.
            _utilizador.Database.ExecuteNonQuery("INSERT INTO tblUtilizadorGrupos (refUtilizador, refGrupo) SELECT @p0, @p1 WHERE NOT EXISTS (SELECT 1 FROM tblUtilizadorGrupos WHERE refUtilizador = @p0 AND refGrupo = @p1)", _utilizador.ID, grupo.ID);
        }

        public void RemoveGrupo(UtilizadorGrupo grupo)
        {
            _utilizador.Database.ExecuteNonQuery("DELETE FROM tblUtilizadorGrupos WHERE refUtilizador = @p0 AND refGrupo = @p1", _utilizador.ID, grupo.ID);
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
            // Inserts the link only when it is missing, so adding the same class twice leaves a
            // single row.
            _utilizador.Database.ExecuteNonQuery("INSERT INTO tblUtilizadorTurma (refUtilizador, refTurma) SELECT @p0, @p1 WHERE NOT EXISTS (SELECT 1 FROM tblUtilizadorTurma WHERE refUtilizador = @p0 AND refTurma = @p1)", _utilizador.ID, t.ID);
        }

        public void RemoveTurma(Turma t)
        {
            _utilizador.Database.ExecuteNonQuery("DELETE FROM tblUtilizadorTurma WHERE refUtilizador = @p0 AND refTurma = @p1", _utilizador.ID, t.ID);
        }

        public void RemoveTurmas(bool todas)
        {
            // Deletes every class link of the user.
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
            // No deleted condition applies, and rows come ordered by ID.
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
            // Replaces the list's contents with the user's process numbers at each establishment.
            SelectWhere("refUtilizador = @p0", refUtilizador);
        }
    }
}
