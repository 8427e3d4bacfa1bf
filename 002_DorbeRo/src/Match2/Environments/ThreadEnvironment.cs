/*
 * Records the thread that constructs the instance, so later code can check whether it runs on that
 * same thread. AssertEnviromentThread throws ThreadException when called from any other thread.
 */
using System;
using System.Threading;

namespace Match2.Environments
{
    public class ThreadEnvironment
    {
        public ThreadEnvironment()
        {
            Thread = Thread.CurrentThread;
            Id = Thread.ManagedThreadId;
        }

        public int Id { get; private set; }

        public Thread Thread { get; private set; }

        public bool IsEnviromentThread
        {
            get
            {
                // Compares managed thread ids rather than Thread references.
                return Thread.CurrentThread.ManagedThreadId == Id;
            }
        }

        public void AssertEnviromentThread()
        {
            if (!IsEnviromentThread)
                throw new ThreadException();
        }
    }

    public class ThreadException : Exception
    {
        public ThreadException()
        {
            
        }
    }

}
