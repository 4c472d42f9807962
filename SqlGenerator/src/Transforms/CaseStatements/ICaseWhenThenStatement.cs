/*
 * Contract for one WHEN ... THEN clause rendered as SQL text.
 */
namespace SqlGenerator.Transforms.CaseStatements
{
    public interface ICaseWhenThenStatement
    {
        string WhenThenSql { get; }
    }
}
