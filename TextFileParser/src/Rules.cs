/*
 * Describes one rule: a role, an operator, a field name and a value.
 */
namespace TextFileParser
{
    public class Rules
    {
        public string Role { get; set; }
        public string Operator { get; set; }
        public string Fieldname { get; set; }
        public object Value { get; set; }
    }
}
