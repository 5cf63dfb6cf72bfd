/*
 * Tracks the earliest recorded time of use. The value is loaded from the persister at construction
 * and saved again only when none exists yet or a new reading is earlier.
 */
using System;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Server {
	public class FirstUseMonitor: IFirstUseMonitor {
		protected internal readonly IPersister<DateTime?> registry;
		protected internal readonly IClock clock;
		private DateTime? firstUse = null;
		
		public FirstUseMonitor (IClock clock, IPersister<DateTime?> registry) {
			if (clock == null) throw new ArgumentNullException ("clock");
			if (registry == null) throw new ArgumentNullException ("registry");
			this.registry = registry;
			this.clock = clock;
			firstUse = registry.Open ();
		}

		public void RecordFirstUse () {
			var now = clock.UtcNow;
			// If the clock is moved backwards, the stored value still drops to the earlier time,
			// and later times never replace it.
			if (!firstUse.HasValue || (now < firstUse.Value)) {
				firstUse = now;
				registry.Save (firstUse);
			}
		}

		public DateTime? GetFirstUse () {
			return firstUse;
		}
	}
}
