using System.Reflection;

[assembly: System.Reflection.AssemblyTitle("VELVATEC_LDC_Sign")]
[assembly: System.Reflection.AssemblyVersion("2026.0.0.0")]
