using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Resources;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml.Serialization;

[assembly: AssemblyVersion("1.0.*")]
[assembly: AssemblyTitle("PrettyPop")]
[assembly: AssemblyDescription("Toolbar, right-click menu, album cover")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("QuavoTia")]
[assembly: AssemblyProduct("PrettyPop")]
[assembly: AssemblyCopyright("Copyright QuavoTia 2010")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyFileVersion("1.0.*")]
[assembly: CLSCompliant(true)]
[assembly: ComVisible(false)]
[assembly: NeutralResourcesLanguage("en-US")]
[assembly: ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
[module: UnverifiableCode]
