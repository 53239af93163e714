/*
 * Runs a timer thread that, about once per sleepInterval, posts registered messages to subscriber
 * modules, either periodically or once at an end time. Callers register through the Add overloads,
 * which all funnel into the eight-argument Add. That Add builds an entry and posts it to this
 * module as WM_HEARTBEAT_ADD rather than touching the list directly, and Del posts
 * WM_HEARTBEAT_DEL the same way. Execute calls GetMessages in a loop, then sleeps and posts
 * WM_HEARTBEAT to itself, so each tick arrives as a message. OnMessage handles all three ids, so
 * heartBeatList is only read or changed while a message is handled.
 */
using System;
using System.Collections;
using System.Threading;

namespace CyneTra
{
	public class OzHeartBeat : OzThreadModule
	{
		/// <summary>
		/// Message ids this module posts to itself: tick, register an entry, and remove an entry by
		/// Guid.
		/// </summary>
		public const int		WM_HEARTBEAT=			4050;
		public const int		WM_HEARTBEAT_ADD=		4051;
		public const int		WM_HEARTBEAT_DEL=		4052;

		/// <summary>
		/// One registration. Period Zero means a single post when EndTime passes; otherwise it
		/// posts every Period until EndTime, and a MaxRepeatNumber of 0 means no limit on the
		/// count.
		/// </summary>
		class HeartBeatEntry
		{
			/// <summary>
			/// Created with the entry and returned by Add so that Del can find it later.
			/// </summary>
			public readonly Guid Guid=				Guid.NewGuid();
			public bool AllowDuplicate;
			public DateTime RegTime;
			/// <summary>
			/// Starts equal to RegTime, so the first periodic post comes about one Period after
			/// registration.
			/// </summary>
			public DateTime LastBeat;
			public int RepeatNumber;
			public int MaxRepeatNumber;
			public OzThreadModule Subscriber;
			public int PostMessageId;
			public object PostMessageParam1;
			public object PostMessageParam2;
			public TimeSpan Period=					TimeSpan.Zero;
			public DateTime EndTime=				DateTime.MaxValue;
		}

		private readonly OzHeartbeatError myError;
		private readonly ArrayList heartBeatList;
		/// <summary>
		/// Length of the sleep between ticks; half of it is also the early-firing tolerance in
		/// ProcessHeartBeatList.
		/// </summary>
		private TimeSpan sleepInterval=			TimeSpan.FromMilliseconds(1000);

		public OzHeartBeat(OzLogger logger)
			:base("Heartbeat")
		{
			heartBeatList=						new ArrayList();
			myError=							new OzHeartbeatError(logger);
		}

		protected override void Execute()
		{
			// Cleared before the loop, which runs until Stopped is set.
			Stopped=							false;

			// Save first thread id
			lock(ThreadIdLock)
				FirstThreadCallingGetMessage=	Thread.CurrentThread.GetHashCode();

			// Signal thread started
			ModuleStarted.Set();
			// Each pass calls GetMessages, then sleeps and queues a WM_HEARTBEAT, so ticks are
			// spaced by sleepInterval plus the time spent in GetMessages.
			while(!Stopped)
			{
				// Wait for messages
				GetMessages();

				// Do "heartbeat"
				if(!Stopped)
				{
					Thread.Sleep(sleepInterval);
					PostMessage(this, WM_HEARTBEAT, null, null);
				}
			}

			// Signal thread stopped
			ModuleStopped.Set();
		}

		/// <summary>
		/// Walks every entry on a tick. Entries with no subscriber, with RepeatNumber at a non-zero
		/// MaxRepeatNumber, or with EndTime reached are collected and removed after the loop,
		/// because removing from an ArrayList during foreach makes the enumerator throw.
		/// </summary>
		private void ProcessHeartBeatList()
		{
			ArrayList expired=new ArrayList();
			
			foreach(HeartBeatEntry entry in heartBeatList)
			{
				// Taken once per entry, so entries later in the list see a slightly later time.
				DateTime now=					DateTime.Now;
				if(entry.Subscriber!=null)
				{
					if(entry.MaxRepeatNumber==0 || entry.RepeatNumber<entry.MaxRepeatNumber)
					{
						if(entry.EndTime>now)
						{
							// Fires when more than Period minus half a sleep interval has passed
							// since LastBeat. Example: Period 5 s, sleepInterval 1 s, LastBeat
							// 10:00:00.0, tick at 10:00:04.6. Then 10:00:04.6 - 5 s + 0.5 s =
							// 10:00:00.1, which is later than LastBeat, so it posts now instead of
							// waiting for the 10:00:05.6 tick.
							if(entry.Period!=TimeSpan.Zero && now-entry.Period+TimeSpan.FromTicks(sleepInterval.Ticks / 2)>entry.LastBeat)
								PostHeartBeat(entry, now);
								
						}
						else
						{
							// A one-shot entry posts once when its end time is reached, while a
							// periodic entry is dropped at its end time without a final post.
							if(entry.Period==TimeSpan.Zero)
								PostHeartBeat(entry, now);
							expired.Add(entry);
						}
					}
					else
						expired.Add(entry);
				}
				else
					expired.Add(entry);
			}

			// Remove all expired entries
			foreach(HeartBeatEntry entry in expired)
				heartBeatList.Remove(entry);
			expired.Clear();
		}

