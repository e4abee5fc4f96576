using System.Globalization;
using Lannetra.Components.MultiImageViewer181.Internal;

namespace Lannetra.Components.MultiImageViewer181
{
    /// <summary>
    /// A page of the page combo. The number is 1-based, as shown; the viewer's CurrentPage is
    /// zero-based.
    /// </summary>
    public class Page
    {
        private readonly int _number;
        private readonly ImageViewerControl _imageViewerControl;

        public Page(int number, ImageViewerControl imageViewerControl)
        {
            _number = number;
            _imageViewerControl = imageViewerControl;
        }

        public void GoToPage()
        {
            _imageViewerControl.CurrentPage = _number - 1;
        }

        public override string ToString()
        {
            return _number.ToString(CultureInfo.InvariantCulture);
        }
    }
}
