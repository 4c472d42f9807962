/*
 * Data class tying a queue entry to a pair of integers, SystemObjectInfoId and PrimaryKey.
 */
using System.Collections.Generic;

namespace PriviNia.Core.Rules
{
    public class QueueRecord
    {
        public Queue Queue { get; set; }
        public int SystemObjectInfoId { get; set; }
        public int PrimaryKey { get; set; }
    }
}
