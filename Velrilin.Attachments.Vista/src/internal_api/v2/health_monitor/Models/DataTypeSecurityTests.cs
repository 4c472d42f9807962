/*
 * Result model for data type security checks: each data type carries its own pass flag and a pass
 * flag for each secured table, under a top-level OverallResult.
 */
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Models
{
    public class DataTypeSecurityTests
    {
        public bool OverallResult { get; set; }
        public List<_DataType> IndividualResults { get; set; }
        
        public struct _DataType
        {
            public string Name { get; set; }
            public bool OverallResult { get; set; }
            public List<_SecuredTable> IndividualResults { get; set; }
        }
        
        public struct _SecuredTable
        {
            public string SecuredTable { get; set; }
            public bool Result { get; set; }
        }
    }
}
