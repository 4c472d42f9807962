/*
 * Criteria for listing action instances. Every member except SubscriberId may be left null.
 */
using System;
using System.Collections.Generic;

namespace Velrilin.Core.Client
{
    public class ListActionsRequest
    {
        public int SubscriberId { get; set; }
        public ExplorerFilter? StatusFilter { get; set; }
        public ExplorerFilter? AppFilter { get; set; }
        public ExplorerFilter? ActionPathFilter { get; set; }
        /// <summary>
        /// This narrows the list to specific action instance ids.
        /// </summary>
        public Guid[]? Ids { get; set; }
        /// <summary>
        /// The start and end pairs bound the created and modified times.
        /// </summary>
        public DateTimeOffset? StartCreatedDate { get; set; }
        public DateTimeOffset? EndCreatedDate { get; set; }
        public DateTimeOffset? StartModifiedDate { get; set; }
        public DateTimeOffset? EndModifiedDate { get; set; }
        /// <summary>
        /// These filters match values inside the input or output JSON of each action.
        /// </summary>
        public List<ExplorerFilter>? InputFilters { get; set; }
        public List<ExplorerFilter>? OutputFilters { get; set; }
    }
}
