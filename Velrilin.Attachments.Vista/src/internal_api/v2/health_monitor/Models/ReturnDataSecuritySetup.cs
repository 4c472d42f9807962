/*
 * Security setup returned to the caller: each data type with its default security group and
 * secured tables, and each security group with a membership flag.
 */
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Models
{
    public class ReturnDataSecuritySetup
    {
        public List<_DataType> DataTypes { get; set; }
        
        public List<_SecurityGroup> SecurityGroups { get; set; }
        
        public struct _DataType
        {
            public string DataType { get; set; }
            public string DefaultSecurityGroup { get; set; }
            public List<string> SecuredTables { get; set; }
        }

        public struct _SecurityGroup
        {
            public string SecurityGroup { get; set; }
            public bool Member { get; set; }
        }
    }
}
