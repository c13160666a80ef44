using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace DALRINOR.Roadsoft.Shared.PCL
{
    /// <summary>
    /// A name that images are tagged with, compared by name. Tags holds the well-known ones.
    /// </summary>
    public class ImageTag : IEquatable<ImageTag>
    {
        public static class Tags
        {
            public static readonly ImageTag Module = new ImageTag("Module");
            public static readonly ImageTag Size16x16 = new ImageTag("16x16");
            public static readonly ImageTag Size32x32 = new ImageTag("32x32");
            public static readonly ImageTag Size48x48 = new ImageTag("48x48");
            public static readonly ImageTag Size64x64 = new ImageTag("64x64");
            public static readonly ImageTag Size128x128 = new ImageTag("128x128");

            public static class Actions
            {
                public static readonly ImageTag Add = new ImageTag("Add");
                public static readonly ImageTag Edit = new ImageTag("Edit");
            }
        }

        public ImageTag(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool Equals(ImageTag other)
        {
            return other != null && string.Equals(other.Name, Name, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ImageTag);
        }

        public override int GetHashCode()
        {
            return (Name ?? string.Empty).ToUpperInvariant().GetHashCode();
        }
    }

    /// <summary>
    /// An image with its tags. The image is read from its source each time it is asked for, so a
    /// source that changes (a module's user icon) is followed. The source may give an Image or the
    /// bytes of an image file.
    /// </summary>
    public class ImageItem
    {
        private readonly Func<object> _Source;

        public ImageItem(Func<object> source, IEnumerable<ImageTag> tags)
        {
            _Source = source;
            Tags = tags.ToList();
        }

        public IReadOnlyList<ImageTag> Tags { get; }

        public Image Image
        {
            get
            {
                switch (_Source())
                {
                    case Image image:
                        return image;
                    case Icon icon:
                        return icon.ToBitmap();
                    case byte[] bytes when bytes.Length > 0:
                        using (var stream = new MemoryStream(bytes))
                        {
                            return new Bitmap(Image.FromStream(stream));
                        }
                    default:
                        return new Bitmap(16, 16);
                }
            }
        }
    }

    /// <summary>
    /// The images of a layer, found by tags. An item matches when it carries every tag asked for;
    /// when none matches, the default item is used.
    /// </summary>
    public abstract class ImageProvider
    {
        private readonly List<ImageItem> _Items;
        private readonly ImageItem _Default;

        protected ImageProvider(List<ImageItem> items, ImageItem defaultItem)
        {
            _Items = items;
            _Default = defaultItem;
        }

        public Image GetImage(params ImageTag[] tags)
        {
            return (_Items.FirstOrDefault(item => tags.All(tag => item.Tags.Contains(tag))) ?? _Default).Image;
        }
    }
}
