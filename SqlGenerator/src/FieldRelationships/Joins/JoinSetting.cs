/*
 * Join options selecting which of the source and foreign keys, if any, are trimmed.
 */
namespace SqlGenerator.FieldRelationships.Joins
{
    public enum JoinSetting
    {
        Normal,
        TrimSourceKey,
        TrimForeignKey,
        TrimBothKeys
    }
}
