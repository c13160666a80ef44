/*
 * Supplies the icon set for the custom point module. One static list holds tagged image items,
 * each pairing a deferred image source with size, action and "Custom" tags. Add and edit icons in
 * five sizes come from field initialisers, and the static constructor then appends the shared
 * stormwater delete, help and map items. Every instance passes this same list and a module-tagged
 * default to the ImageProvider base. The map layer reaches the icons through this class.
 */
using System.Collections.Generic;
using System.Linq;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Custom.OM.PCL.Properties;


namespace DALRINOR.Roadsoft.Custom.OM.PCL
{
    using DALRINOR.Roadsoft.Stormwater.OM.PCL;

    public sealed class CustomPointImageProvider : ImageProvider
    {
        /// <summary>
        /// Default item, tagged only as the module icon, used by the base alongside the list.
        /// </summary>
        private static ImageItem _Default = new ImageItem(() => Resources.DefaultIcon, new[] { ImageTag.Tags.Module });

        /// <summary>
        /// Add icons use the point module type's UserIcon when it is non-null and non-empty,
        /// otherwise a built-in image. Only 16x16 uses add16; 32, 48, 64 and 128 all fall back to
        /// add32. The lambdas defer reading UserIcon until the delegate runs, so a changed UserIcon
        /// is picked up on later calls.
        /// </summary>
        private static readonly List<ImageItem> _Bag = new List<ImageItem>
        {
            new ImageItem(() => App.CustomPoint.DBContext.CustomPoint.RoadsoftModuleType.UserIcon  != null && App.CustomPoint.DBContext.CustomPoint.RoadsoftModuleType.UserIcon.Any() ? App.CustomPoint.DBContext.CustomPoint.RoadsoftModuleType.UserIcon :  Resources.add16, new[] { ImageTag.Tags.Size16x16, ImageTag.Tags.Actions.Add , new ImageTag("Custom") }),
            new ImageItem(() => App.CustomPoint.DBContext.CustomPoint.RoadsoftModuleType.UserIcon  != null && App.CustomPoint.DBContext.CustomPoint.RoadsoftModuleType.UserIcon.Any() ? App.CustomPoint.DBContext.CustomPoint.RoadsoftModuleType.UserIcon :  Resources.add32, new[] { ImageTag.Tags.Size32x32, ImageTag.Tags.Actions.Add, new ImageTag("Custom") }),
            new ImageItem(() =>  App.CustomPoint.DBContext.CustomPoint.RoadsoftModuleType.UserIcon  != null && App.CustomPoint.DBContext.CustomPoint.RoadsoftModuleType.UserIcon.Any() ? App.CustomPoint.DBContext.CustomPoint.RoadsoftModuleType.UserIcon :  Resources.add32, new[] { ImageTag.Tags.Size48x48, ImageTag.Tags.Actions.Add, new ImageTag("Custom") }),
            new ImageItem(() =>  App.CustomPoint.DBContext.CustomPoint.RoadsoftModuleType.UserIcon  != null && App.CustomPoint.DBContext.CustomPoint.RoadsoftModuleType.UserIcon.Any() ? App.CustomPoint.DBContext.CustomPoint.RoadsoftModuleType.UserIcon :  Resources.add32, new[] { ImageTag.Tags.Size64x64, ImageTag.Tags.Actions.Add, new ImageTag("Custom") }),
            new ImageItem(() =>  App.CustomPoint.DBContext.CustomPoint.RoadsoftModuleType.UserIcon  != null && App.CustomPoint.DBContext.CustomPoint.RoadsoftModuleType.UserIcon.Any() ? App.CustomPoint.DBContext.CustomPoint.RoadsoftModuleType.UserIcon :  Resources.add32, new[] { ImageTag.Tags.Size128x128, ImageTag.Tags.Actions.Add , new ImageTag("Custom")}),
            new ImageItem(() => Resources.edit, new[] {ImageTag.Tags.Size16x16,  ImageTag.Tags.Actions.Edit , new ImageTag("Custom")}),
            new ImageItem(() => Resources.edit, new[] {ImageTag.Tags.Size32x32,  ImageTag.Tags.Actions.Edit, new ImageTag("Custom")}),
            new ImageItem(() => Resources.edit, new[] {ImageTag.Tags.Size48x48,  ImageTag.Tags.Actions.Edit, new ImageTag("Custom")}),
            new ImageItem(() => Resources.edit, new[] {ImageTag.Tags.Size64x64,  ImageTag.Tags.Actions.Edit, new ImageTag("Custom")}),
            new ImageItem(() => Resources.edit, new[] {ImageTag.Tags.Size128x128,ImageTag.Tags.Actions.Edit, new ImageTag("Custom")})
        };

        //The strategy for any asset is to create one of these for each shared resource, and then add the special things.
        //That way we can be sure everything is in order.
        static CustomPointImageProvider()
        {
            // Runs once per type, after the field initialisers, so the shared items are always
            // appended after the ten add and edit entries. The list is static, so every instance
            // sees the appended items.
            _Bag.AddRange(StormwaterImageResources.Delete);
            _Bag.AddRange(StormwaterImageResources.Help);
            _Bag.AddRange(StormwaterImageResources.Map);
        }

        /// <summary>
        /// Stateless: each instance hands the base the same static list and default item.
        /// </summary>
        public CustomPointImageProvider()
            : base(_Bag, _Default)
        {
        }
    }
}
