/*
 * Supplies the icon set for the custom line module. It keeps one static list of tagged image
 * items, each pairing a deferred image source with size, action and "Custom" tags, plus a fallback
 * module icon. Field initialisers fill the list with add and edit icons in five sizes. The static
 * constructor then appends the shared stormwater delete, help and map items. Every instance hands
 * that same list and default item to the ImageProvider base.
 */
using System.Collections.Generic;
using System.Linq;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Custom.OM.PCL.Properties;


namespace DALRINOR.Roadsoft.Custom.OM.PCL
{
    using DALRINOR.Roadsoft.Stormwater.OM.PCL;

    public sealed class CustomLineImageProvider : ImageProvider
    {
        /// <summary>
        /// Fallback item tagged only as the module icon, passed to the base along with the list.
        /// </summary>
        private static ImageItem _Default = new ImageItem(() => Resources.DefaultIcon, new[] { ImageTag.Tags.Module });

        /// <summary>
        /// Each add icon prefers the module type's UserIcon and uses the built-in image only when
        /// UserIcon is null or empty. 16x16 falls back to add16, while 32, 48, 64 and 128 all reuse
        /// add32. Because each source is a lambda, UserIcon is read when the delegate is called,
        /// not when the list is built.
        /// </summary>
        private static readonly List<ImageItem> _Bag = new List<ImageItem>
        {
            new ImageItem(() => App.CustomLine.DBContext.CustomLine.RoadsoftModuleType.UserIcon  != null && App.CustomLine.DBContext.CustomLine.RoadsoftModuleType.UserIcon.Any() ? App.CustomLine.DBContext.CustomLine.RoadsoftModuleType.UserIcon :  Resources.add16, new[] { ImageTag.Tags.Size16x16, ImageTag.Tags.Actions.Add , new ImageTag("Custom") }),
            new ImageItem(() => App.CustomLine.DBContext.CustomLine.RoadsoftModuleType.UserIcon  != null && App.CustomLine.DBContext.CustomLine.RoadsoftModuleType.UserIcon.Any() ? App.CustomLine.DBContext.CustomLine.RoadsoftModuleType.UserIcon :  Resources.add32, new[] { ImageTag.Tags.Size32x32, ImageTag.Tags.Actions.Add, new ImageTag("Custom") }),
            new ImageItem(() =>  App.CustomLine.DBContext.CustomLine.RoadsoftModuleType.UserIcon  != null && App.CustomLine.DBContext.CustomLine.RoadsoftModuleType.UserIcon.Any() ? App.CustomLine.DBContext.CustomLine.RoadsoftModuleType.UserIcon :  Resources.add32, new[] { ImageTag.Tags.Size48x48, ImageTag.Tags.Actions.Add, new ImageTag("Custom") }),
            new ImageItem(() =>  App.CustomLine.DBContext.CustomLine.RoadsoftModuleType.UserIcon  != null && App.CustomLine.DBContext.CustomLine.RoadsoftModuleType.UserIcon.Any() ? App.CustomLine.DBContext.CustomLine.RoadsoftModuleType.UserIcon :  Resources.add32, new[] { ImageTag.Tags.Size64x64, ImageTag.Tags.Actions.Add, new ImageTag("Custom") }),
            new ImageItem(() =>  App.CustomLine.DBContext.CustomLine.RoadsoftModuleType.UserIcon  != null && App.CustomLine.DBContext.CustomLine.RoadsoftModuleType.UserIcon.Any() ? App.CustomLine.DBContext.CustomLine.RoadsoftModuleType.UserIcon :  Resources.add32, new[] { ImageTag.Tags.Size128x128, ImageTag.Tags.Actions.Add , new ImageTag("Custom")}),
            new ImageItem(() => Resources.edit, new[] {ImageTag.Tags.Size16x16,  ImageTag.Tags.Actions.Edit , new ImageTag("Custom")}),
            new ImageItem(() => Resources.edit, new[] {ImageTag.Tags.Size32x32,  ImageTag.Tags.Actions.Edit, new ImageTag("Custom")}),
            new ImageItem(() => Resources.edit, new[] {ImageTag.Tags.Size48x48,  ImageTag.Tags.Actions.Edit, new ImageTag("Custom")}),
            new ImageItem(() => Resources.edit, new[] {ImageTag.Tags.Size64x64,  ImageTag.Tags.Actions.Edit, new ImageTag("Custom")}),
            new ImageItem(() => Resources.edit, new[] {ImageTag.Tags.Size128x128,ImageTag.Tags.Actions.Edit, new ImageTag("Custom")})
        };

        //The strategy for any asset is to create one of these for each shared resource, and then add the special things.
        //That way we can be sure everything is in order.
        static CustomLineImageProvider()
        {
            // Runs once, after the field initialisers, so the ten add and edit items always come
            // before the shared ones. Because the list is static, these appends are seen by every
            // instance.
            _Bag.AddRange(StormwaterImageResources.Delete);
            _Bag.AddRange(StormwaterImageResources.Help);
            _Bag.AddRange(StormwaterImageResources.Map);
        }

        /// <summary>
        /// Holds no per-instance state: each instance passes the same static list and default item
        /// to the base.
        /// </summary>
        public CustomLineImageProvider()
            : base(_Bag, _Default)
        {
        }
    }
}
