using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace VideoOS.Diagnostics.Tool.MVVM.Common
{
    /// <summary>
    /// Class to run an action a certain time after a Defer command.
    /// A subsequent Defer command that is issued during the delay time slot
    /// will delay further by the specified time. This is similar to a watchdog functionality
    /// however releasing resources after usage.
    /// Example: Start a timer that will fire after 500ms..
    /// <code>
    /// A = DeferredAction.Create(() => Messagebox.show("Did Someone type something?"));
    /// A.Defer(TimeSpan.FromMilliseconds(500));
    /// </code>
    /// </summary>
    public class DeferredAction : IDisposable
    {
        /// <summary>
        /// Creates timer (initially not started)
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static DeferredAction Create(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            return new DeferredAction(action);
        }
        /// <summary>
        /// Constructor where action is the action to run when timer expires.
        /// </summary>
        /// <param name="action"></param>
        private DeferredAction(Action action)
        {
            _timer = new Timer(
                (parameter) =>
                {
                    // The timer fires on a thread-pool thread. Invoke marshals the action onto the
                    // UI dispatcher and blocks until it finishes. This needs Application.Current
                    // to be non-null.
                    Application.Current.Dispatcher.Invoke(action);
                }
                );
        }
        /// <summary>
        /// Defer command that can/should be issued multiple times within a time slot to postpone the time when the
        /// timer will expire (until delay time for latest defer).
        /// </summary>
        /// <param name="delay"></param>
        public void Defer(TimeSpan delay)
        {
            // A period of -1 ms makes the timer one-shot. Each call restarts the due time, so only
            // the last Defer counts.
            _timer.Change(delay, TimeSpan.FromMilliseconds(-1));
        }
        /// <summary>
        /// Release resources after use.
        /// </summary>
        public void Dispose()
        {
            // Calling Defer after Dispose throws a NullReferenceException because _timer has been
            // set to null.
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        private Timer _timer;
    }
}
