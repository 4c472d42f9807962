/*
 * Exception whose message names the column that already has a relationship defined.
 */
using System;

namespace SqlGenerator.FieldRelationships
{
    public class RelationshipExistsException : Exception
    {
        public RelationshipExistsException(string columnName)
            : base("Column name " + columnName + " already has a relationship defined for it.")
        {
            
        }
    }
}
