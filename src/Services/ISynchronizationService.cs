using System;

namespace SelveNex.Services
{
    public interface ISynchronizationService
    {
        /// <summary>
        /// Executes an action on the main thread.
        /// </summary>
        void Invoke(Action action);
    }
}
