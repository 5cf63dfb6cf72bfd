using System;
using System.Collections.Generic;

namespace Cyvavo.TimeLimits.Server {
	/// <summary>
	/// Holds one instance per type, registered before it is resolved.
	/// </summary>
	public class DependencyResolver {
		private readonly Dictionary<Type, object> instances = new Dictionary<Type, object> ();

		public void Register<T> (T instance) {
			instances [typeof (T)] = instance;
		}

		public T Resolve<T> () {
			return (T)instances [typeof (T)];
		}

		/// <summary>
		/// Disposes every registered instance that can be, ignoring their failures.
		/// </summary>
		public void TryDisposeEach () {
			foreach (var instance in instances.Values) {
				try {
					var disposable = instance as IDisposable;
					if (disposable != null) disposable.Dispose ();
				}
				catch (Exception) {
				}
			}
		}
	}
}
