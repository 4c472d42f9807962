/*
 * Exposes an entity's custom field values as a mutable name-to-value map.
 */
using System;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.DataApi
{
    public interface IEntityWithCustomFields
    {
        IDictionary<string, Object> CustomFields { get; set; }
    }
}
