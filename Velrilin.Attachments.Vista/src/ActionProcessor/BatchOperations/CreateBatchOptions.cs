/*
 * Carries two optional batch-creation settings, a PrGroup number and a PrEndDate date.
 */
using System;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    public class CreateBatchOptions
    {
        public int? PrGroup { get; set; }

        public DateTime? PrEndDate { get; set; }
    }
}
