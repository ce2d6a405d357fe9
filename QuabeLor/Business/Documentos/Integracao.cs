/*
 * Holds the types that number documents, price their lines, report how integration went and record
 * MB WAY payments. SerieDocumento.Get finds the series for a kind and a date's year, and creates
 * it when none exists; ProximoNumero then advances that series' counter in the database.
 * DocumentoLinhaList prices each line from the owning document's account, and IntegrateResult
 * carries the finished document or an error text. DocumentoAPI stores one row per payment
 * transaction, which is looked up later by its transaction id.
 */
using System;
using System.Collections.Generic;
using QuabeLor.Business.Produtos;
using QuabeLor.Business.Utilizadores.Contas;
using QuabeLor.Data;
using QuabeLor.Data.Sige3;
using QuabeLor.Sige3.Business;
using QuabeLor.Types.Enums;

namespace QuabeLor.Types.Enums
{
    public enum TipoConfiguracaoSerie
    {
        Loja = 0,
        UniCarderVendas = 1,
        CarregamentoMB = 2
    }
}

namespace QuabeLor.Enums
{
    public enum TipoPaymentProvider
    {
        None = 0,
        OEN = 1
    }
}

namespace QuabeLor.Business.Pos
{
    /// <summary>Whether the account may pay what the document charges.</summary>
    public class AnaliseSaldoResult
    {
        public bool IsOk { get; private set; }

        public static AnaliseSaldoResult Ok()
        {
            return new AnaliseSaldoResult { IsOk = true };
        }

        public static AnaliseSaldoResult Insuficiente()
        {
            return new AnaliseSaldoResult { IsOk = false };
        }
    }
}

namespace QuabeLor.Business.Produtos
{
    /// <summary>The price of a line: for a normal account, and for a prizes account.</summary>
    public class PrecoProduto
    {
        public PrecoProduto(decimal preco, decimal precoPremios, decimal p3 = 0, decimal p4 = 0)
        {
            Preco = preco;
            PrecoPremios = precoPremios;
        }

        public decimal Preco { get; private set; }
        public decimal PrecoPremios { get; private set; }
    }
}

namespace QuabeLor.Business.Documentos
{
    public enum TiposDocumentoMBWay
    {
        None = 0,
        /// <summary>
        /// Indefinido has the same value as None, so a stored 0 reads back as both names, and which
        /// name ToString returns is not defined.
        /// </summary>
        Indefinido = 0
    }

    /// <summary>A series of documents of one kind and year: tblSerieDocumento, numbering its documents.</summary>
    public class SerieDocumento : DBEntity<SerieDocumento>
    {
        public SerieDocumento(Sige3Database db) : base(db) { }

        public string Codigo { get; set; }
        public TipoConfiguracaoSerie Tipo { get; set; }
        public int Ano { get; set; }
        public long UltimoNumero { get; set; }

        /// <summary>The series of that kind for the date's year, made when missing.</summary>
        public static SerieDocumento Get(DateTime data, TipoConfiguracaoSerie tipo)
        {
            // Only non-deleted rows of the same kind and calendar year match, so any date in a
            // year maps to that year's single series.
            var serie = GetWhere("Tipo = @p0 AND Ano = @p1 AND deleted = 0", (int)tipo, data.Year);
            if (serie != null) return serie;
            // The code is the enum name, a space and the year, such as "Loja" followed by the
            // year; null is returned when Insert yields 0 or less.
            serie = new SerieDocumento(Sige3AppBase.Database) { Tipo = tipo, Ano = data.Year, Codigo = tipo + " " + data.Year };
            return serie.Insert() > 0 ? serie : null;
        }

