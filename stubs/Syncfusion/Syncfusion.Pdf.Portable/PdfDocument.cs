// Stand-in for Syncfusion.Pdf's documents: the parsing is handed on to PDFsharp.
using System;
using System.IO;
using PdfSharp.Pdf.IO;

namespace Syncfusion.Pdf
{
    public class PdfDocument
    {
        private readonly PdfSharp.Pdf.PdfDocument _document = new PdfSharp.Pdf.PdfDocument();
    }

    public class PdfDocumentException : Exception
    {
        public PdfDocumentException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

namespace Syncfusion.Pdf.Parsing
{
    /// <summary>A PDF read from a stream; a locked or unreadable one throws PdfDocumentException. The stream's position is left where it was.</summary>
    public class PdfLoadedDocument
    {
        private readonly PdfSharp.Pdf.PdfDocument _document;

        public PdfLoadedDocument(Stream file)
            : this(file, null)
        {
        }

        public PdfLoadedDocument(Stream file, string password)
        {
            var copy = new MemoryStream();
            var position = file.CanSeek ? file.Position : 0;
            file.CopyTo(copy);
            if (file.CanSeek)
            {
                file.Position = position;
            }

            copy.Position = 0;
            try
            {
                _document = password == null
                    ? PdfReader.Open(copy, PdfDocumentOpenMode.Import)
                    : PdfReader.Open(copy, password, PdfDocumentOpenMode.Import);
            }
            catch (PdfReaderException ex)
            {
                throw new PdfDocumentException(ex.Message, ex);
            }
        }
    }
}
