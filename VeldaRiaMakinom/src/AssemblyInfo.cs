using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Makinom")]
[assembly: AssemblyDescription("Makinom - the Unity editor extension for 2D games!")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Example Studio")]
[assembly: AssemblyProduct("Makinom.Publisher")]
[assembly: AssemblyCopyright("Copyright © 2018 Example Studio")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
