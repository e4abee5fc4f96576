using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Lannetra.Components.MultiImageViewer181.Internal
{
    /// <summary>
    /// A viewer that MultiImageViewerControl shows one file in. The viewers are found through MEF
    /// by extension; each adds its own toolbar items through ItemFactories.
    /// </summary>
    public abstract class ImageViewerControl : UserControl
    {
        /// <summary>
        /// The zoom range of the zoom combo, 10 % to 400 %.
        /// </summary>
        public const float MinimumZoom = 0.1f;
        public const float MaximumZoom = 4.0f;

        /// <summary>
        /// Raised from outside, by the rotation buttons, once the image is turned.
        /// </summary>
        public EventHandler ImageRotated;

        private readonly List<ToolStripItemFactory> _itemFactories = new List<ToolStripItemFactory>();

        protected List<ToolStripItemFactory> ItemFactories
        {
            get { return _itemFactories; }
        }

        /// <summary>
        /// Set when the owner of MultiImageViewerControl has handled the toolbar click, so the
        /// viewer's own toolbar items skip it.
        /// </summary>
        public bool ClickEventHandledByOwner { get; set; }

        public abstract int NumPages { get; }

        /// <summary>
        /// Zero-based.
        /// </summary>
        public abstract int CurrentPage { get; set; }

        /// <summary>
        /// 1 is 100 %.
        /// </summary>
        public abstract float Zoom { get; set; }

        public abstract bool HasPages { get; }

        public abstract ScrollEventHandler ViewerOnScroll { get; set; }

        public bool CanMoveNext
        {
            get { return CurrentPage < NumPages - 1; }
        }

        public bool CanMovePrevious
        {
            get { return CurrentPage > 0; }
        }

        public bool CanZoomIn
        {
            get { return Zoom < MaximumZoom; }
        }

        public bool CanZoomOut
        {
            get { return Zoom > MinimumZoom; }
        }

        /// <summary>
        /// A new set of items from every factory, for the toolbar to add after its own.
        /// </summary>
        public ToolStripItem[] GetExtraToolStripItems()
        {
            return ItemFactories.SelectMany(factory => factory.Create()).ToArray();
        }

        public abstract void LoadFile(string path);

        public abstract void LoadFile(Stream stream);

        public abstract void SetMouseWheelHandler(MouseEventHandler mouseWheelHandler);

        public abstract void Print();

        /// <summary>
        /// A viewer that is not valid is passed over for its extensions.
        /// </summary>
        public abstract bool ViewerIsValid();

        public abstract void RotateLeft();

        public abstract void RotateRight();

        public abstract void Flip();

        public abstract void ZoomToWidth();

        public abstract void ZoomToFit();

        public abstract void SaveFile();

        public abstract void Find(string text);
    }
}
