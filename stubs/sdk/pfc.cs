// Stand-in for the SDK's pfc library types: the component only passes pointers to them and
// reads the 32-bit layout its own helpers name, so each is an opaque block of that size.
using System.Runtime.InteropServices;

namespace pfc
{
	[StructLayout(LayoutKind.Sequential, Size = 20)] public struct at { }
	[StructLayout(LayoutKind.Sequential, Size = 12)] public struct au { }
	[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ar { }
	[StructLayout(LayoutKind.Sequential, Size = 16)] public struct bd { }
	[StructLayout(LayoutKind.Sequential, Size = 12)] public struct be { }
	[StructLayout(LayoutKind.Sequential, Size = 12)] public struct bf { }
	[StructLayout(LayoutKind.Sequential, Size = 16)] public struct bg { }
	[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ca { }
	[StructLayout(LayoutKind.Sequential, Size = 12)] public struct cd { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] public struct string_base { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] public struct sort_callback { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] public struct reorder_callback { }
	[StructLayout(LayoutKind.Sequential, Size = 32)] public struct format_uint { }
	[StructLayout(LayoutKind.Sequential, Size = 12)] public struct exception_overflow { }
	[StructLayout(LayoutKind.Sequential, Size = 12)] public struct exception_bug_check { }

	namespace stringcvt
	{
		[StructLayout(LayoutKind.Sequential, Size = 12)] public struct av { }
		[StructLayout(LayoutKind.Sequential, Size = 12)] public struct bk { }
	}
}
