// Stand-in for the PdfiumViewer library, which no package registry here serves: a scrolling
// control that shows a document's pages one below the other, rendered by PDFium.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PdfiumViewer
{
    public class PdfRenderer : ScrollableControl
    {
        private const int PageMargin = 4;
        private readonly List<Rectangle> _pageBounds = new List<Rectangle>();
        private readonly Dictionary<int, Image> _pageImages = new Dictionary<int, Image>();
        private PdfDocument _document;
        private PdfViewerZoomMode _zoomMode;
        private double _zoom = 1;
        private int _rotation;
        private int _page;
        private int _pageScrollTop = -1;

        public PdfRenderer()
        {
            AutoScroll = true;
            BackColor = Color.Gray;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// What a page is fitted to; Zoom then scales that fit.
        /// </summary>
        public PdfViewerZoomMode ZoomMode
        {
            get { return _zoomMode; }
            set
            {
                _zoomMode = value;
                UpdatePages();
            }
        }

        public double Zoom
        {
            get { return _zoom; }
            set
            {
                _zoom = value;
                UpdatePages();
            }
        }

        /// <summary>
        /// Quarter turns clockwise of every shown page, 0 to 3.
        /// </summary>
        protected int Rotation
        {
            get { return _rotation; }
            set
            {
                _rotation = value;
                UpdatePages();
            }
        }

        /// <summary>
        /// Get: the zero-based page in the middle of the view. Set: scrolls that page to the top.
        /// </summary>
        public int Page
        {
            get
            {
                var top = -AutoScrollPosition.Y;
                // While the view stays where the last set put it, that page is the one in view,
                // even when the last pages cannot scroll up to the top.
                if (_pageBounds.Count == 0 || top == _pageScrollTop)
                    return _page;
                var middle = top + ClientSize.Height / 2;
                var page = 0;
                while (page < _pageBounds.Count - 1 && _pageBounds[page + 1].Top <= middle)
                    page++;
                return page;
            }
            set
            {
                if (_pageBounds.Count == 0)
                    return;
                _page = Math.Max(0, Math.Min(value, _pageBounds.Count - 1));
                AutoScrollPosition = new Point(-AutoScrollPosition.X, _pageBounds[_page].Top - PageMargin);
                _pageScrollTop = -AutoScrollPosition.Y;
                Invalidate();
            }
        }

        public void Load(PdfDocument document)
        {
            _document = document;
            _page = 0;
            UpdatePages();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdatePages();
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var offset = AutoScrollPosition;
            var width = Math.Max(ClientSize.Width, AutoScrollMinSize.Width);
            for (var i = 0; i < _pageBounds.Count; i++)
            {
                var page = _pageBounds[i];
                var bounds = new Rectangle(offset.X + (width - page.Width) / 2, offset.Y + page.Top, page.Width, page.Height);
                if (!bounds.IntersectsWith(e.ClipRectangle))
                    continue;
                Image image;
                if (!_pageImages.TryGetValue(i, out image))
                    _pageImages[i] = image = _document.Render(i, page.Width, page.Height, _rotation, NativeMethods.FPDF_ANNOT);
                e.Graphics.DrawImageUnscaled(image, bounds.Location);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ClearPageImages();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays the pages out again for the zoom, zoom mode, rotation and size, keeping the page in view.
        /// </summary>
        private void UpdatePages()
        {
            var page = Page;
            ClearPageImages();
            _pageBounds.Clear();
            if (_document != null)
            {
                var top = PageMargin;
                var width = 0;
                foreach (var pageSize in _document.PageSizes)
                {
                    var size = GetPageSize(pageSize);
                    _pageBounds.Add(new Rectangle(new Point(0, top), size));
                    top += size.Height + PageMargin;
                    width = Math.Max(width, size.Width);
                }
                AutoScrollMinSize = new Size(width + 2 * PageMargin, top);
            }
            Page = page;
            Invalidate();
        }

        private Size GetPageSize(SizeF pageSize)
        {
            var turned = _rotation % 2 == 0 ? pageSize : new SizeF(pageSize.Height, pageSize.Width);
            var fit = _zoomMode == PdfViewerZoomMode.FitHeight
                ? (ClientSize.Height - 2 * PageMargin) / turned.Height
                : (ClientSize.Width - 2 * PageMargin) / turned.Width;
            var scale = Math.Max(fit, 0) * _zoom;
            return new Size(Math.Max((int)(turned.Width * scale), 1), Math.Max((int)(turned.Height * scale), 1));
        }

        private void ClearPageImages()
        {
            foreach (var image in _pageImages.Values)
                image.Dispose();
            _pageImages.Clear();
        }
    }
}
