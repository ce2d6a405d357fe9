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
            Data = DateTime.Now;
        }

        public DocumentoTipos Tipo { get; set; }
        public string Serie { get; set; }
        public long Numero { get; set; }
        public DateTime Data { get; set; }
        public long refUtilizador { get; set; }
        public long refPosto { get; set; }
        public long refOperador { get; set; }
        public long refTerceiro { get; set; }
        public DateTime? DataEnvio { get; set; }
        public bool Subsidiado { get; set; }
        public decimal Total { get; set; }
        public string Descricao { get; set; }

        public List<DocumentoLinha> Linhas
        {
            get { return DocumentoLinha.SelectList("refDocumento = @p0 AND deleted = 0", ID); }
        }
    }

    /// <summary>A line of a document: tblDocumentoLinha.</summary>
    public class DocumentoLinha : DBEntity<DocumentoLinha>
    {
        public DocumentoLinha(Sige3Database db) : base(db) { }

        public long refDocumento { get; set; }
        public long refProduto { get; set; }
        public string Descricao { get; set; }
        public decimal Quantidade { get; set; }
        public decimal PrecoUnitario { get; set; }
        public decimal Total { get; set; }
    }
}

namespace QuabeLor.SIGE3.Reports.Financeiros.Documentos
{
    /// <summary>The printout of a document: its header and lines as a PDF.</summary>
    public static class NewDocumento_Print
    {
        public static byte[] PrintPDF(Documento doc)
        {
            var u = doc.refUtilizador == 0 ? null : Utilizador.GetByID(doc.Database, doc.refUtilizador);
            var header = new List<string>
            {
                "Data: " + doc.Data.ToString("yyyy-MM-dd HH:mm"),
                "Utilizador: " + (u == null ? "" : u.Processo + " " + u.Nome),
                "Total: " + doc.Total.ToString("0.00", CultureInfo.InvariantCulture)
            };
            var rows = new List<IList<string>> { new[] { "Descrição", "Quantidade", "Preço", "Total" } };
            rows.AddRange(doc.Linhas.Select(l => (IList<string>)new[]
            {
                l.Descricao, l.Quantidade.ToString("0.##", CultureInfo.InvariantCulture),
                l.PrecoUnitario.ToString("0.00", CultureInfo.InvariantCulture), l.Total.ToString("0.00", CultureInfo.InvariantCulture)
            }));
            return ReportRenderer.PdfRenderer.Render("Documento " + doc.Serie + "/" + doc.Numero, header, rows);
        }
    }
}
