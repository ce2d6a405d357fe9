// Stand-in for the report engine that rendered the school system's reports and documents: writes a
// title, lines of text and a table of rows as a plain text PDF (Helvetica, A4, as many pages as needed).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace ReportRenderer
{
    public static class PdfRenderer
    {
        private const int LinesPerPage = 60;

        /// <summary>The PDF of a title, some header lines and the rows of a table (first row: the column names).</summary>
        public static byte[] Render(string title, IEnumerable<string> header, IEnumerable<IList<string>> rows)
        {
            var lines = new List<string> { title, "" };
            lines.AddRange(header);
            lines.Add("");
            lines.AddRange(rows.Select(r => string.Join(" | ", r)));
            var pages = new List<List<string>>();
            for (int i = 0; i < lines.Count; i += LinesPerPage)
                pages.Add(lines.Skip(i).Take(LinesPerPage).ToList());
            return Write(pages);
        }

        private static string Escape(string s)
        {
            var b = new StringBuilder();
            foreach (var c in s ?? "")
            {
                if (c == '\\' || c == '(' || c == ')') b.Append('\\').Append(c);
                else if (c < 32) b.Append(' ');
                else if (c > 255) b.Append('?');
                else b.Append(c);
            }
            return b.ToString();
        }

        private static byte[] Write(List<List<string>> pages)
        {
            var latin1 = Encoding.GetEncoding("ISO-8859-1");
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            for (int i = 0; i < pages.Count; i++)
            {
                var text = new StringBuilder("BT /F1 9 Tf 40 800 Td 12 TL\n");
                foreach (var l in pages[i]) text.Append("(" + Escape(l) + ") '\n");
                text.Append("ET");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                objects.Add("<< /Length " + latin1.GetByteCount(text.ToString()) + " >>\nstream\n" + text + "\nendstream");
            }
            using (var ms = new MemoryStream())
            {
                var offsets = new List<long>();
                Action<string> put = s => { var b = latin1.GetBytes(s); ms.Write(b, 0, b.Length); };
                put("%PDF-1.4\n");
                for (int i = 0; i < objects.Count; i++)
                {
                    offsets.Add(ms.Position);
                    put((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
                }
                long xref = ms.Position;
                put("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
                foreach (var o in offsets) put(o.ToString("D10", CultureInfo.InvariantCulture) + " 00000 n \n");
                put("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
                return ms.ToArray();
            }
        }
    }
}
