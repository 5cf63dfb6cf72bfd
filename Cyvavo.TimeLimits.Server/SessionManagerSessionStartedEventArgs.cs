/*
 * Event data that carries the security identifier of the user whose session has started.
 */
using System;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.Server {
	public class SessionManagerSessionStartedEventArgs: EventArgs {
		public SessionManagerSessionStartedEventArgs (SecurityIdentifier currentUser) { CurrentUser = currentUser; }

		public SecurityIdentifier CurrentUser { get; private set; }
	}
}
