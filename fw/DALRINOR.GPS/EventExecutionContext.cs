using System.Threading;

namespace DALRINOR.GPS
{
    /// <summary>
    /// Queues work behind the event being handled: on the synchronization context of the calling
    /// thread (the UI message loop for GPS events raised there), or on the thread pool when the
    /// thread has none.
    /// </summary>
    public static class EventExecutionContext
    {
        public static void Post(SendOrPostCallback callback, object state)
        {
            (SynchronizationContext.Current ?? new SynchronizationContext()).Post(callback, state);
        }
    }
}
