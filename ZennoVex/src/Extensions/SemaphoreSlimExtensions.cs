using System.Threading;

namespace ZennoVex.Extensions
{
    public static class SemaphoreSlimExtensions
    {
        /// <summary>
        /// Releases the semaphore; a release beyond its maximum count is ignored.
        /// </summary>
        public static void SafeRelease(this SemaphoreSlim semaphore)
        {
            try
            {
                semaphore.Release();
            }
            catch (SemaphoreFullException)
            {
            }
        }
    }
}
