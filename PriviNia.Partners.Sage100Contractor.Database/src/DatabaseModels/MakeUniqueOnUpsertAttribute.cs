/*
 * Declares a marker attribute that may be placed on properties only; it holds no data, so any
 * effect comes from code that checks a property for its presence.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [AttributeUsage(AttributeTargets.Property)]
    public class MakeUniqueOnUpsertAttribute : Attribute
    {
        public MakeUniqueOnUpsertAttribute() { }
    }
}
