using System.Collections.Generic;
using System.Drawing;
using DALRINOR.Roadsoft.Shared.PCL;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL
{
    /// <summary>
    /// The images the utility modules share: delete, help and map, in every size. No images are
    /// shipped, so each is a blank placeholder of its size.
    /// </summary>
    public static class StormwaterImageResources
    {
        private static readonly ImageTag[] Sizes =
        {
            ImageTag.Tags.Size16x16, ImageTag.Tags.Size32x32, ImageTag.Tags.Size48x48, ImageTag.Tags.Size64x64, ImageTag.Tags.Size128x128
        };

        public static List<ImageItem> Delete { get; } = ForEverySize(new ImageTag("Delete"));
        public static List<ImageItem> Help { get; } = ForEverySize(new ImageTag("Help"));
        public static List<ImageItem> Map { get; } = ForEverySize(new ImageTag("Map"));

        /// <summary>
        /// The add and edit images of a module, tagged with its name, followed by the shared ones.
        /// </summary>
        internal static List<ImageItem> ModuleImages(string module)
        {
            var items = new List<ImageItem>();
            foreach (var size in Sizes)
            {
                items.Add(new ImageItem(() => Blank(size), new[] { size, ImageTag.Tags.Actions.Add, new ImageTag(module) }));
                items.Add(new ImageItem(() => Blank(size), new[] { size, ImageTag.Tags.Actions.Edit, new ImageTag(module) }));
            }
            items.AddRange(Delete);
            items.AddRange(Help);
            items.AddRange(Map);
            return items;
        }

        internal static ImageItem ModuleIcon => new ImageItem(() => new Bitmap(16, 16), new[] { ImageTag.Tags.Module });

        private static List<ImageItem> ForEverySize(ImageTag action)
        {
            var items = new List<ImageItem>();
            foreach (var size in Sizes)
                items.Add(new ImageItem(() => Blank(size), new[] { size, action }));
            return items;
        }

        private static Image Blank(ImageTag size)
        {
            var side = int.Parse(size.Name.Substring(0, size.Name.IndexOf('x')));
            return new Bitmap(side, side);
        }
    }
}
