using System;
using System.Runtime.Serialization;

namespace Cyvavo.TimeLimits.Server {
	/// <summary>
	/// The product key is on the list of revoked serials.
	/// </summary>
	[Serializable]
	public class RevokedLicenseException : Exception {
		public RevokedLicenseException () : base ("The product key has been revoked.") {
		}

		protected RevokedLicenseException (SerializationInfo info, StreamingContext context) : base (info, context) {
		}
	}
}
