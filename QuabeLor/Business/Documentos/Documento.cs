/*
 * Document entities of a user's account, with supporting types, lists, enums and a PDF printout. A
 * document is filled with its series and account, gains lines through the lazily built Linhas
 * list, and is then committed by InsertAndIntegrate. That method totals the lines, checks the
 * account balance the charge would leave, numbers the document in its series, inserts the document
 * and its lines, and moves the account through UtilizadorConta.Movimentar. All of these steps run
 * inside one transaction that is rolled back on any failure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QuabeLor.Business.Documentos;
using QuabeLor.Business.Utilizadores;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;

namespace QuabeLor.Business.Documentos
{
    public enum DocumentoTipos
    {
        Venda = 0,
        Carregamento = 1,
        Refeicao = 2,
        Multa = 3
    }

    /// <summary>A sale, recharge or other document of a user's account: tblDocumento, its lines in tblDocumentoLinha.</summary>
    public class Documento : DBEntity<Documento>
    {
        public Documento(Sige3Database db) : base(db)
        {
            // The date defaults to the moment of creation; FillUtilizador overwrites it with the
            // date it is given.
            Data = DateTime.Now;
        }

        public DocumentoTipos Tipo { get; set; }
        public string Serie { get; set; }
        public long Num { get; set; }
        public DateTime Data { get; set; }
        public long refUtilizador { get; set; }
        public long refPosto { get; set; }
        public long refOperador { get; set; }
        public long refTerceiro { get; set; }
        public long refConta { get; set; }
        public long refTipoDocumento { get; set; }
        public DateTime? DataEnvio { get; set; }
        public DateTime? DataEnvioPrimavera { get; set; }

        public long DocumentoID
        {
            get { return ID; }
        }

        public QuabeLor.Business.Utilizadores.Utilizador Utilizador
        {
            // The user is read from the database on each access and is not cached.
            get { return QuabeLor.Business.Utilizadores.Utilizador.GetByID(Database, refUtilizador); }
        }

        /// <summary>The account the document moved.</summary>
        public QuabeLor.Business.Utilizadores.Contas.UtilizadorConta Conta
        {
            // InsertAndIntegrate reads this once and refuses the document when it yields null.
            get { return QuabeLor.Business.Utilizadores.Contas.UtilizadorConta.GetByID(Database, refConta); }
        }

        public TipoDocumento TipoDocumento
        {
            get { return TipoDocumento.GetByID(Database, refTipoDocumento); }
        }
        public bool Subsidiado { get; set; }
        public decimal Total { get; set; }
        public string Descricao { get; set; }

        /// <summary>
        /// FillUtilizador sets this; when it is above zero, InsertAndIntegrate draws Num from this
        /// series.
        /// </summary>
        public long refSerie { get; set; }

        private DocumentoLinhaList _linhas;

        /// <summary>The document's lines: the stored ones, or those being added before it is stored.</summary>
        public DocumentoLinhaList Linhas
        {
            get
            {
                // The list is built on first read. A stored document (ID > 0) loads its lines that
                // are not deleted; a new one starts empty, so lines added here stay in this cached
                // list until InsertAndIntegrate stores them. After that first read the list is
                // never reloaded.
                if (_linhas == null)
                {
                    _linhas = new DocumentoLinhaList(this);
                    if (ID > 0) _linhas.AddRange(DocumentoLinha.SelectList("refDocumento = @p0 AND deleted = 0", ID));
                }
                return _linhas;
            }
        }

        /// <summary>A document of the user's account on the series at the date.</summary>
        public void FillUtilizador(SerieDocumento serie, DateTime data, QuabeLor.Business.Utilizadores.Contas.UtilizadorConta conta)
        {
            Data = data;
            // A null series or account leaves the matching fields as they were.
            if (serie != null)
            {
                refSerie = serie.ID;
                Serie = serie.Codigo;
            }
            if (conta != null)
            {
                refConta = conta.ID;
                refUtilizador = conta.refUtilizador;
            }
        }

        /// <summary>
        /// Numbers the document in its series, stores it and its lines, charges its total to the account
        /// and writes the account's plan entry, in one transaction. The account's balance after the
        /// charge decides first: by the analysis given, else a charge the money does not cover is refused.
        /// </summary>
        public IntegrateResult InsertAndIntegrate(bool movimentar = true, Func<QuabeLor.Business.Utilizadores.Contas.UtilizadorConta, QuabeLor.Business.Pos.AnaliseSaldoResult> analiseSaldo = null, object p3 = null)
        {
            // Worked example: on an account with Saldo -20 (20 available), a sale whose lines
            // total 5 gives charge 5 and a new Saldo of -15, so SaldoInv is 15 and the sale
            // passes. A sale of 30 gives Saldo 10 and SaldoInv -10, so it is refused. A recharge
            // of 10 gives charge -10 and always passes the default test.
            var conta = Conta;
            if (conta == null) return new IntegrateResult(this, "Conta inválida");
            // Any Total set earlier is discarded and recomputed from the lines.
            Total = 0;
            foreach (var l in Linhas) Total += l.Total;
            var charge = Tipo == DocumentoTipos.Carregamento ? -Total : Total;
            // This is an unsaved copy that exists only to be judged; it has the old type and the
            // balance after the charge.
            var depois = new QuabeLor.Business.Utilizadores.Contas.UtilizadorConta(Database) { Tipo = conta.Tipo, Saldo = conta.Saldo + charge };
            // When an analysis is given, its IsOk alone decides, recharges included. The check
            // runs before the transaction, so a refusal writes nothing.
            if (analiseSaldo != null ? !analiseSaldo(depois).IsOk : charge > 0 && depois.SaldoInv < 0) return new IntegrateResult(this, "Saldo insuficiente");
            Database.StartTransactionIfStartedByMe();
            try
            {
                // Numbering happens only after the check has passed, inside the transaction. A
                // missing series throws here, and the catch below rolls back and returns the
                // message.
                if (refSerie > 0) Num = SerieDocumento.GetByID(Database, refSerie).ProximoNumero();
                if (Insert() == 0) { Database.RollbackIfStartedByMe(); return new IntegrateResult(this, ErrorMsg()); }
                foreach (var l in Linhas)
                {
                    // Lines receive the document's ID only after the document row exists.
                    l.refDocumento = ID;
                    if (l.Insert() == 0) { Database.RollbackIfStartedByMe(); return new IntegrateResult(this, l.ErrorMsg()); }
                }
                // With movimentar false, the document is stored but the balance is left untouched.
                // A null Descricao gives an entry text of series and number, for example "A/12".
                if (movimentar && !conta.Movimentar(charge, Descricao ?? Serie + "/" + Num, ID)) { Database.RollbackIfStartedByMe(); return new IntegrateResult(this, conta.ErrorMsg()); }
                Database.CommitIfStartedByMe();
                return new IntegrateResult(this, null);
            }
            catch (Exception ex)
            {
                // Exceptions become a failed result instead of propagating, unlike Movimentar,
                // which rethrows.
                Database.RollbackIfStartedByMe();
                return new IntegrateResult(this, ex.Message);
            }
        }
    }

    /// <summary>A kind of document (invoice, debit note ...): tblTipoDocumento.</summary>
    public class TipoDocumento : DBEntity<TipoDocumento>
    {
        public TipoDocumento(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
        public QuabeLor.Types.Enums2.TiposDocumento Tipo { get; set; }
    }

    /// <summary>A way of paying: tblModoPagamento.</summary>
    public class ModoPagamento : DBEntity<ModoPagamento>
    {
        public ModoPagamento(Sige3Database db) : base(db) { }

        public string Codigo { get; set; }
        public string Nome { get; set; }
        public QuabeLor.Types.Enums.ModoPagamentoTipos TipoEnum { get; set; }
    }

    /// <summary>A payment of a document: tblDocumentoPagamento.</summary>
    public class DocumentoPagamento : DBEntity<DocumentoPagamento>
    {
        public DocumentoPagamento(Sige3Database db) : base(db) { }

        public long refDocumento { get; set; }
        public long refModoPagamento { get; set; }
        public decimal Total { get; set; }
        public string NumeroCheque { get; set; }

        public ModoPagamento Modo
        {
            get { return ModoPagamento.GetByID(Database, refModoPagamento); }
        }
    }

    public class DocumentoList : DBEntityList<Documento>
    {
        public DocumentoList(Sige3Database db) : base(db) { }

        /// <summary>The documents not sent to the ERP yet.</summary>
        public static DocumentoList GetToPrimavera()
        {
            // This uses the application-wide database, not a caller's, and picks every document
            // not deleted whose DataEnvioPrimavera is still null.
            var list = new DocumentoList(QuabeLor.Sige3.Business.Sige3AppBase.Database);
            list.SelectWhere("deleted = 0 AND DataEnvioPrimavera IS NULL");
            return list;
        }
    }

    /// <summary>A line of a document: tblDocumentoLinha.</summary>
    public class DocumentoLinha : DBEntity<DocumentoLinha>
    {
        public DocumentoLinha(Sige3Database db) : base(db) { }

        public long refDocumento { get; set; }
        public long refProduto { get; set; }
        public string Descricao { get; set; }
        public decimal Quant { get; set; }
        public decimal PrecoUnitario { get; set; }
        public decimal Total { get; set; }

        public string Total1ComIvaAsStr
        {
            get { return PrecoUnitario.ToString("0.00", CultureInfo.InvariantCulture); }
        }
    }
}

namespace QuabeLor.Business.Documentos.Tipos
{
    public class ModoPagamentoList : DBEntityList<ModoPagamento>
    {
        public ModoPagamentoList(Sige3Database db) : base(db) { }

        public void SelectByCodigo(string codigo)
        {
            SelectWhere("Codigo = @p0 AND deleted = 0", codigo);
        }
    }

    public class DocumentoPagamentoList : DBEntityList<DocumentoPagamento>
    {
        public DocumentoPagamentoList(Sige3Database db) : base(db) { }

        public static DocumentoPagamentoList GetByDocumento(Documento doc)
        {
            // The document's own Database is reused, so the query runs on the same connection
            // object as the document.
            var list = new DocumentoPagamentoList(doc.Database);
            list.SelectWhere("refDocumento = @p0 AND deleted = 0", doc.ID);
            return list;
        }
    }
}

namespace QuabeLor.Types.Enums
{
    public enum ModoPagamentoTipos
    {
        Dinheiro = 0,
        Cheque = 1,
        CartaoCredito = 2,
        CartaoOferta = 3,
        DebitoContaIndividual = 4
    }
}

namespace QuabeLor.Types.Enums2
{
    public enum TiposDocumento
    {
        Outro = 0,
        Fatura = 1,
        NotaDebito = 2,
        NotaCredito = 3,
        NotaCreditoNota = 4,
        RegistoBanco = 5
    }
}

namespace QuabeLor.SIGE3.Reports.Financeiros.Documentos
{
    /// <summary>The printout of a document: its header and lines as a PDF.</summary>
    public static class NewDocumento_Print
    {
        public static byte[] PrintPDF(Documento doc)
        {
            // When refUtilizador is 0, no lookup is made and the user line of the header stays
            // blank.
            var u = doc.refUtilizador == 0 ? null : Utilizador.GetByID(doc.Database, doc.refUtilizador);
            var header = new List<string>
            {
                "Data: " + doc.Data.ToString("yyyy-MM-dd HH:mm"),
                "Utilizador: " + (u == null ? "" : u.Processo + " " + u.Nome),
                "Total: " + doc.Total.ToString("0.00", CultureInfo.InvariantCulture)
            };
            // The first row holds the column titles, followed by one row per document line.
            var rows = new List<IList<string>> { new[] { "Descrição", "Quantidade", "Preço", "Total" } };
            rows.AddRange(doc.Linhas.Select(l => (IList<string>)new[]
            {
                l.Descricao, l.Quant.ToString("0.##", CultureInfo.InvariantCulture),
                l.PrecoUnitario.ToString("0.00", CultureInfo.InvariantCulture), l.Total.ToString("0.00", CultureInfo.InvariantCulture)
            }));
            // The title joins series and number, for example "Documento A/12".
            return ReportRenderer.PdfRenderer.Render("Documento " + doc.Serie + "/" + doc.Num, header, rows);
        }
    }
}
