// Stands in for the ZennoVex app's back-end server: the PDF files of its exports, written as plain PDF 1.4 text pages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ZennoVex.Server
{
    /// <summary>
    /// Writes lines of text into a PDF (Helvetica, A4, as many pages as the lines need).
    /// </summary>
    public static class SimplePdf
    {
        private const int LinesPerPage = 50;

        public static byte[] Write(string title, IEnumerable<string> lines)
        {
            var all = new List<string> { title, string.Empty };
            all.AddRange(lines.SelectMany(Wrap));
            var pages = all.Select((line, index) => (line, index)).GroupBy(x => x.index / LinesPerPage).Select(g => g.Select(x => x.line).ToList()).ToList();

            // Objects: 1 catalog, 2 pages, 3 font, then a page and its content per page.
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((_, i) => $"{4 + i * 2} 0 R")) + $"] /Count {pages.Count} >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            foreach (var page in pages)
            {
                var pageNumber = objects.Count + 1;
                var content = new StringBuilder("BT /F1 11 Tf 14 TL 50 800 Td\n");
                foreach (var line in page)
                {
                    content.Append('(').Append(Escape(line)).Append(") Tj T*\n");
                }

                content.Append("ET");
                objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {pageNumber + 1} 0 R >>");
                objects.Add($"<< /Length {Latin1(content.ToString()).Length} >>\nstream\n{content}\nendstream");
            }

            using var output = new MemoryStream();
            var offsets = new List<long>();
            Append(output, "%PDF-1.4\n");
            for (var i = 0; i < objects.Count; i++)
            {
                offsets.Add(output.Position);
                Append(output, $"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }

            var xref = output.Position;
            Append(output, $"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
            {
                Append(output, $"{offset:D10} 00000 n \n");
            }

            Append(output, $"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return output.ToArray();
        }

        private static IEnumerable<string> Wrap(string line)
        {
            line ??= string.Empty;
            const int width = 90;
            if (line.Length <= width)
            {
                yield return line;
                yield break;
            }

            for (var i = 0; i < line.Length; i += width)
            {
                yield return line.Substring(i, Math.Min(width, line.Length - i));
            }
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }

        private static byte[] Latin1(string text)
        {
            return Encoding.Latin1.GetBytes(text);
        }

        private static void Append(Stream stream, string text)
        {
            var bytes = Latin1(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
