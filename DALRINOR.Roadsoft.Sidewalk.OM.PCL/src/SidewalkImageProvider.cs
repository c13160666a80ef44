using System.Collections.Generic;
using System.Drawing;
using DALRINOR.Roadsoft.Shared.PCL;

namespace DALRINOR.Roadsoft.Sidewalk.OM.PCL
{
    public sealed class SidewalkImageProvider : ImageProvider
    {
        /// <summary>
        /// The module has no images of its own. The fallback is a blank 16×16 bitmap tagged as the
        /// module image.
        /// </summary>
        public SidewalkImageProvider() : base(new List<ImageItem>(), new ImageItem(() => new Bitmap(16, 16), new[] { ImageTag.Tags.Module }))
        {
        }
    }
}
