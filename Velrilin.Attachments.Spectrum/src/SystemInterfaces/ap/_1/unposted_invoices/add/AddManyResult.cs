/*
 * Holds per-entry batch results as success and failure lists, and merges the failures into one
 * error response.
 */
using PriviNia.Core.SystemInterface;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.unposted_invoices.add
{
    public class AddManyResult
    {
        #region Properties

        public List<EntrySuccess> Successes { get; set; }

        public List<EntryError> Errors { get; set; }

        #endregion Properties

        #region Methods

        public ActionErrorResponseV1 FlattenErrors()
        {
            // Joins all failed entries' errors in order; the code comes from the first entry only,
            // so it is null when there are none.
            var errors = Errors.SelectMany(item => item.ActionError.Errors).ToList();
            var code = Errors.FirstOrDefault()?.ActionError.Code;
            return new ActionErrorResponseV1()
            {
                Code = code,
                Errors = errors
            };
        }

        #endregion Methods
    }
}
