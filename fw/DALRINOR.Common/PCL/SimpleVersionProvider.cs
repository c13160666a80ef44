using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DALRINOR.Common.PCL;

namespace DALRINOR.Common
{
    public static class SimpleVersionProvider
    {
        /// <summary>The assembly and every assembly it references, each once, with their versions.</summary>
        public static List<VersionInfo> GetAllAssemblyInfo(Assembly assembly)
        {
            return new[] { assembly.GetName() }.Concat(assembly.GetReferencedAssemblies())
                .GroupBy(name => name.FullName)
                .Select(group => new VersionInfo(group.First()))
                .ToList();
        }
    }
}
