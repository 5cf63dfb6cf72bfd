/*
 * Thread-safe first-in, first-out handoff. Dequeue blocks on the queue's monitor until Enqueue
 * adds an item and pulses one waiting consumer.
 */
using System.Collections.Generic;
using System.Threading;

namespace Cyvavo.TimeLimits.Server {
	public class BlockingQueue<T> {
		private readonly Queue<T> queue = new Queue<T> ();

		private int count;

		public T Dequeue () {
			lock (queue) {
				while (count <= 0) Monitor.Wait (queue);
				count--;
				return queue.Dequeue ();
			}
		}

		public void Enqueue (T data) {
			lock (queue) {
				queue.Enqueue(data);
				count++;
				Monitor.Pulse(queue);
			}
		}
	}
}
