/*
 * Choice between a left join and an inner join.
 */
namespace SqlGenerator.FieldRelationships.Joins
{
    public enum JoinType
    {
        Left,
        Inner
    }
}
