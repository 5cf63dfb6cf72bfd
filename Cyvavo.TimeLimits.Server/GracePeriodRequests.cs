using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.Server {
	/// <summary>
	/// The out-of-time sign-ins recorded so far. Add returns a new collection and leaves this one
	/// as it was.
	/// </summary>
	public class GracePeriodRequests {
		private readonly List<KeyValuePair<SecurityIdentifier, DateTime>> signIns = new List<KeyValuePair<SecurityIdentifier, DateTime>> ();

		public GracePeriodRequests Add (SecurityIdentifier user, DateTime signIn) {
			var result = new GracePeriodRequests ();
			result.signIns.AddRange (signIns);
			result.signIns.Add (new KeyValuePair<SecurityIdentifier, DateTime> (user, signIn));
			return result;
		}

		/// <summary>
		/// The user's sign-ins from start to end, both included.
		/// </summary>
		public int Total (SecurityIdentifier user, DateTime start, DateTime end) {
			return signIns.FindAll (i => i.Key == user && i.Value >= start && i.Value <= end).Count;
		}
	}
}
