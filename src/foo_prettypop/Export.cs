using System;

namespace foo_prettypop
{
	/// <summary>
	/// The component's export: the player calls it once after loading the assembly, handing its
	/// foobar2000_api, and gets the client (a foobar2000_client_impl*).
	/// </summary>
	public static class ComponentExport
	{
		public static unsafe IntPtr foobar2000_get_interface(IntPtr p_api)
		{
			return (IntPtr)Module1.CreateClient((foobar2000_api*)p_api);
		}
	}
}