		/// <summary>
		/// Uses PostMessageIfNotInQueue unless AllowDuplicate is set. LastBeat becomes the tick
		/// time rather than the scheduled time, so lateness from slow ticks carries forward.
		/// RepeatNumber is only counted when a limit exists.
		/// </summary>
		void PostHeartBeat(HeartBeatEntry entry, DateTime now)
		{
			if(!entry.AllowDuplicate)
				entry.Subscriber.PostMessageIfNotInQueue(this, entry.PostMessageId, entry.PostMessageParam1, entry.PostMessageParam2);
			else
				entry.Subscriber.PostMessage(this, entry.PostMessageId, entry.PostMessageParam1, entry.PostMessageParam2);
			entry.LastBeat=					now;
			if(entry.MaxRepeatNumber!=0)
				entry.RepeatNumber+=1;
		}

		protected override void OnMessage(OzThreadMessage threadMessage)
		{
			switch(threadMessage.MessageId)
			{
				case WM_HEARTBEAT:
					ProcessHeartBeatList();
					break;
				case WM_HEARTBEAT_ADD:
					// MessageParam1 is the HeartBeatEntry built by Add. It is appended without a
					// duplicate check, but each entry has its own Guid.
					heartBeatList.Add(threadMessage.MessageParam1);
					break;
				case WM_HEARTBEAT_DEL:
					// A Guid that is not in the list is ignored: one never added, already expired,
					// or Guid.Empty from a refused Add.
					HeartBeatEntry heartBeatEntry=FindHeartBeatEntry((Guid)threadMessage.MessageParam1);
					if(heartBeatEntry!=null)
						heartBeatList.Remove(heartBeatEntry);
					break;
				default:
					base.OnMessage(threadMessage);
					break;
			}
		}

		private HeartBeatEntry FindHeartBeatEntry(Guid guid)
		{
			foreach(HeartBeatEntry entry in heartBeatList)
				if(entry.Guid==guid)
					return entry;
			return null;
		}

		public void Del(Guid guid)
		{
			PostMessage(this, WM_HEARTBEAT_DEL, guid, null);
		}

		/// <summary>
		/// All overloads end here. A negative period is reported and its absolute value used, so -5
		/// s runs as 5 s. A zero period with no end time is reported as a warning and refused with
		/// Guid.Empty, since such an entry would never post. The error reports call
		/// subscriber.ToString(), so those paths need a non-null subscriber; on the normal path a
		/// null subscriber is accepted and the entry is dropped at the first tick.
		/// </summary>
		public Guid Add(int postMessageId, object postMessageParam1, object postMessageParam2, bool allowDuplicate, TimeSpan period, int maxRepeatNumber, DateTime endTime, OzThreadModule subscriber)
		{
			HeartBeatEntry entry=			new HeartBeatEntry();
			entry.PostMessageId=			postMessageId;
			entry.PostMessageParam1=		postMessageParam1;
			entry.PostMessageParam2=		postMessageParam2;
			entry.AllowDuplicate=			allowDuplicate;
			if(period<TimeSpan.Zero)
			{
				myError.Report(OzHeartbeatError.HEARTBEAT_TIMESPAN_NEGATIVEERROR, "OBJECT", subscriber.ToString(), "VALUE", period.ToString());
				entry.Period=				-period;
			}
			else
				if(period==TimeSpan.Zero && endTime==DateTime.MaxValue)
				{
					myError.Report(OzHeartbeatError.WARN_HEARTBEAT_TIMESPAN_ZERO, "OBJECT", subscriber.ToString());
					return Guid.Empty;
				}
				else
					entry.Period=			period;
			entry.Subscriber=				subscriber;
			// A negative maxRepeatNumber fails the RepeatNumber check at once, so such an entry is
			// removed on the first tick without posting.
			entry.MaxRepeatNumber=			maxRepeatNumber;
			entry.EndTime=					endTime;
			entry.RegTime=					DateTime.Now;
			entry.LastBeat=					entry.RegTime;

			// The entry reaches heartBeatList only when this message is handled, so the Guid is
			// returned before the entry is active.
			PostMessage(this, WM_HEARTBEAT_ADD, entry, null);

			return entry.Guid;
		}

