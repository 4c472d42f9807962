using System;

namespace Velrilin.Core.InterfaceSystem
{
    /// <summary>
    ///     All data required to track the execution of a partner action.
    /// </summary>
    public class ActionInstance
    {
        /// <summary>
        /// Id is the database identity key, while ActionInstanceId is the Guid that identifies the
        /// run outside the database.
        /// </summary>
        public Int32 Id { get; set; }
        /// <summary>
        ///     Unique id used to identify this data object action invocation.
        /// </summary>
        public Guid ActionInstanceId { get; set; }

        /// <summary>
        ///     The organization that will consume the results of the action.
        /// </summary>
        public Organization Subscriber { get; set; }

        /// <summary>
        /// SubscriberId and DataObjectActionId are required foreign keys with cascade delete, so an
        /// instance cannot outlive its subscriber or its action.
        /// </summary>
        public int SubscriberId { get; set; }

        /// <summary>
        ///     The data object action that is being performed.
        /// </summary>
        public int DataObjectActionId { get; set; }

        public DataObjectAction DataObjectAction { get; set; }

        /// <summary>
        ///     Flag indicating the overall status of the action.
        /// </summary>
        public ActionStatus Status { get; set; }

        /// <summary>
        ///     JSON encoded input paramters passed to the action handler registration.
        /// </summary>
        public string InputJson { get; set; }

        /// <summary>
        ///     JSON encoded output response returned by the action handler registration.
        /// </summary>
        public string OutputJson { get; set; }

        /// <summary>
        ///     The date and time that the action was created.
        /// </summary>
        public DateTime CreatedUtc { get; set; }

        /// <summary>
        ///     The date and time that the action was last modified.
        /// </summary>
        public DateTime ModifiedUtc { get; set; }

        /// <summary>
        ///     Any arbitrary context data that may have utility when processing the action instance.
        /// </summary>
        public string ContextJson { get; set; }
    }
}
