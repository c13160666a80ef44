/*
 * Menu categories; Undefined is first, so it is the zero default.
 */
namespace VELVATEC.Roadsoft.LDC.Core
{
    public enum MenuType { Undefined, File,  Tools,  Settings, Help, Root, Foo, MapContext, Module }
}
