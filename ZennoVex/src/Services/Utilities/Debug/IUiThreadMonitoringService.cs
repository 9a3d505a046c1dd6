/*
 * Declares UI thread checks: a throwing check plus PostIfNecessary overloads for an async
 * Func<Task> and for a plain Action.
 */
using System;
using System.Threading.Tasks;

namespace ZennoVex.Services.Utilities.Debug
{
    public interface IUiThreadMonitoringService
    {
        void ThrowIfNecessary();

        Task PostIfNecessary(Func<Task> funcToExecute);

        void PostIfNecessary(Action funcToExecute);
    }
}
