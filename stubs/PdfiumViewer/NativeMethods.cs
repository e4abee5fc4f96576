// Stand-in for the PdfiumViewer library, which no package registry here serves: the PDFium calls
// that the stand-in's PdfDocument makes, bound to the libpdfium.so of the bblanchon.PDFium.Linux package.
using System;
using System.Runtime.InteropServices;

namespace PdfiumViewer
{
    internal static class NativeMethods
    {
        private const string Pdfium = "pdfium";

        public const int FPDF_ANNOT = 0x01;
        public const int FPDF_PRINTING = 0x800;
        public const int FPDFBitmap_BGRA = 4;
        public const uint FPDF_MATCHCASE = 0x01;
        public const uint FPDF_MATCHWHOLEWORD = 0x02;
        public const uint FPDF_NO_INCREMENTAL = 0x02;

        /// <summary>
        /// The WriteBlock callback of FPDF_FILEWRITE; size is a C unsigned long.
        /// </summary>
        public delegate int WriteBlockHandler(IntPtr self, IntPtr data, UIntPtr size);

        [StructLayout(LayoutKind.Sequential)]
        public class FileWrite
        {
            public int Version = 1;
            public WriteBlockHandler WriteBlock;
        }

        [DllImport(Pdfium)]
        public static extern void FPDF_InitLibrary();

        [DllImport(Pdfium)]
        public static extern IntPtr FPDF_LoadMemDocument(IntPtr data, int size, string password);

        [DllImport(Pdfium)]
        public static extern uint FPDF_GetLastError();

        [DllImport(Pdfium)]
        public static extern void FPDF_CloseDocument(IntPtr document);

        [DllImport(Pdfium)]
        public static extern int FPDF_GetPageCount(IntPtr document);

        [DllImport(Pdfium)]
        public static extern int FPDF_GetPageSizeByIndex(IntPtr document, int index, out double width, out double height);

        [DllImport(Pdfium)]
        public static extern int FPDF_SaveAsCopy(IntPtr document, FileWrite fileWrite, uint flags);

        [DllImport(Pdfium)]
        public static extern IntPtr FPDF_LoadPage(IntPtr document, int index);

        [DllImport(Pdfium)]
        public static extern void FPDF_ClosePage(IntPtr page);

        [DllImport(Pdfium)]
        public static extern IntPtr FPDFBitmap_CreateEx(int width, int height, int format, IntPtr firstScan, int stride);

        [DllImport(Pdfium)]
        public static extern int FPDFBitmap_FillRect(IntPtr bitmap, int left, int top, int width, int height, uint color);

        [DllImport(Pdfium)]
        public static extern void FPDF_RenderPageBitmap(IntPtr bitmap, IntPtr page, int startX, int startY, int sizeX, int sizeY, int rotate, int flags);

        [DllImport(Pdfium)]
        public static extern void FPDFBitmap_Destroy(IntPtr bitmap);

        [DllImport(Pdfium)]
        public static extern IntPtr FPDFText_LoadPage(IntPtr page);

        [DllImport(Pdfium)]
        public static extern void FPDFText_ClosePage(IntPtr textPage);

        [DllImport(Pdfium)]
        public static extern int FPDFText_GetText(IntPtr textPage, int startIndex, int count, byte[] result);

        [DllImport(Pdfium)]
        public static extern IntPtr FPDFText_FindStart(IntPtr textPage, [MarshalAs(UnmanagedType.LPWStr)] string findWhat, UIntPtr flags, int startIndex);

        [DllImport(Pdfium)]
        public static extern int FPDFText_FindNext(IntPtr handle);

        [DllImport(Pdfium)]
        public static extern int FPDFText_GetSchResultIndex(IntPtr handle);

        [DllImport(Pdfium)]
        public static extern int FPDFText_GetSchCount(IntPtr handle);

        [DllImport(Pdfium)]
        public static extern void FPDFText_FindClose(IntPtr handle);
    }
}
