/*
 * Keeps named first-in, first-out queues of objects that threads pass to each other. Senders
 * append with sendMessage, and readers either poll with getMessage or block in waitMessage until a
 * message arrives, the timeout passes or the queue is closed. A static table maps names to shared
 * queues. getQueue creates and registers a queue on first use, while newQueue builds one outside
 * the table until registerQueue adds it. Each queue's Vector is also the monitor that wait and
 * notifyAll use.
 */
using System;
using System.Collections;
namespace com.quavanex.catjsystem
{

	public class CATMessageQueue
	{
		private static CATTrace _trace = CATTrace.getTrace("com.quavanex.catjsystem.CATMessageQueue");
		private string _name;
		/// <summary>
		/// Pending messages in arrival order, and the monitor that waiters sleep on; close sets it
		/// to null.
		/// </summary>
		private java.util.Vector _queue;
		private static java.util.Hashtable _queues = new java.util.Hashtable();
		/// <summary>
		/// Milliseconds at construction or at the latest waitMessage call.
		/// </summary>
		public long lastPing;
		public static CATMessageQueue getQueue(string iName)
		{
			// Lookup and insert happen under one lock, so two callers asking for the same new name
			// get the same instance.
			lock (_queues)
			{
				CATMessageQueue queue;
				queue = (CATMessageQueue)_queues.get(iName);
				if (queue == null)
				{
					queue = new CATMessageQueue(iName);
					_queues.put(iName, queue);
				}
				return queue;
			}
		}
		public static CATMessageQueue newQueue(string iName)
		{
			return new CATMessageQueue(iName);
		}
		public virtual string getName()
		{
			return _name;
		}
		public virtual Object getMessage()
		{
			_trace.println("CATMessageQueue.getMessage " + _name);
			lock (_queue)
			{
				if (_queue.size() == 0)
					return null;
				Object message;
				// Taking element 0 makes the queue first in, first out.
				message = _queue.elementAt(0);
				_queue.removeElementAt(0);
				return message;
			}
		}
		public virtual Object getMessage(java.util.Vector iQueue, string iPath)
		{
			return getMessage();
		}
		/// <summary>
		/// waitMessage calls these hooks with its queue and path; here neither uses the path, and
		/// being virtual they may be overridden.
		/// </summary>
		public virtual bool isEmpty(java.util.Vector iQueue, string iPath)
		{
			return iQueue.isEmpty();
		}
		public virtual Object waitMessage(int iTimeOut)
		{
			return waitMessage(iTimeOut, null);
		}
		public virtual Object waitMessage(int iTimeOut, string iPath)
		{
			_trace.println("CATMessageQueue.waitMessage " + _name + " (" + iTimeOut + ") " + iPath);
			// Recorded on every call, before any waiting.
			lastPing = java.lang.System.currentTimeMillis();
			lock (_queue)
			{
				Object message;
				message = null;
				try
				{
					// A timeout of zero or less waits without limit.
					if (iTimeOut <= 0)
					{
						while (message == null)
						{
							if (isEmpty(_queue, iPath))
							{
								// Waiting releases the lock until sendMessage or close calls
								// notifyAll; the loop rechecks because another reader may have
								// taken the message first.
								com.ms.vjsharp.lang.ObjectImpl.wait(_queue, 0L);
								_trace.println("CATMessageQueue.waitMessage " + _name + " (End)");
								// close nulls the field, so a woken waiter returns null instead of
								// reading a closed queue.
								if (_queue == null)
									return null;
							}
							message = getMessage(_queue, iPath);
						}
					}
					else
					{
						long end, now = 0;
						// Example: a 500 ms timeout with a wake after 200 ms leaves 300 ms for the
						// next wait; once no time remains, waiting stops and one last read returns
						// null on an empty queue.
						end = java.lang.System.currentTimeMillis() + iTimeOut;
						bool waiting = true;
						while (waiting && message == null)
						{
							if (isEmpty(_queue, iPath))
							{
								now = java.lang.System.currentTimeMillis();
								if ((end - now) > 0)
								{
									com.ms.vjsharp.lang.ObjectImpl.wait(_queue, end - now);
									_trace.println("CATMessageQueue.waitMessage " + _name + " (End) " + (end - now));
									if (_queue == null)
										return null;
								}
								else
									waiting = false;
							}
							message = getMessage(_queue, iPath);
						}
					}
				}
				catch (java.lang.InterruptedException)
				{
					// An interrupted wait returns null, the same result as a timeout on an empty
					// queue.
					return null;
				}
				return message;
			}
		}
		public virtual void sendMessage(Object iMessage)
		{
			_trace.println("CATMessageQueue.sendMessage " + _name);
			lock (_queue)
			{
				_queue.addElement(iMessage);
				// Every waiter is woken; one takes the message and the rest wait again.
				com.ms.vjsharp.lang.ObjectImpl.notifyAll(_queue);
			}
		}
		public virtual void close()
		{
			lock (_queue)
			{
				// Waiters are woken before the field is nulled, so on waking they see the closed
				// state and return null.
				com.ms.vjsharp.lang.ObjectImpl.notifyAll(_queue);
				_queue = null;

				// Removing the name means a later getQueue with that name makes a fresh queue.
				lock (_queues)
				{
					_queues.remove(_name);
				}
			}
		}
		public static java.util.Vector listQueues()
		{
			// Returns null, not an empty Vector, when no queue is registered.
			if (_queues == null || _queues.size() == 0)
				return null;

			java.util.Vector result;
			result = new java.util.Vector();

			java.util.Enumeration elements;
			elements = _queues.elements();

			// The result is a new Vector, so the caller may change it without touching the
			// registry.
			for (int i = 0; i < _queues.size(); i++)
			{
				CATMessageQueue queue;
				queue = (CATMessageQueue)elements.nextElement();
				if (queue != null)
					result.addElement(queue);
			}

			return result;
		}
		public CATMessageQueue(string iName) : base()
		{
			_queue = new java.util.Vector();
			_name = iName;
			lastPing = java.lang.System.currentTimeMillis();
		}
		[com.ms.vjsharp.cor.JavaFlags(12)]
		public static void registerQueue(CATMessageQueue iQueue)
		{
			// Replaces any queue already registered under the same name.
			_queues.put(iQueue.getName(), iQueue);
		}

		[com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[com.ms.vjsharp.cor.JavaFlags(0x408005)]
		public virtual object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}

		[com.ms.vjsharp.cor.JavaFlags(0x408001)]
		public override string ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
	}
}
