using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace Solterix.Outlook
{
    /// <summary>
    /// Holds the synchronization context and invoker of the main thread.
    /// </summary>
    public class SynchronizationHelper
    {
        public static SynchronizationHelper Current { get; private set; } = new SynchronizationHelper();

        public SynchronizationContext SynchronizationContext { get; private set; }

        public ISynchronizeInvoke SynchronizeInvoke { get; private set; }

        /// <summary>
        /// Captures the given context and invoker, or those of the calling thread where null is given.
        /// </summary>
        public static void Initialize(SynchronizationContext? synchronizationContext, ISynchronizeInvoke? synchronizeInvoke)
        {
            if (synchronizeInvoke == null)
            {
                var control = new Control();
                control.CreateControl();
                synchronizeInvoke = control;
            }

            Current = new SynchronizationHelper
            {
                SynchronizationContext = synchronizationContext ?? SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext(),
                SynchronizeInvoke = synchronizeInvoke
            };
        }
    }
}