		//
		// Called with period
		//
		public Guid Add(int postMessageId, object postMessageParam1, object postMessageParam2, TimeSpan period, int maxRepeatNumber, OzThreadModule subscriber)
		{
			// Defaults used by the overloads: allowDuplicate false, maxRepeatNumber 0 (no limit),
			// endTime DateTime.MaxValue (no end), and TimeSpan.Zero when no period is given, which
			// makes a one-shot post at endTime.
			return Add(postMessageId, postMessageParam1, postMessageParam2, false, period, maxRepeatNumber, DateTime.MaxValue, subscriber);
		}

		public Guid Add(int postMessageId, object postMessageParam1, object postMessageParam2, int maxRepeatNumber, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, postMessageParam2, false, TimeSpan.Zero, maxRepeatNumber, endTime, subscriber);
		}

		public Guid Add(int postMessageId, object postMessageParam1, object postMessageParam2, TimeSpan period, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, postMessageParam2, false, period, 0, endTime, subscriber);
		}

		public Guid Add(int postMessageId, object postMessageParam1, object postMessageParam2, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, postMessageParam2, false, TimeSpan.Zero, 0, endTime, subscriber);
		}

		public Guid Add(int postMessageId, object postMessageParam1, object postMessageParam2, TimeSpan period, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, postMessageParam2, false, period, 0, DateTime.MaxValue, subscriber);
		}

		//
		// Called without postMessageParam2 with period
		//
		public Guid Add(int postMessageId, object postMessageParam1, TimeSpan period, int maxRepeatNumber, DateTime endTime, OzThreadModule subscriber)
		{
			// Overloads without postMessageParam2 pass null for it, and those without any
			// parameter pass null for both.
			return Add(postMessageId, postMessageParam1, null, false, period, maxRepeatNumber, endTime, subscriber);
		}

		public Guid Add(int postMessageId, object postMessageParam1, int maxRepeatNumber, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, null, false, TimeSpan.Zero, maxRepeatNumber, endTime, subscriber);
		}

		public Guid Add(int postMessageId, object postMessageParam1, TimeSpan period, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, null, false, period, 0, endTime, subscriber);
		}

		public Guid Add(int postMessageId, object postMessageParam1, TimeSpan period, int maxRepeatNumber, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, null, false, period, maxRepeatNumber, DateTime.MaxValue, subscriber);
		}

		public Guid Add(int postMessageId, object postMessageParam1, TimeSpan period, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, null, false, period, 0, DateTime.MaxValue, subscriber);
		}

		public Guid Add(int postMessageId, object postMessageParam1, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, null, false, TimeSpan.Zero, 0, endTime, subscriber);
		}

		//
		// Called without postMessageParam
		//
		public Guid Add(int postMessageId, TimeSpan period, int maxRepeatNumber, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, null, null, false, period, maxRepeatNumber, endTime, subscriber);
		}

		public Guid Add(int postMessageId, int maxRepeatNumber, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, null, null, false, TimeSpan.Zero, maxRepeatNumber, endTime, subscriber);
		}

		public Guid Add(int postMessageId, TimeSpan period, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, null, null, false, period, 0, endTime, subscriber);
		}

		public Guid Add(int postMessageId, TimeSpan period, int maxRepeatNumber, OzThreadModule subscriber)
		{
			return Add(postMessageId, null, null, false, period, maxRepeatNumber, DateTime.MaxValue, subscriber);
		}

		public Guid Add(int postMessageId, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, null, null, false, TimeSpan.Zero, 0, endTime, subscriber);
		}

		public Guid Add(int postMessageId, TimeSpan period, OzThreadModule subscriber)
		{
			return Add(postMessageId, null, null, false, period, 0, DateTime.MaxValue, subscriber);
		}

		//
		// Called with allowDuplicate and period
		//
		public Guid Add(int postMessageId, object postMessageParam1, object postMessageParam2, bool allowDuplicate, TimeSpan period, int maxRepeatNumber, OzThreadModule subscriber)
		{
			// Overloads that take allowDuplicate pass it through unchanged; their other defaults
			// match the ones above.
			return Add(postMessageId, postMessageParam1, postMessageParam2, allowDuplicate, period, maxRepeatNumber, DateTime.MaxValue, subscriber);
		}

		public Guid Add(int postMessageId, object postMessageParam1, object postMessageParam2, bool allowDuplicate, int maxRepeatNumber, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, postMessageParam2, allowDuplicate, TimeSpan.Zero, maxRepeatNumber, endTime, subscriber);
		}

		public Guid Add(int postMessageId, object postMessageParam1, object postMessageParam2, bool allowDuplicate, TimeSpan period, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, postMessageParam2, allowDuplicate, period, 0, endTime, subscriber);
		}
		//
		// Called with allowDuplicate without period
		//
		public Guid Add(int postMessageId, object postMessageParam1, object postMessageParam2, bool allowDuplicate, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, postMessageParam2, allowDuplicate, TimeSpan.Zero, 0, endTime, subscriber);
		}

		public Guid Add(int postMessageId, object postMessageParam1, object postMessageParam2, bool allowDuplicate, TimeSpan period, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, postMessageParam2, allowDuplicate, period, 0, DateTime.MaxValue, subscriber);
		}
		//
		// Called without postMessageParam2 and with period and allowDuplicate
		//
		public Guid Add(int postMessageId, object postMessageParam1, bool allowDuplicate, TimeSpan period, int maxRepeatNumber, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, null, allowDuplicate, period, maxRepeatNumber, endTime, subscriber);
		}

		public Guid Add(int postMessageId, object postMessageParam1, bool allowDuplicate, int maxRepeatNumber, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, null, allowDuplicate, TimeSpan.Zero, maxRepeatNumber, endTime, subscriber);
		}

		public Guid Add(int postMessageId, object postMessageParam1, bool allowDuplicate, TimeSpan period, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, null, allowDuplicate, period, 0, endTime, subscriber);
		}

		public Guid Add(int postMessageId, object postMessageParam1, bool allowDuplicate, TimeSpan period, int maxRepeatNumber, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, null, allowDuplicate, period, maxRepeatNumber, DateTime.MaxValue, subscriber);
		}

		public Guid Add(int postMessageId, object postMessageParam1, bool allowDuplicate, TimeSpan period, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, null, allowDuplicate, period, 0, DateTime.MaxValue, subscriber);
		}

		public Guid Add(int postMessageId, object postMessageParam1, bool allowDuplicate, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, postMessageParam1, null, allowDuplicate, TimeSpan.Zero, 0, endTime, subscriber);
		}

		//
		// Called without postMessageParam and with period, and allowDuplicate
		//
		public Guid Add(int postMessageId, bool allowDuplicate, TimeSpan period, int maxRepeatNumber, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, null, null, allowDuplicate, period, maxRepeatNumber, endTime, subscriber);
		}

		public Guid Add(int postMessageId, bool allowDuplicate, int maxRepeatNumber, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, null, null, allowDuplicate, TimeSpan.Zero, maxRepeatNumber, endTime, subscriber);
		}

		public Guid Add(int postMessageId, bool allowDuplicate, TimeSpan period, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, null, null, allowDuplicate, period, 0, endTime, subscriber);
		}

		public Guid Add(int postMessageId, bool allowDuplicate, TimeSpan period, int maxRepeatNumber, OzThreadModule subscriber)
		{
			return Add(postMessageId, null, null, allowDuplicate, period, maxRepeatNumber, DateTime.MaxValue, subscriber);
		}

		public Guid Add(int postMessageId, bool allowDuplicate, DateTime endTime, OzThreadModule subscriber)
		{
			return Add(postMessageId, null, null, allowDuplicate, TimeSpan.Zero, 0, endTime, subscriber);
		}

		public Guid Add(int postMessageId, bool allowDuplicate, TimeSpan period, OzThreadModule subscriber)
		{
			// With a zero period and no endTime, this form is refused by the core Add with
			// Guid.Empty.
			return Add(postMessageId, null, null, allowDuplicate, period, 0, DateTime.MaxValue, subscriber);
		}
	}
}
