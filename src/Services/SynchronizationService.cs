using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

using Solterix.Outlook;

using Serilog;

namespace SelveNex.Services
{
    /// <summary>
    /// Runs work on the main thread, the one whose context SynchronizationHelper captured.
    /// </summary>
    public class SynchronizationService : ISynchronizationService
    {
        private static readonly ILogger _log = App.GetLogger<AddinModule>();

        private SynchronizationContext _synchronizationContext { get; }
        private ISynchronizeInvoke _synchronizeInvoke { get; }

        public SynchronizationService()
        {
            // Must run on the main thread so the captured context belongs to it.
            SynchronizationHelper.Initialize(null, null);

            _synchronizationContext = SynchronizationHelper.Current.SynchronizationContext;
            _synchronizeInvoke = SynchronizationHelper.Current.SynchronizeInvoke;
        }

        /// <summary>
        /// Schedules an async action to be executed on the main thread.
        /// </summary>
        public void RunAsync(Func<Task> action)
        {
            // Exceptions are logged and swallowed; callers never learn of a failure.
            Task.Run(async () =>
            {
                try
                {
                    // use synchronization context to execute the action on the main thread
                    SynchronizationContext.SetSynchronizationContext(_synchronizationContext);

                    // yield return to the current context (because it is empty) to force execution of the task on the main thread.
                    await Task.Delay(1);

                    await action();
                }
                catch (Exception ex)
                {
                    _log.Warning(ex, "Unhandled exception in RunAsync delegate. {Message}", ex.Message);
                }
            });
        }

        /// <summary>
        /// Schedules an action to be executed on the main thread.
        /// </summary>
        public void RunAsync(Action action)
        {
            Task.Run(async () =>
            {
                try
                {
                    // use synchronization context to execute the action on the main thread
                    SynchronizationContext.SetSynchronizationContext(_synchronizationContext);

                    // yield return to the current context (because it is empty) to force execution of the task on the main thread.
                    await Task.Delay(1);

                    action();
                }
                catch (Exception ex)
                {
                    _log.Warning(ex, "Unhandled exception in RunAsync delegate. {Message}", ex.Message);
                }
            });
        }

        /// <summary>
        /// Executes an action on the main thread.
        /// </summary>
        public void Invoke(Action action)
        {
            // check if we are on the main thread. if not, invoke the action on the main thread
            if (_synchronizeInvoke.InvokeRequired)
            {
                // Blocks the caller until the main thread has run the action.
                _synchronizeInvoke.Invoke(action, null!);
            }
            else
            {
                action();
            }
        }
    }
}
