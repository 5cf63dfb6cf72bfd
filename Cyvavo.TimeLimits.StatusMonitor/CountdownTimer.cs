/*
 * Counts down from a start time and raises Tick once the remaining time crosses each registered
 * threshold. Thresholds are added while stopped and are kept sorted ascending. Start arms one
 * Windows Forms timer per threshold below the start time, passing a shared container to the
 * factory. A stopwatch backs TimeLeft, and Stop disposes that container.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyvavo.TimeLimits.StatusMonitor
{
	public class CountdownTimer<TTickArgs, TTimerFactory> : ICountdownTimer<TTickArgs>, IDisposable
		where TTickArgs : CountdownTickEventArgs
		where TTimerFactory: ITimerFactory, new()
	{
		SortedList<TimeSpan, TTickArgs> ticks = new SortedList<TimeSpan, TTickArgs>();
		Stopwatch stopwatch = new Stopwatch();
		TimeSpan? countdownFrom = null;

		IContainer components = new Container();
		TTimerFactory timerFactory = new TTimerFactory();

		#region Public methods

		public void Start(TimeSpan timeLeft)
		{
			if(timeLeft < TimeSpan.Zero)
			{
				throw new ArgumentOutOfRangeException("timeLeft");
			}
			
			// Stopping first drops timers from a previous run, so thresholds are not armed twice.
			Stop();
			
			this.countdownFrom = timeLeft;
			
			// Zero and MaxValue are kept as fixed values: no stopwatch runs, no timers are armed,
			// and TimeLeft reports them unchanged.
			if(timeLeft != TimeSpan.MaxValue && timeLeft != TimeSpan.Zero)
			{
				stopwatch.Reset();
				stopwatch.Start();
				
				foreach(KeyValuePair<TimeSpan, TTickArgs> pair in ticks)
				{
				    if(pair.Key != TimeSpan.MaxValue)
				    {
				    	// The interval is the wait until the remaining time reaches the threshold.
				    	// Starting at 45 minutes, a 30-minute threshold fires after 15 minutes
				    	// (900000 ms); thresholds at or above the start are skipped.
				    	TimeSpan diff = (timeLeft - pair.Key);
				    	if(diff > TimeSpan.Zero)
				    	{
				    		Timer timer = this.timerFactory.CreateTimer(this.components);
				    		timer.Interval = (int)diff.TotalMilliseconds;
				    		timer.Tag = pair.Value;
				    		timer.Tick += new EventHandler(Internal_Tick);
				    		timer.Start();
				    	}
				    }
				}
			}
		}

		public void Stop()
		{
			if(this.countdownFrom.HasValue)
			{
				// The stopwatch runs only after a finite, nonzero Start, the only case in which
				// timers are created.
				if(stopwatch.IsRunning)
				{
					stopwatch.Stop();
					Dispose(true);
				}
				
				this.countdownFrom = null;
			}
		}
		
		public TTickArgs FindRecentTick(TimeSpan timeLeft)
		{
			// Keys ascend, so this returns the smallest threshold not below timeLeft: with
			// thresholds of 15 and 30 minutes, 20 minutes left gives the 30-minute tick. It
			// returns null if timeLeft exceeds every key.
			foreach(KeyValuePair<TimeSpan, TTickArgs> pair in ticks)
			{
				if(timeLeft <= pair.Key)
				{
					return pair.Value;
				}
			}
			return null;
		}

        #endregion

        #region Public properties

        public TimeSpan? TimeLeft
        {
        	get
        	{
        		if(this.countdownFrom == null || countdownFrom.Value == TimeSpan.Zero || countdownFrom.Value == TimeSpan.MaxValue)
        		{
        			return this.countdownFrom;
        		}
        		else
        		{
        			TimeSpan timeLeft = (this.countdownFrom.Value - stopwatch.Elapsed);
        			if(timeLeft <= TimeSpan.Zero)
        			{
        				return TimeSpan.Zero;
        			}
        			else
        			{
        				return timeLeft;
        			}
        		}
        	}
        }

		public event EventHandler<TTickArgs> Tick;

		public TTimerFactory TimerFactory	{ get { return this.timerFactory; } }

		#endregion
		
		#region Public methods

		public void AddTick(TTickArgs tick)
		{
			if(tick == null)
			{
				throw new ArgumentNullException("tick");
			}
			
			if(this.countdownFrom.HasValue)
			{
				throw new InvalidOperationException("Can not call AddTick while the timer is running; call Stop first.");
			}

			// SortedList.Add throws ArgumentException for a second tick with the same TimeLeft.
			ticks.Add(tick.TimeLeft, tick);
		}

		#endregion
		
		#region Protected handlers
		
		protected virtual void OnTick(TTickArgs e)
		{
			EventHandler<TTickArgs> handler = this.Tick;
			if(handler != null)
			{
				handler(this, e);
			}
		}
		
		#endregion

		#region Private methods
		
		private void Internal_Tick(object sender, EventArgs e)
		{
			Timer timer = (Timer)sender;
			// Disposing the timer before raising the event makes each timer fire only once.
			timer.Dispose();
			
			OnTick((TTickArgs)timer.Tag);
		}

		#endregion

		#region Implementation of IDisposable

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
		}

		#endregion
	}
}
