/*
 * Defines the report entities and the small value types that carry a report's filter choices,
 * result rows and print settings, and turns a report into a PDF. A Relatorio reads its Filtro
 * rows. The values chosen for those filters arrive as a FiltrosParametrosList. RelatorioPrintBase
 * folds that list into a period, a day and a set of ids, binds them to the report's SQL, and
 * passes a header and the result grid to ReportRenderer.PdfRenderer. ReportList turns a query's
 * DataTable into ReportRow lists of named fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using QuabeLor.Business.Relatorios.Enums;
using QuabeLor.Business.Relatorios.Filters;
using QuabeLor.Data;
using QuabeLor.Data.Reports;
using QuabeLor.Data.Sige3;
using QuabeLor.Print;
using QuabeLor.SIGE3.Reports.FormFilter;

namespace QuabeLor.Business.Relatorios.Enums
{
    public enum FiltroTipos
    {
        Data = 0,
        Entradas = 1
    }

    public enum ParamentroTipos
    {
        Periodo = 0,
        TabelaUtilizadores = 1,
        DateTime = 2
    }
}

namespace QuabeLor.Business.Relatorios.Filters
{
    /// <summary>A filter of a report: tblFiltro (its values come from the query refFiltroQuery).</summary>
    public class Filtro : DBEntity<Filtro>
    {
        public Filtro(Sige3Database db) : base(db) { }

        public long refRelatorio { get; set; }
        public FiltroTipos Tipo { get; set; }
        public string Titulo { get; set; }
        public long refFiltroQuery { get; set; }
    }
}

namespace QuabeLor.Business.Relatorios.Querys
{
    /// <summary>A stored query: tblQuery.</summary>
    public class Query : DBEntity<Query>
    {
        public Query(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
        public string QuerySQL { get; set; }
    }
}

namespace QuabeLor.Business.Relatorios
{
    /// <summary>
    /// A report definition: tblRelatorio. Its QuerySQL takes the filter values as the parameters
    /// @inicio and @fim (a period), @dia (a date) and @ids (the chosen rows of a table filter).
    /// </summary>
    public class Relatorio : DBEntity<Relatorio>
    {
        public Relatorio(Sige3Database db) : base(db) { }

        public string Nome { get; set; }
        public string QuerySQL { get; set; }

        public List<Filtro> Filtros
        {
            // Queried on every read with no caching, always on the application's database through
            // SelectList rather than this report's Database; rows marked deleted are left out.
            get { return Filtro.SelectList("refRelatorio = @p0 AND deleted = 0", ID); }
        }
    }
}

namespace QuabeLor.Data.Reports
{
    /// <summary>A period chosen in a report's date filter.</summary>
    public class RPTDatePeriod
    {
        public RPTDatePeriod(DateTime inicio, DateTime fim)
        {
            Inicio = inicio;
            Fim = fim;
        }

        public DateTime Inicio { get; private set; }
        public DateTime Fim { get; private set; }
    }

    public class ReportField
    {
        public ReportField(string nome, object value)
        {
            Nome = nome;
            Value = value;
        }

        public string Nome { get; private set; }
        public object Value { get; private set; }
    }

    public class ReportRow : List<ReportField> { }

    /// <summary>The rows of a query, for filters and reports.</summary>
    public class ReportList
    {
        public ReportList(DataTable table)
        {
            Table = table;
        }

        public DataTable Table { get; private set; }

        /// <summary>
        /// Builds one ReportRow per table row, holding one field per column in column order and
        /// named by the column; a NULL column value comes through as DBNull.Value, not null.
        /// </summary>
        public List<ReportRow> GetAsLista()
        {
            var list = new List<ReportRow>();
            foreach (DataRow r in Table.Rows)
            {
                var row = new ReportRow();
                foreach (DataColumn c in Table.Columns)
                    row.Add(new ReportField(c.ColumnName, r[c]));
                list.Add(row);
            }
            return list;
        }
    }
}

namespace QuabeLor.SIGE3.Reports.FormFilter
{
    /// <summary>The values chosen for one filter of a report.</summary>
    public class FiltrosParametros
    {
        public FiltrosParametros(ParamentroTipos tipo, List<object> valores, Filtro filtro)
        {
            Tipo = tipo;
            Valores = valores;
            Filtro = filtro;
        }

        public ParamentroTipos Tipo { get; private set; }
        public List<object> Valores { get; private set; }
        public Filtro Filtro { get; private set; }
    }

    public class FiltrosParametrosList : List<FiltrosParametros> { }
}

namespace QuabeLor.Print
{
    public enum SettingsTipos
    {
        Normal = 0
    }

    /// <summary>How a report is printed.</summary>
    public class ReportSettings
    {
        public ReportSettings(PrinterSettings printer, bool preview, string titulo, Image icon, SettingsTipos tipo)
        {
            Printer = printer;
            Preview = preview;
            Titulo = titulo;
            Tipo = tipo;
        }

        public PrinterSettings Printer { get; private set; }
        public bool Preview { get; private set; }
        public string Titulo { get; private set; }
        public SettingsTipos Tipo { get; private set; }
    }
}

namespace QuabeLor.Resources
{
    /// <summary>The application's icons: blank placeholders.</summary>
    public static class Resources
    {
        public static Image GetIcon(string name)
        {
            return new Bitmap(16, 16);
        }
    }
}

namespace QuabeLor.SIGE3.Reports.Desenhos.Base
{
    /// <summary>Runs a report's query with the chosen filter values and renders the rows as a PDF.</summary>
    public class RelatorioPrintBase
    {
        private readonly ReportSettings _settings;
        private readonly QuabeLor.Business.Relatorios.Relatorio _relatorio;

        public RelatorioPrintBase(ReportSettings settings, QuabeLor.Business.Relatorios.Relatorio relatorio)
        {
            _settings = settings;
            _relatorio = relatorio;
        }

        /// <summary>
        /// Reads the filters in list order, so when two filters of the same kind are given the
        /// later one wins. A kind not given keeps its default: the widest DateTime range, today,
        /// and no ids.
        /// </summary>
        public byte[] PrintPDFToByteArray(FiltrosParametrosList filtros, object extra)
        {
            var inicio = DateTime.MinValue;
            var fim = DateTime.MaxValue;
            var dia = DateTime.Today;
            long[] ids = null;
            var header = new List<string>();
            foreach (var f in filtros)
            {
                switch (f.Tipo)
                {
                    case ParamentroTipos.Periodo:
                        // A period filter must carry an RPTDatePeriod as its first value; any
                        // other object throws InvalidCastException.
                        var p = (RPTDatePeriod)f.Valores[0];
                        inicio = p.Inicio;
                        fim = p.Fim;
                        header.Add("Período: " + inicio.ToString("yyyy-MM-dd HH:mm") + " a " + fim.ToString("yyyy-MM-dd HH:mm"));
                        break;
                    case ParamentroTipos.DateTime:
                        dia = (DateTime)f.Valores[0];
                        header.Add("Dia: " + dia.ToString("yyyy-MM-dd"));
                        break;
                    case ParamentroTipos.TabelaUtilizadores:
                        // Each chosen value must be a ReportRow whose first field converts to a
                        // long, and that first field is taken as the id.
                        ids = f.Valores.Cast<ReportRow>().Select(r => Convert.ToInt64(r[0].Value)).ToArray();
                        // Each row is labelled by its second field when it has one, else by its
                        // first: (7, X) shows X and (7) shows 7. The title prefix is dropped when
                        // the parameter carries no Filtro.
                        header.Add((f.Filtro == null ? "" : f.Filtro.Titulo + ": ") + string.Join(", ", f.Valores.Cast<ReportRow>().Select(r => Convert.ToString(r.Count > 1 ? r[1].Value : r[0].Value))));
                        break;
                }
            }
            // The named parameters are rewritten by plain text replacement into the positional @p0
            // to @p3 that Database.Select binds in argument order, so the four values below must
            // stay in this order.
            var sql = _relatorio.QuerySQL.Replace("@inicio", "@p0").Replace("@fim", "@p1").Replace("@dia", "@p2").Replace("@ids", "@p3");
            // dia is passed with its time cut off; the ids array goes as a single parameter value,
            // or DBNull when no table filter was given.
            var table = _relatorio.Database.Select(sql, inicio, fim, dia.Date, (object)ids ?? DBNull.Value);
            // The first row of the grid holds the column names. Each data row follows with every
            // value turned into a string with the invariant culture, so decimals use a dot on any
            // machine and DBNull becomes an empty string.
            var rows = new List<IList<string>> { table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList() };
            foreach (DataRow r in table.Rows)
                rows.Add(r.ItemArray.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)).ToList());
            return ReportRenderer.PdfRenderer.Render(_relatorio.Nome, header, rows);
        }
    }
}
