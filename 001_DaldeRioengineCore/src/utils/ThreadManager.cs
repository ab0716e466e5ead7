/*
 * Creates threads without starting them; the caller starts the returned thread. Those made with
 * waitForThread are recorded so waitForThreads can join every one still alive, newest first.
 */
using System.Threading;
using System.Collections.Generic;

namespace DaldeRio.engineCore.utils
{
    public class ThreadManager
    {
        private static List<ManagedThread> threads = new List<ManagedThread>();

        public static Thread newThread(ThreadStart start, bool waitForThread = true)
        {
            ManagedThread mT = new ManagedThread(start, waitForThread);
            if (waitForThread)
                threads.Add(mT);
            return mT.thread;
        }

        /// <summary>
        /// The list is never cleared, so finished threads stay in it and are skipped by IsAlive, as
        /// are unstarted ones.
        /// </summary>
        public static void waitForThreads()
        {
            int i = threads.Count;
            while ((--i) >= 0)
            {
                if (threads[i].thread != null && threads[i].thread.IsAlive)
                    threads[i].thread.Join();
            }
        }
    }

    public class ManagedThread
    {
        public Thread thread;
        public bool waitForThread = true;

        public ManagedThread(ThreadStart start, bool wait)
        {
            thread = new Thread(start);
            waitForThread = wait;
        }
    }
}
