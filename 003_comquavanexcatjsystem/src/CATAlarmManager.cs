/*
 * Runs delayed callbacks for listeners, with one manager for the server side and one for the
 * client side, chosen by getInstance. create puts each alarm into a waiting queue that is kept
 * sorted. A single alarm thread sleeps until the earliest alarm is due, then moves its listener
 * onto a working stack. Four worker threads take listeners from that stack and call alarm() on
 * them. Used Alarm objects go back to a pool so create can reuse them, and stopAllThreads stops
 * and joins every thread of both managers.
 */
using com.ms.vjsharp.lang;
using java.lang;
using java.util;

namespace com.quavanex.catjsystem {

    public class CATAlarmManager {
        private java.util.Vector waitingQueue;
        private java.util.Stack alarmStack;
        private java.util.Stack workingStack;
        /// <summary>
        /// Shared by both managers; counts each InterruptedException that their waits and joins
        /// catch and otherwise ignore.
        /// </summary>
        private static int _nbInterrupted = 0;
        private static CATAlarmManager _clientAlarmManager = null;
        private static CATAlarmManager _serverAlarmManager = null;
        private AlarmThread alarmThread;
        /// <summary>
        /// Number of worker threads, so up to four listeners can run their alarm() at the same
        /// time.
        /// </summary>
        private const int NBWORKING = 4;
        private AlarmWorker[] workers;

        public static void stopAllThreads() {
            if (_clientAlarmManager != null) _clientAlarmManager.cleanup();
            if (_serverAlarmManager != null) _serverAlarmManager.cleanup();
        }

        /// <summary>
        /// The stopping flags are set before notifyAll, so threads blocked in wait see them as soon
        /// as they wake, and only then are they joined.
        /// </summary>
        private void cleanup() {
            // On tue le thread d'alarme
            alarmThread.stopProcessing();
            // On tue les threads de travail
            for (int i = 0; i < NBWORKING; i++) workers[i].stopProcessing();
            lock (waitingQueue) {
                ObjectImpl.notifyAll(waitingQueue);
                // Once a queue field is null, any later lock on it throws; the threads catch that
                // and end, as in getWork and AlarmThread.run.
                waitingQueue = null;
            }
            lock (workingStack) {
                ObjectImpl.notifyAll(workingStack);
                workingStack = null;
            }
            try {
                alarmThread.join();
            } catch (java.lang.InterruptedException) {
                _nbInterrupted++;
            }
            for (int i = 0; i < NBWORKING; i++) {
                try {
                    workers[i].join();
                } catch (java.lang.InterruptedException) {
                    _nbInterrupted++;
                }
            }
        }

        private CATAlarmManager() {
            waitingQueue = new java.util.Vector();
            alarmStack = new java.util.Stack();
            workingStack = new java.util.Stack();
            workers = new AlarmWorker[NBWORKING];
            alarmThread = new AlarmThread(this);
            alarmThread.setName("CATAlarmManager");
            // Daemon threads do not keep the JVM running once the other threads have ended.
            alarmThread.setDaemon(true);
            alarmThread.setPriority(Thread.MAX_PRIORITY);
            alarmThread.start();
            for (int i = 0; i < NBWORKING; i++) {
                workers[i] = new AlarmWorker(this);
                workers[i].setName("CATAlarmWorker_"+i);
                workers[i].setDaemon(true);
                workers[i].start();
            }
        }

        /// <summary>
        /// Blocks until a listener is on the working stack, then pops it from the top; returns null
        /// if an exception other than an empty stack ends the loop, for example after cleanup
        /// nulled the stack.
        /// </summary>
        private CATIAlarmListener getWork() {
            try {
                while (true) {
                    lock (workingStack) {
                        try {
                            CATIAlarmListener ra = (CATIAlarmListener)workingStack.pop();
                            return ra;
                        } catch (EmptyStackException) {
                            try {
                                ObjectImpl.wait(workingStack);
                            } catch (java.lang.InterruptedException) {
                                _nbInterrupted++;
                            }
                        }
                    }
                }
            } catch (System.Exception t) {
				Throwable tt = ThrowableWrapper.wrapThrowable(t);
                return null;
            }
        }

        /// <summary>
        /// Creates the manager lazily on the first call for its side, which also starts its five
        /// threads.
        /// </summary>
        public static CATAlarmManager getInstance() {
            if (CATUtilities.isInServer()) {
                if (_serverAlarmManager == null) _serverAlarmManager = new CATAlarmManager();
                return _serverAlarmManager;
            }
            if (_clientAlarmManager == null) _clientAlarmManager = new CATAlarmManager();
            return _clientAlarmManager;
        }

