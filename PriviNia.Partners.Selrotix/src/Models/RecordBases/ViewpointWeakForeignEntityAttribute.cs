/*
 * Passes the target type to the base weak-foreign-entity attribute, with the fixed name "KeyId" as
 * its second argument.
 */
using System;
using PriviNia.Core.Contracts;

namespace PriviNia.Partners.Selrotix.Models.RecordBases
{
    public class ViewpointWeakForeignEntityAttribute : WeakForeignEntityAttribute
    {
        public ViewpointWeakForeignEntityAttribute(Type foreignEntityType) : base(foreignEntityType, "KeyId")
        { }
    }
}
