/*
 * Races a task against a delay and throws TimeoutException if the delay finishes first.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage300.Extensions
{
    public static class TaskExtensionMethods
    {
        public static async Task<TResult> TimeoutAfter<TResult>(this Task<TResult> task, TimeSpan timeout, string errorMessgae = null)
        {
            using (var timeoutCancellationTokenSource = new CancellationTokenSource())
            {
                if (await Task.WhenAny(task, Task.Delay(timeout, timeoutCancellationTokenSource.Token)) == task)
                {
                    // Stops the pending delay so its timer does not keep running after the task
                    // has won.
                    timeoutCancellationTokenSource.Cancel();
                    // Awaiting again returns the result or rethrows the task's own exception.
                    return await task; 
                }
                // The original task is not cancelled here and keeps running in the background.
                throw new TimeoutException(errorMessgae ?? "The operation has timed out.");
            }
        }
    }
}
