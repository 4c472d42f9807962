/*
 * Flags shared across processes through .NET Remoting. Because it derives from MarshalByRefObject,
 * clients work on this one instance through proxies rather than copies. Setting IsUpdating through
 * SetIsUpdating arms a single background reset that clears the flag two minutes later.
 */
using System;
using System.Threading.Tasks;

namespace PriviNia.Core.ConnectorService.Common
{
    public class UpdateInfo :MarshalByRefObject
    {
      
        public bool IsRunningServices { get; set; }
        public bool IsUpdating { get; set; }

        private Task ResetIsUpdatingTask { get; set; }

        /// <summary>
        /// A reset is started only if none is pending. Example: with true set at 0:00 and again at
        /// 1:30, the flag still clears at 2:00, counted from the first call.
        /// </summary>
        public bool SetIsUpdating(bool isUpdating)
        {
            IsUpdating = isUpdating;

            ResetIsUpdatingTask = ResetIsUpdatingTask ??  Task.Factory.StartNew(ResetIsUpdatingFlag, 
                                                                           System.Threading.CancellationToken.None, 
                                                                           TaskCreationOptions.LongRunning,TaskScheduler.Default);

            return IsUpdating;
        }

        private async Task ResetIsUpdatingFlag()
        {
            await Task.Delay(TimeSpan.FromMinutes(2));
            IsUpdating = false;
            ResetIsUpdatingTask = null;
        }

    
        /// <summary>
        /// Returning null gives the remoted object an infinite lease, so the runtime does not
        /// disconnect it while no clients are calling.
        /// </summary>
        public override object InitializeLifetimeService()
        {
          return null;
        }
    }
}
