// Stand-in for the PdfiumViewer library, which no package registry here serves: a PDF document
// opened, measured, rendered, searched and saved through PDFium.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace PdfiumViewer
{
    public class PdfDocument : IDisposable
    {
        private static readonly object Sync = new object();
        private IntPtr _data;
        private IntPtr _document;

        static PdfDocument()
        {
            NativeMethods.FPDF_InitLibrary();
        }

        private PdfDocument(byte[] content)
        {
            // PDFium reads from this memory for as long as the document is open.
            _data = Marshal.AllocHGlobal(content.Length);
            Marshal.Copy(content, 0, _data, content.Length);
            lock (Sync)
                _document = NativeMethods.FPDF_LoadMemDocument(_data, content.Length, null);
            if (_document == IntPtr.Zero)
            {
                var error = NativeMethods.FPDF_GetLastError();
                Marshal.FreeHGlobal(_data);
                _data = IntPtr.Zero;
                // Failing to open throws IOException carrying PDFium's error code in this stub,
                // unlike PdfiumViewer, which throws its own PdfException.
                throw new IOException("PDFium cannot open the document (error " + error + ").");
            }

            var sizes = new List<SizeF>();
            for (var i = 0; i < PageCount; i++)
            {
                double width, height;
                NativeMethods.FPDF_GetPageSizeByIndex(_document, i, out width, out height);
                sizes.Add(new SizeF((float)width, (float)height));
            }
            PageSizes = sizes.AsReadOnly();
        }

        public static PdfDocument Load(string path)
        {
            return new PdfDocument(File.ReadAllBytes(path));
        }

        public static PdfDocument Load(Stream stream)
        {
            var memory = new MemoryStream();
            stream.CopyTo(memory);
            return new PdfDocument(memory.ToArray());
        }

        public int PageCount
        {
            get { return NativeMethods.FPDF_GetPageCount(_document); }
        }

        /// <summary>
        /// The size of each page in points (1/72 inch).
        /// </summary>
        public IList<SizeF> PageSizes { get; private set; }

        public void Save(string path)
        {
            using (var file = File.Create(path))
            {
                var buffer = new byte[0];
                var fileWrite = new NativeMethods.FileWrite
                {
                    WriteBlock = (self, data, size) =>
                    {
                        var count = (int)size.ToUInt64();
                        if (buffer.Length < count)
                            buffer = new byte[count];
                        Marshal.Copy(data, buffer, 0, count);
                        file.Write(buffer, 0, count);
                        return 1;
                    }
                };
                int saved;
                lock (Sync)
                    saved = NativeMethods.FPDF_SaveAsCopy(_document, fileWrite, NativeMethods.FPDF_NO_INCREMENTAL);
                GC.KeepAlive(fileWrite);
                if (saved == 0)
                    throw new IOException("PDFium cannot save the document.");
            }
        }

        /// <summary>
        /// Returns a plain list of page-and-text matches in this stub, unlike PdfiumViewer, whose
        /// Search returns a PdfMatches object whose matches also carry text spans.
        /// </summary>
        public IList<PdfMatch> Search(string text, bool matchCase, bool wholeWord)
        {
            var matches = new List<PdfMatch>();
            var flags = (matchCase ? NativeMethods.FPDF_MATCHCASE : 0) | (wholeWord ? NativeMethods.FPDF_MATCHWHOLEWORD : 0);
            lock (Sync)
            {
                for (var page = 0; page < PageCount; page++)
                {
                    var pdfPage = NativeMethods.FPDF_LoadPage(_document, page);
                    var textPage = NativeMethods.FPDFText_LoadPage(pdfPage);
                    var search = NativeMethods.FPDFText_FindStart(textPage, text, new UIntPtr(flags), 0);
                    while (NativeMethods.FPDFText_FindNext(search) != 0)
                    {
                        var count = NativeMethods.FPDFText_GetSchCount(search);
                        // The text comes as UTF-16 with a closing zero.
                        var buffer = new byte[(count + 1) * 2];
                        NativeMethods.FPDFText_GetText(textPage, NativeMethods.FPDFText_GetSchResultIndex(search), count, buffer);
                        matches.Add(new PdfMatch(page, Encoding.Unicode.GetString(buffer, 0, count * 2)));
                    }
                    NativeMethods.FPDFText_FindClose(search);
                    NativeMethods.FPDFText_ClosePage(textPage);
                    NativeMethods.FPDF_ClosePage(pdfPage);
                }
            }
            return matches;
        }

        public PrintDocument CreatePrintDocument()
        {
            return new PdfPrintDocument(this);
        }

        /// <summary>
        /// Renders a page into a bitmap of the given size, turned clockwise by rotation quarter turns.
        /// </summary>
        internal Bitmap Render(int page, int width, int height, int rotation, int flags)
        {
            var bitmap = new Bitmap(Math.Max(width, 1), Math.Max(height, 1), PixelFormat.Format32bppArgb);
            var data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadWrite, bitmap.PixelFormat);
            try
            {
                lock (Sync)
                {
                    var pdfBitmap = NativeMethods.FPDFBitmap_CreateEx(bitmap.Width, bitmap.Height, NativeMethods.FPDFBitmap_BGRA, data.Scan0, data.Stride);
                    NativeMethods.FPDFBitmap_FillRect(pdfBitmap, 0, 0, bitmap.Width, bitmap.Height, 0xFFFFFFFF);
                    var pdfPage = NativeMethods.FPDF_LoadPage(_document, page);
                    NativeMethods.FPDF_RenderPageBitmap(pdfBitmap, pdfPage, 0, 0, bitmap.Width, bitmap.Height, rotation, flags);
                    NativeMethods.FPDF_ClosePage(pdfPage);
                    NativeMethods.FPDFBitmap_Destroy(pdfBitmap);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            return bitmap;
        }

        public void Dispose()
        {
            if (_document != IntPtr.Zero)
            {
                lock (Sync)
                    NativeMethods.FPDF_CloseDocument(_document);
                _document = IntPtr.Zero;
            }
            if (_data != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_data);
                _data = IntPtr.Zero;
            }
        }
    }

    /// <summary>
    /// One place where a search found its text: the zero-based page and the text matched there.
    /// </summary>
    public class PdfMatch
    {
        public PdfMatch(int page, string text)
        {
            Page = page;
            Text = text;
        }

        public int Page { get; private set; }

        public string Text { get; private set; }
    }
}
