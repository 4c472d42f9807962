/*
 * Declares the abstract join condition with its foreign table, plus the enums that choose a join's
 * SQL keyword and which key sides are trimmed.
 */
namespace SqlGenerator.FieldRelationships.Joins
{
    public abstract class TableJoinStatement
    {
        public abstract string GetJoinStatement();
        public ITable ForeignTable { get; protected set; }
    }

    public enum JoinType
    {
        Inner,
        Left,
        Right,
        Cross,
        Outer
    }



    public enum JoinSetting
    {
        Normal,
        TrimSourceKey,
        TrimForeignKey,
        TrimBothKeys
    }

}
