/*
 * Data class holding a queue's name, its organization and its records. The record collection
 * starts out as an empty list.
 */
using System.Collections.Generic;
using PriviNia.Core.ApiSystemModels;

namespace PriviNia.Core.Rules
{
    public class Queue
    {
        public string Name { get; set; }
        public Organization Organization { get; set; }
        public virtual ICollection<QueueRecord> QueueRecords { get; set; } = new List<QueueRecord>();
    }
}
