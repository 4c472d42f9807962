/*
 * Wraps a string in brackets, single quotes or parentheses by plain concatenation; callers such as
 * CaseStaticValue double quotes before calling InSingleQuotes.
 */
namespace SqlGenerator.Extensions
{
    public static class StringExtensions
    {
        public static string InBrackets(this string str)
        {
            return "[" + str + "]";
        }

        public static string InSingleQuotes(this string str)
        {
            return "'" + str + "'";
        }

        public static string InParens(this string str)
        {
            return "(" + str + ")";
        }
    }
}
