using System;
using System.Globalization;

namespace Lannetra.Components.MultiImageViewer181 {

    public class ValueZoomFactor : IZoom {
        public ValueZoomFactor(float factor)
        {
            Factor = factor;
        }

        /// <summary>
        /// 1 is 100 %.
        /// </summary>
        protected float Factor { get; set; }

        public virtual bool ApplyZoom(Internal.ImageViewerControl imageViewerControl)
        {
            imageViewerControl.Zoom = Factor;
            return true;
        }

        /// <summary>
        /// A whole percentage such as "150%", the form the zoom combo reads back.
        /// </summary>
        public override string ToString() => Math.Round(Factor * 100).ToString(CultureInfo.InvariantCulture) + "%";
    }
}
