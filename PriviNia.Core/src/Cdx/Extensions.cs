/*
 * Filters a sequence of submittal statuses to drop the one named Submitted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriviNia.Core.Cdx
{
    public static class Extensions
    {
        public static IEnumerable<SubmittalResponseStatus> AllButSubmitted(this IEnumerable<SubmittalResponseStatus> statuses)
        {
            if (statuses == null)
            {
                throw new ArgumentNullException(nameof(statuses));
            }

            // Exact, case-sensitive match on Name; a status whose Name is null is kept.
            return statuses.Where(s => s.Name != "Submitted");
        }
    }
}
