/*
 * Kinds of table: normal, global temporary, table variable or temporary.
 */
namespace SqlGenerator
{
    public enum TableType
    {
        Normal,
        GlobalTemp,
        TableVariable,
        Temp
    }
}
