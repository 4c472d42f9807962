namespace Velrilin.Core.InterfaceSystem
{
    /// <summary>
    /// An Action Instances status just simply represents the state of execution that an action has    
    /// </summary>
    public enum ActionStatus
    {
        /// <summary>
        /// Numbers are spaced apart and ordered along the lifecycle; terminal states are 20 and
        /// above.
        /// </summary>
        Queued = 5,
        Processing = 10,
        Failed = 20,
        Successful = 30
    }
}
