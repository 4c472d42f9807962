/*
 * Internal contract for a CASE result value rendered as SQL text.
 */
namespace SqlGenerator.Transforms.CaseStatements
{
    interface ICaseThenValue
    {
        string SqlValue { get; }
    }
}
