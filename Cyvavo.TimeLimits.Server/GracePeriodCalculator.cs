/*
 * Chooses a sign-in grace period that shrinks as a user who is out of time signs in repeatedly
 * within the past hour.
 */
using System;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.Server {
	public class GracePeriodCalculator: IGracePeriodCalculator {
		public static TimeSpan RelevantHistory = TimeSpan.FromHours(1);

		private GracePeriodRequests requests = new GracePeriodRequests();

		public void RecordSignIn (SecurityIdentifier user, DateTime signIn, bool isOutOfTime) {
			if (user == null) throw new ArgumentNullException();

			if (!isOutOfTime) {
				GracePeriod =  TimeSpan.FromSeconds (45);
				return;
			}

			requests = requests.Add (user, signIn);
			// Counts this user's requests in the hour ending at signIn, after this one is added.
			// For example, a count of 3 gives 15 seconds and a count of 5 gives 5 seconds.
			int count = requests.Total (user, signIn - RelevantHistory, signIn);
			switch (count) {
				case 1: GracePeriod =  TimeSpan.FromSeconds (30); break;
				case 2: case 3: GracePeriod =  TimeSpan.FromSeconds (15); break;
				default: GracePeriod =  TimeSpan.FromSeconds (5); break;
			}
		}
		
		public TimeSpan GracePeriod { get; private set; }
	}
}