        /// <summary>
        /// Calls iListener.alarm() once, on a worker thread, iDelay milliseconds from now.
        /// </summary>
        public virtual void create(long iDelay, CATIAlarmListener iListener) {
            Alarm alarm = null;
            // Alarms that went off are given back to alarmStack by the alarm thread, for reuse.
            lock (alarmStack) {
                if (!alarmStack.isEmpty()) alarm = (Alarm)alarmStack.pop();
            }
            if (alarm == null) alarm = new Alarm();
            alarm.expirationTime = java.lang.System.currentTimeMillis()+iDelay;
            alarm.client = iListener;
            lock (waitingQueue) {
                // Keeps the queue sorted with the latest expiration first: the new alarm goes
                // before the first one due at the same time or earlier, so equal times fire in
                // the order they were created.
                int i = 0;
                while (i < waitingQueue.size() && ((Alarm)waitingQueue.elementAt(i)).expirationTime > alarm.expirationTime) i++;
                waitingQueue.insertElementAt(alarm, i);
                // Wakes the alarm thread so that it waits for the new next alarm.
                ObjectImpl.notifyAll(waitingQueue);
            }
        }

		/// <summary>
		/// Pooled record that links a due time in milliseconds to the listener to call.
		/// </summary>
		public class Alarm
		{
            public long expirationTime;
            public CATIAlarmListener client;
        }

		public class AlarmThread : Thread
		{
            private bool stopping = false;
			
			private CATAlarmManager _manager;
			
			public virtual void stopProcessing()
			{
				stopping = true;
            }

			public override void run()
			{
				try
				{
					while (true)
					{
						object o = null;
						lock (_manager.waitingQueue)
						{
							// A wait here can also end on a notify or an interrupt; the loop then
							// waits again while the queue is still empty.
							while (!stopping && _manager.waitingQueue.isEmpty())
							{
								try
								{
									ObjectImpl.wait(_manager.waitingQueue);
								}
								catch (java.lang.InterruptedException)
								{
									_nbInterrupted++;
								}
							}
							
							if (stopping)
							{
								break;
							}
							
							// The queue is sorted with the latest alarm first, so the last element
							// is the next one due; with expirations 300, 200, 100 the index 2
							// holds 100.
							int idx = _manager.waitingQueue.size()-1;
							o = (Alarm) _manager.waitingQueue.elementAt(idx);
							long l = ((Alarm) o).expirationTime-java.lang.System.currentTimeMillis();
							if (l <= 0L)
								_manager.waitingQueue.removeElementAt(idx);
							else
							{
								o = null;
								try
								{
									// Sleeps at most until that alarm is due; a notify from create
									// wakes it early, and the loop then checks again whichever
									// alarm is now last.
									ObjectImpl.wait(_manager.waitingQueue, l);
								}
								catch (java.lang.InterruptedException)
								{
									_nbInterrupted++;
								}
							}
						}
						if (o != null)
						{
							lock (_manager.workingStack)
							{
								// Inserting at index 0 while getWork pops from the top runs
								// listeners in the order they fired: A then B gives [B, A], so A
								// is popped first.
								_manager.workingStack.insertElementAt(((Alarm) o).client, 0);
								ObjectImpl.notifyAll(_manager.workingStack);
							}
							((Alarm) o).client = null;
							_manager.alarmStack.push(o);
						}
					}
				}
				catch (System.Exception e)
				{
					// Reached on any exception, including a lock on a queue that cleanup set to
					// null; the thread prints its name and ends.
					Throwable t;
					t = ThrowableWrapper.wrapThrowable(e);
					java.lang.System.@out.println("Thread "+Thread.currentThread().getName()+" terminated");
				}
            }

			public AlarmThread(CATAlarmManager iManager)
			{
				this._manager = iManager;
            }
        }

		public class AlarmWorker : Thread
		{
            private CATAlarmManager _manager;
            private bool stopping = false;
			
			public virtual void stopProcessing()
			{
				stopping = true;
            }

			public override void run()
			{
				while (true)
				{
					// Checked both before and after getWork, so a listener handed out during
					// shutdown is not run.
					if (stopping)
					{
						return ;
					}
					CATIAlarmListener work = _manager.getWork();
					
					if (work != null && !stopping)
					{
						try
						{
							// An exception from a listener is printed, and the worker goes on with
							// the next one.
							work.alarm();
						}
						catch (System.Exception e)
						{
							Throwable t;
							t = ThrowableWrapper.wrapThrowable(e);
							t.printStackTrace();
						}
					}
				}
            }

			public AlarmWorker(CATAlarmManager iManager)
			{
				this._manager = iManager;
            }
        }
    }

}
