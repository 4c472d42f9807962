/*
 * Returns the type a lambda's body really produces, looking through a Convert or ConvertChecked
 * node, so a key lambda like x => (object)x.Id reports int rather than object.
 */
using System.Linq.Expressions;

namespace SqlGenerator.Expressions
{
    public static class ExpressionHelpers
    {
        public static System.Type GetLambdaExpressionObjectReturnType(this LambdaExpression expr)
        {
            if (expr.Body.NodeType == ExpressionType.Convert || expr.Body.NodeType == ExpressionType.ConvertChecked)
            {
                var ue = expr.Body as UnaryExpression;
                if (ue != null)
                {
                    // Unwrap the Convert(x) wrapper
                    return ue.Operand.Type;
                }
            }
            
            return expr.Body.Type;
        }
    }
}
