/*
 * Wraps an image source, either a stream or a file path, so the viewer control can be loaded later
 * by one LoadTo call that passes it to the matching LoadFile overload.
 */
using System.IO;
using Lannetra.Components.MultiImageViewer181.Internal;

namespace Lannetra.Components.MultiImageViewer181
{
    #region Loader

    internal class StreamLoader : IFileLoader
    {
        /// <summary>
        /// Kept as passed in; nothing here disposes or rewinds it.
        /// </summary>
        private readonly Stream _stream;

        public StreamLoader(Stream stream)
        {
            _stream = stream;
        }

        public void LoadTo(ImageViewerControl imageViewerControl)
        {
            imageViewerControl.LoadFile(_stream);
        }
    }

    internal class PathLoader : IFileLoader
    {
        private readonly string _path;

        public PathLoader(string path)
        {
            _path = path;
        }

        public void LoadTo(ImageViewerControl imageViewerControl)
        {
            imageViewerControl.LoadFile(_path);
        }
    }

    #endregion
}
