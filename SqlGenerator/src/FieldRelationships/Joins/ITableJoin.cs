/*
 * Contract for a joined table: the table itself, its JOIN SQL, and whether it links to a given
 * table.
 */
namespace SqlGenerator.FieldRelationships.Joins
{
    public interface ITableJoin
    {
        ITable Table { get; }
        string GetJoinSql();
        bool JoinsTo(ITable table);
    }
}
