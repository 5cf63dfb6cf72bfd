using System.Runtime.Remoting.Messaging;
using System.Security.Principal;
using System.Threading;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Server {
	/// <summary>
	/// The account calling the service. Windows' secured IPC channel puts the caller's identity on
	/// the thread; a channel that carries none (Mono's) brings the caller's account name in the
	/// logical call context instead, under AccountNameKey.
	/// </summary>
	public class ClientIdentity : IClientIdentity {
		public const string AccountNameKey = "TimesUpKidz.AccountName";

		public Account GetAccount () {
			var identity = Thread.CurrentPrincipal.Identity as WindowsIdentity;
			if (identity == null) {
				var name = CallContext.LogicalGetData (AccountNameKey) as string;
				if (name == null) return null;
				identity = new WindowsIdentity (name);
			}
			var isAdministrator = new WindowsPrincipal (identity).IsInRole (WindowsBuiltInRole.Administrator);
			return new Account (NetworkApi.LookupSecurityId (identity.Name), identity.Name, isAdministrator);
		}
	}
}
