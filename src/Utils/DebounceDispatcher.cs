using System;
using System.Windows.Threading;

namespace SelveNex.Utils
{
    /// <summary>
    /// Implements a version of a Dispatcher Timer that provides a Debounce and Throttle operation. Wraps standard
    /// Dispatcher Timer.
    ///
    /// Debounce: Resets after an interval debouncing it until the interval elapsed again.
    /// Throttle: Fires only after a defined interval.
    ///
    /// Debounce usage example:
    ///  the idea here is that a change will typically be immediately followed
    ///  by a request to update some other aspect of a control's data.
    ///  For example you might bind the TextChanged or ValueChanged event
    ///  of a text box or other input control in XAML:.
    ///
    /// Usage examples:
    /// DebounceDispatcher throttle =  new DebounceDispatcher();
    /// private void TextSearchText_TextChanged(object sender, EventArgs e)
    /// {
    ///    throttle.Throttle(800, (parm) =&gt;
    ///    {
    ///        Model.AdapterInstance.LoadCustomerList(TextSearchText.Text);
    ///    });
    ///}
    /// </summary>
    public class DebounceDispatcher
    {
        private DispatcherTimer timer;
        /// <summary>
        /// Starting a year in the past makes the first Throttle call see the full interval as
        /// already elapsed.
        /// </summary>
        private DateTime timerStarted { get; set; } = DateTime.UtcNow.AddYears(-1);

        /// <summary>
        /// Debounce an event by resetting the event timeout every time the event is
        /// called. Used to regulate events that fire too often.
        /// </summary>
        /// <param name="interval">Timeout in Milliseconds</param>
        /// <param name="action">Action<object> to fire when debounced event fires</param>
        /// <param name="param">optional parameter</param>
        /// <param name="priority">optional priority for the dispatcher</param>
        /// <param name="disp">optional dispatcher. If not passed or null CurrentDispatcher is used.</param>
        public void Debounce(int interval, Action<object> action, object param = null,
            DispatcherPriority priority = DispatcherPriority.ApplicationIdle, Dispatcher disp = null)
        {
            // kill pending timer and pending ticks
            timer?.Stop();
            timer = null;

            if (disp == null)
                disp = Dispatcher.CurrentDispatcher;

            // timer is recreated for each event and effectively
            // resets the timeout. Action only fires after timeout has fully
            // elapsed without other events firing in between
            timer = new DispatcherTimer(TimeSpan.FromMilliseconds(interval), priority, (s, e) =>
            {
                // A tick queued before Stop can still arrive; the null check keeps such a stale
                // tick from running the action twice.
                if (timer == null)
                    return;

                timer?.Stop();
                timer = null;
                // The timer is cleared before the action runs, so the action may itself call
                // Debounce or Throttle again.
                action.Invoke(param);
            }, disp);

            timer.Start();
        }

        /// <summary>
        /// This method throttles events by allowing the method calls to occur every 'interval' milliseconds.
        /// Useful for events that fire too often.
        /// </summary>
        /// <param name="interval">Interval in Milliseconds</param>
        /// <param name="action">Action<object> to fire when the throttled event fires</param>
        /// <param name="param">optional parameter</param>
        /// <param name="priority">optional priority for the dispatcher</param>
        /// <param name="disp">optional dispatcher. If not passed or null CurrentDispatcher is used.</param>
        public void Throttle(int interval, Action<object> action, object param = null,
            DispatcherPriority priority = DispatcherPriority.ApplicationIdle, Dispatcher disp = null)
        {
            // kill pending timer and pending ticks
            timer?.Stop();
            timer = null;

            if (disp == null)
                disp = Dispatcher.CurrentDispatcher;

            // figure out how much time is remaining until the current interval passed
            var curTime = DateTime.UtcNow;
            // Within an interval that an earlier call started, only its remainder is waited; e.g.
            // interval 800 and 300 ms since that call gives a 500 ms timer. Else this call starts
            // a new interval.
            if (curTime.Subtract(timerStarted).TotalMilliseconds < interval)
                interval = interval - (int) curTime.Subtract(timerStarted).TotalMilliseconds;
            else
                timerStarted = curTime;

            // timer is recreated for each event, so the action fires once at the
            // end of the interval, with the last event's param
            timer = new DispatcherTimer(TimeSpan.FromMilliseconds(interval), priority, (s, e) =>
            {
                if (timer == null)
                    return;

                timer?.Stop();
                timer = null;
                action.Invoke(param);
            }, disp);

            timer.Start();
        }
    }
}
