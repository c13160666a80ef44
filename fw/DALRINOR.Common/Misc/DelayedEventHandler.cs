using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace DALRINOR.Common
{
    /// <summary>
    /// Runs an action once a delay has passed, per owner and key: a burst of events (scrolling, typing) schedules one
    /// action, and <see cref="DelayedEvent(object, string, bool)"/> tells whether one is still pending.
    /// </summary>
    public static class DelayedEventHandler
    {
        private sealed class Pending
        {
            public Timer Timer;
            public int DelayMillisecs;
        }

        private static readonly Dictionary<Tuple<object, string>, Pending> _Pending = new Dictionary<Tuple<object, string>, Pending>();

        /// <summary>
        /// Whether an action is pending for the owner and key; with <paramref name="postpone"/> a pending action's delay
        /// starts again from now.
        /// </summary>
        public static bool DelayedEvent(object owner, string key, bool postpone = false)
        {
            lock (_Pending)
            {
                if (!_Pending.TryGetValue(Tuple.Create(owner, key), out var pending))
                    return false;
                if (postpone)
                    pending.Timer.Change(pending.DelayMillisecs, Timeout.Infinite);
                return true;
            }
        }

        /// <summary>
        /// Runs <paramref name="action"/> after <paramref name="delayMillisecs"/> on the owner's thread when the owner is
        /// a control (otherwise on a pool thread). An action already pending for the key is replaced unless
        /// <paramref name="replacePending"/> is false, in which case nothing is scheduled and false is returned.
        /// </summary>
        public static bool DelayedEvent(object owner, string key, int delayMillisecs, Action action, bool replacePending = true)
        {
            return Schedule(owner, key, delayMillisecs, action, replacePending, run =>
            {
                if (owner is ISynchronizeInvoke invoker && invoker.InvokeRequired)
                {
                    try
                    {
                        invoker.BeginInvoke(run, null);
                    }
                    catch (Exception e) when (e is InvalidOperationException || e is ObjectDisposedException)
                    {
                    }
                }
                else
                {
                    run();
                }
            });
        }

        /// <summary>As above, but the action is posted to <paramref name="context"/> (usually the UI thread's).</summary>
        public static bool DelayedEvent(object owner, string key, SynchronizationContext context, int delayMillisecs, Action action, bool replacePending = true)
        {
            if (context == null)
                return DelayedEvent(owner, key, delayMillisecs, action, replacePending);
            return Schedule(owner, key, delayMillisecs, action, replacePending, run => context.Post(_ => run(), null));
        }

        private static bool Schedule(object owner, string key, int delayMillisecs, Action action, bool replacePending, Action<Action> dispatch)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            var id = Tuple.Create(owner, key);
            lock (_Pending)
            {
                if (_Pending.TryGetValue(id, out var existing))
                {
                    if (!replacePending)
                        return false;
                    existing.Timer.Dispose();
                    _Pending.Remove(id);
                }
                var pending = new Pending { DelayMillisecs = delayMillisecs };
                pending.Timer = new Timer(_ =>
                {
                    lock (_Pending)
                    {
                        if (!_Pending.TryGetValue(id, out var current) || current != pending)
                            return;
                        _Pending.Remove(id);
                        pending.Timer.Dispose();
                    }
                    dispatch(action);
                }, null, Timeout.Infinite, Timeout.Infinite);
                _Pending.Add(id, pending);
                pending.Timer.Change(delayMillisecs, Timeout.Infinite);
                return true;
            }
        }
    }
}
