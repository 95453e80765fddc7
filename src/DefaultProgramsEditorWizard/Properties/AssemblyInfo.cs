using System.Reflection;
using System.Runtime.InteropServices;

// Application.ProductVersion, Application.LocalUserAppDataPath (company\product\version) and the
// settings key under HKCU\Software\<company>\<product> come from these attributes.
[assembly: AssemblyTitle("Default Programs Editor")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Example Software")]
[assembly: AssemblyProduct("Default Programs Editor")]
[assembly: AssemblyCopyright("")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
