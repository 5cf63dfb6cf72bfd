using Microsoft.Win32;

namespace Cyvavo.TimeLimits.Server {
	/// <summary>
	/// How long Windows waits for a service to start: the ServicesPipeTimeout value, in
	/// milliseconds, 30000 when it is not set.
	/// </summary>
	public static class ServicesTimeout {
		const string key = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control";

		const string valueName = "ServicesPipeTimeout";

		public static int GetTimeout () {
			object value = Registry.GetValue (key, valueName, null);
			return value == null ? 30000 : (int)value;
		}

		public static void SetTimeout (int milliseconds) {
			Registry.SetValue (key, valueName, milliseconds, RegistryValueKind.DWord);
		}
	}
}
