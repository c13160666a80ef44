using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Roadsoft LDC")]
[assembly: AssemblyDescription("Roadsoft Laptop Data Collector")]
[assembly: AssemblyCompany("VELVATEC")]
[assembly: AssemblyProduct("Roadsoft LDC")]
[assembly: AssemblyCopyright("Copyright © VELVATEC 2026")]
[assembly: ComVisible(false)]
[assembly: Guid("30f199b0-2dc3-4de2-9ef3-4bc6016e5f7a")]
[assembly: AssemblyVersion("2026.3.0.0")]
[assembly: AssemblyFileVersion("2026.3.0.0")]

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("LDC.Tests")]
