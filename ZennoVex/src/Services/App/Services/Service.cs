/*
 * Base for app services, with wrappers that surround work with progress started and finished
 * notifications. RunAsync moves the work to the thread pool, tracks any exception and returns
 * default instead of throwing. The Task-returning Run overloads start the work on the caller's
 * thread, leave exceptions in the returned task and finish progress when it completes.
 * Run(Func<T>) runs synchronously and swallows errors like RunAsync.
 */
using System;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Services;
using ZennoVex.Services.Api.Core.WebService;
using ZennoVex.Services.Utilities.Progress;
using Xamarin.Forms;
using Splat;

namespace ZennoVex.Services.App.Services
{
    internal abstract class Service : IService
    {
        #region DI services

        protected IProgressService ProgressService => Splat.Locator.Current.GetService<IProgressService>();
        protected IWebService WebService => Splat.Locator.Current.GetService<IWebService>();

        #endregion
        protected async Task<T> RunAsync<T>(Func<Task<T>> action)
        {
            try
            {
                ProgressService.OnProgressStarted();
                // On failure control falls through to return default(T), so a caller cannot tell
                // an error from a real null or zero result.
                return await Task.Run(async () => await action());
            }
            catch (Exception e)
            {
                e.TrackError();
            }
            finally
            {
                ProgressService.OnProgressFinished();
            }

            return default(T);
        }

        protected async Task RunAsync(Func<Task> action)
        {
            try
            {
                ProgressService.OnProgressStarted();
                await Task.Run(async () => await action());
            }
            catch (Exception e)
            {
                e.TrackError();
            }
            finally
            {
                ProgressService.OnProgressFinished();
            }
        }

        protected Task<T> Run<T>(Func<Task<T>> action)
        {
            ProgressService.OnProgressStarted();
            var task = action();
            // ContinueWith without options fires on success, fault or cancellation alike; the
            // original task, not the continuation, is returned, so callers still observe its
            // result or exception.
            task.ContinueWith(result =>
            {
                ProgressService.OnProgressFinished();
            });
            return task;
        }
        
        protected Task Run(Func<Task> action)
        {
            ProgressService.OnProgressStarted();
            var task = action();
            task.ContinueWith(result =>
            {
                ProgressService.OnProgressFinished();
            });
            return task;
        }
        protected T Run<T>(Func<T> action)
        {
            try
            {
                ProgressService.OnProgressStarted();
                return action();
            }
            catch (Exception e)
            {
                e.TrackError();
            }
            finally
            {
                ProgressService.OnProgressFinished();
            }

            return default(T);
        }
    }
}