        /// <summary>The next number of the series, taken in the caller's transaction.</summary>
        public long ProximoNumero()
        {
            // The increment and the read happen in one UPDATE … RETURNING statement, so the
            // incremented value is what comes back: a counter at 41 becomes 42 and 42 is returned.
            // The UltimoNumero property of this object is left unchanged.
            return Convert.ToInt64(Database.ExecuteScalar("UPDATE tblSerieDocumento SET UltimoNumero = UltimoNumero + 1 WHERE ID = @p0 RETURNING UltimoNumero", ID));
        }
    }

    /// <summary>The lines of a document.</summary>
    public class DocumentoLinhaList : List<DocumentoLinha>
    {
        private readonly Documento _documento;

        public DocumentoLinhaList(Documento documento)
        {
            _documento = documento;
        }

        public void AddNormal(Produto produto, decimal quant, PrecoProduto preco)
        {
            // A null product gets an empty description here and refProduto 0 in the overload
            // below.
            AddNormal(produto, produto == null ? "" : produto.Descricao, quant, preco);
        }

        /// <summary>A line of the product at the price the document's account pays (prizes accounts pay their own).</summary>
        public void AddNormal(Produto produto, string descricao, decimal quant, PrecoProduto preco)
        {
            var conta = _documento.Conta;
            // Only a prizes account pays PrecoPremios; a null account or any other type pays
            // Preco. With Preco 2.50, PrecoPremios 2.00 and quant 3, the total is 6.00 for a
            // prizes account and 7.50 otherwise.
            var unitario = conta != null && conta.Tipo == ContaTipos.Premios ? preco.PrecoPremios : preco.Preco;
            // The line is created on the owning document's database, and its Total is the unit
            // price times the quantity, with no rounding.
            Add(new DocumentoLinha(_documento.Database)
            {
                refProduto = produto == null ? 0 : produto.ID, Descricao = descricao, Quant = quant,
                PrecoUnitario = unitario, Total = unitario * quant
            });
        }
    }

    /// <summary>How storing and integrating a document went.</summary>
    public class IntegrateResult
    {
        private readonly string _erro;

        public IntegrateResult(Documento documento, string erro)
        {
            Documento = documento;
            _erro = erro;
        }

        public Documento Documento { get; private set; }

        public bool IsOk()
        {
            // Success is decided by null alone, so an error of "" makes IsOk false while
            // GetErrorMessage still returns an empty text.
            return _erro == null;
        }

        public string GetErrorMessage()
        {
            return _erro ?? "";
        }
    }

    /// <summary>An MB WAY transaction and the document it paid: tblDocumentoAPI.</summary>
    public class DocumentoAPI : DBEntity<DocumentoAPI>
    {
        public DocumentoAPI(Sige3Database db) : base(db) { }

        public string TransactionID { get; set; }
        public long refDocumento { get; set; }
        public DateTime Data { get; set; }
        public string Telemovel { get; set; }
        public string Identificador { get; set; }
        public long refUtilizador { get; set; }
        /// <summary>
        /// The amount is stored as an int, not as a decimal like the document prices.
        /// </summary>
        public int Valor { get; set; }
        public TiposDocumentoMBWay Tipo { get; set; }
        public QuabeLor.Enums.TipoPaymentProvider Provider { get; set; }

        public static long InsertMovimento(string id, long refDocumento, DateTime data, string telemovel, string identificador, long refUtilizador, int valor,
            TiposDocumentoMBWay tipo, QuabeLor.Enums.TipoPaymentProvider provider, bool p10 = false, string p11 = "", string p12 = "")
        {
            return new DocumentoAPI(Sige3AppBase.Database)
            {
                TransactionID = id, refDocumento = refDocumento, Data = data, Telemovel = telemovel, Identificador = identificador,
                refUtilizador = refUtilizador, Valor = valor, Tipo = tipo, Provider = provider
            }.Insert();
        }

        public static DocumentoAPI DocumentoMovimento(string transactionId)
        {
            // Deleted rows are excluded, so a transaction id matches only a live movement.
            return GetWhere("TransactionID = @p0 AND deleted = 0", transactionId);
        }
    }
}
