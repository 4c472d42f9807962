/*
 * Translates a lambda expression tree into a T-SQL fragment, pairing each lambda parameter by
 * position with a table that supplies its alias, column names and primary key. The static entry
 * points build an instance, whose constructor checks the parameters against the tables, and then
 * translate only the lambda body. Translation is a recursive dispatch on node kind: each handler
 * turns its children into SQL text through DecomposeExpression and combines them. Method calls
 * other than a parameterless ToString go to MethodExpressionDecomposer together with this
 * instance. Subexpressions that reach no parameter are evaluated in process and written as
 * literals.
 */
using SqlGenerator.Expressions.MethodToSql;
using SqlGenerator.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace SqlGenerator.Expressions
{
    public class ExpressionToSql
    {
        #region public static methods

        /// <summary>
        /// Every overload ends here; the tables must be given in the same order as the lambda's
        /// parameters, because each parameter is later matched to the table at its own position.
        /// </summary>
        public static string DecomposeExpression(LambdaExpression expression, params ITable[] tables)
        {
            ExpressionToSql expressionToSql = new ExpressionToSql(expression, tables);
            return expressionToSql.GetSql();
        }

        /// <summary>
        /// The typed overloads only pack their tables into an array in declaration order, so table
        /// N serves lambda parameter N; with an object return, a value-typed body is wrapped in a
        /// Convert node, which the unary handler passes through.
        /// </summary>
        public static string DecomposeExpression<TEntity>(
            ITable<TEntity> table,
            Expression<Func<TEntity, object>> expression) where TEntity : class
        {
            return DecomposeExpression(expression, new ITable[] { table });
        }

        public static string DecomposeExpression<TEntity, TEntity2>(
            ITable<TEntity> table,
            ITable<TEntity2> table2,
            Expression<Func<TEntity, TEntity2, object>> expression) where TEntity : class where TEntity2 : class
        {
            return DecomposeExpression(expression, new ITable[] { table, table2 });
        }

        public static string DecomposeExpression<TEntity, TEntity2, TEntity3>(
            ITable<TEntity> table,
            ITable<TEntity2> table2,
            ITable<TEntity3> table3,
            Expression<Func<TEntity, TEntity2, TEntity3, object>> expression)
            where TEntity : class
            where TEntity2 : class
            where TEntity3 : class
        {
            return DecomposeExpression(expression, new ITable[] { table, table2, table3 });
        }

        public static string DecomposeExpression<TEntity, TEntity2, TEntity3, TEntity4>(
            ITable<TEntity> table,
            ITable<TEntity2> table2,
            ITable<TEntity3> table3,
            ITable<TEntity4> table4,
            Expression<Func<TEntity, TEntity2, TEntity3, TEntity4, object>> expression)
            where TEntity : class
            where TEntity2 : class
            where TEntity3 : class
            where TEntity4 : class
        {
            return DecomposeExpression(expression, new ITable[] { table, table2, table3, table4 });
        }

        public static string DecomposeExpression<TEntity, TEntity2, TEntity3, TEntity4, TEntity5>(
            ITable<TEntity> table,
            ITable<TEntity2> table2,
            ITable<TEntity3> table3,
            ITable<TEntity4> table4,
            ITable<TEntity5> table5,
            Expression<Func<TEntity, TEntity2, TEntity3, TEntity4, TEntity5, object>> expression)
            where TEntity : class
            where TEntity2 : class
            where TEntity3 : class
            where TEntity4 : class
            where TEntity5 : class
        {
            return DecomposeExpression(expression, new ITable[] { table, table2, table3, table4, table5 });
        }

        #endregion public static methods

        #region public properties

        /// <summary>
        /// Set once in the constructor; the order of its Parameters list fixes which table each
        /// parameter maps to.
        /// </summary>
        public LambdaExpression LambdaExpression { get; private set; }

        public ITable[] Tables { get; private set; }

        protected ITable GetTableForParameterExpression(ParameterExpression parameterExpression)
        {
            // Finds the parameter's position in the lambda and returns the table at that same
            // index, e.g. for (m, g) => ... the parameter g maps to Tables[1].
            int index = LambdaExpression.Parameters.ToList().IndexOf(parameterExpression);
            return Tables[index];
        }

        #endregion public properties
        #region ctor

        /// <summary>
        /// Protected, so instances come from the static entry points or from subclasses; validation
        /// runs before any translation can be requested.
        /// </summary>
        protected ExpressionToSql(LambdaExpression lambdaExpression, params ITable[] tables)
        {
            LambdaExpression = lambdaExpression;
            Tables = tables;
            ValidateExpressionParametersAndTables();
        }

        private void ValidateExpressionParametersAndTables()
        {
            ReadOnlyCollection<ParameterExpression> parameters = LambdaExpression.Parameters;
            // The count check is skipped for a parameterless lambda, which then also passes the
            // loop below with no work.
            if (Tables != null && parameters.Count > 0 && parameters.Count != Tables.Length)
            {
                throw new ArgumentException("Lambda expression needs to provide the same amount of parameters as table objects.");
            }
            foreach (ParameterExpression param in parameters)
            {
                int index = parameters.IndexOf(param);
                ITable correspondingTable = Tables[index];
                // A parameter may be typed as a base class or interface of the table's entity
                // type, since only assignability from the entity type is required.
                if (!param.Type.IsAssignableFrom(correspondingTable.EntityType))
                {
                    throw new InvalidOperationException("Mismatch between lambda parameter type and table type");
                }
            }
        }

        #endregion ctor

        #region public methods

        public string GetSql()
        {
            // Only the body is translated; parameters appear in the output as column or key
            // references, never as a parameter list.
            return DecomposeExpression(this.LambdaExpression.Body);
        }

        /// <summary>
        /// Recursive entry for every node: handlers call back here for their children, and because
        /// the handlers are virtual, a subclass's overrides apply at every depth of the tree.
        /// </summary>
        public string DecomposeExpression(Expression expression)
        {
            // inst of binary expression (e.g 'MovieRow.ID == 12')
            if(expression is BinaryExpression BinaryExpression)
            {
                return DecomposeBinaryExpression(BinaryExpression);
            }
            // inst of constant expression, meaning a value is provided e.g 'string', 12, so on
            else if (expression is ConstantExpression ConstantExpression)
            {
                return DecomposeConstantExpression(ConstantExpression);
            }
            // inst of member expression, e.g MovieRow.ID or MovieRow.VideoID.ToString()
            else if (expression is MemberExpression MemberExpression)
            {
                return DecomposeMemberExpression(MemberExpression);
            }
            // a ternary expression
            else if (expression is ConditionalExpression ConditionalExpression)
            {
                return DecomposeConditionalExpression(ConditionalExpression);
            }
            // e.g nullable types, or negation e.g. (MovieRow.Name != null) translates to UnaryExpression
            else if (expression is UnaryExpression UnaryExpression)
            {
                return DecomposeUnaryExpression(UnaryExpression);
            }
            // e.g MovieRow.GENRE_ID.ToString() || MovieRow.IsActive == false
            else if (expression is MethodCallExpression MethodCallExpression)
            {
                return DecomposeMethodCallExpression(MethodCallExpression);
            }
            // a table parameter, decomposed to its primary key
            else if (expression is ParameterExpression ParameterExpression)
            {
                return DecomposeParameterExpression(ParameterExpression);
            }
            else
            {
                // Any other node kind, such as a nested lambda, a new-object or a member-init
                // node, stops translation with this exception.
                throw new ArgumentException("Unsupported expression type " + expression.GetType().ToString(), nameof(expression));
            }
        }
        protected virtual string DecomposeUnaryExpression(UnaryExpression unaryExpression)
        {
            Expression expression = unaryExpression.Operand;
            string decomposed = DecomposeExpression(expression);

            if (unaryExpression.NodeType == ExpressionType.Not && expression is BinaryExpression
                && expression.NodeType != ExpressionType.Coalesce
                && (expression.Type == typeof(bool) || expression.Type == typeof(bool?)))
            {
                // A comparison or logical operand is already a predicate, so it is negated with NOT.
                return $"(NOT {decomposed})";
            }
            else if (unaryExpression.NodeType == ExpressionType.Not)
            {
                // Not over anything else, such as a bool column or a method result, flips the
                // value instead: 1 becomes 0 and everything else becomes 1, keeping the result
                // usable as a value.
                return $"CASE WHEN {decomposed} = 1 THEN 0 ELSE 1 END";
            }
            else if (unaryExpression.NodeType == ExpressionType.Negate || unaryExpression.NodeType == ExpressionType.NegateChecked)
            {
                // The operand keeps its own parentheses so that negating a subtraction such as a -
                // b cannot come out as -a - b.
                return $"(-({decomposed}))";
            }
            else
            {
                // Conversions, such as boxing to object or widening to a nullable type, and any
                // other unary kind add no SQL and yield the operand's text unchanged.
                return decomposed;
            }
        }

        protected virtual string DecomposeConditionalExpression(ConditionalExpression conditionalExpression)
        {
            // A ternary maps directly onto CASE WHEN; its test must translate to a SQL condition,
            // e.g. a comparison, for the CASE to be valid T-SQL.
            return $"CASE WHEN {DecomposeExpression(conditionalExpression.Test)} THEN {DecomposeExpression(conditionalExpression.IfTrue)} ELSE {DecomposeExpression(conditionalExpression.IfFalse)} END";
        }

        /// <summary>
        /// Only a parameterless instance ToString is handled here; every other call, static or
        /// instance, goes to MethodExpressionDecomposer, which receives this instance as well as
        /// the call.
        /// </summary>
        protected virtual string DecomposeMethodCallExpression(MethodCallExpression methodCallExpression)
        {
            // instance method calls
            MethodInfo methodInfo = methodCallExpression.Method;
            Expression @object = methodCallExpression.Object;

            // select enumeration names from numbers, else nulls
            if (@object != null && methodInfo.Name.Equals("ToString") && !methodInfo.GetParameters().Any())
            {
                Type targetType = @object.Type;
                bool isEnum = targetType.IsEnum;
                // The target is translated first, so a constant enum has already become its
                // underlying number by the time the branches below run.
                string objectToDecompose = DecomposeExpression(@object);
                if (@object.NodeType != ExpressionType.Constant && isEnum)
                {
                    // For a non-constant enum, each defined member becomes a WHEN branch from its
                    // number to its name, e.g. members A = 0 and B = 1 give CASE x WHEN 0 THEN 'A'
                    // WHEN 1 THEN 'B' ELSE NULL END, so values with no defined member yield NULL.
                    string[] values = Enum.GetValues(targetType)
                        .OfType<object>()
                        .Select(v => new { Name = v.ToString(), Value = GetEnumValueFromName(targetType, v.ToString()) })
                        .Select(v => $"WHEN {v.Value} THEN {v.Name.InSingleQuotes()}")
                        .ToArray();
                    return $"CASE {objectToDecompose} {string.Join(" ", values)} ELSE NULL END";
                }
                else if (targetType == typeof(string))
                {
                    // ToString on a string changes nothing, so the translated string is used as
                    // is.
                    return objectToDecompose;
                }
                else if (isEnum)
                {
                    // An enum constant was already translated to its number, so its name is
                    // looked up now and emitted as a literal.
                    return GetEnumNameFromValue(targetType,objectToDecompose).InSingleQuotes();
                }
                else
                {
                    // SQL does implicit conversion but assumes string type
                    return $"CAST({objectToDecompose} AS NVARCHAR(max))";
                }
            }
            // check further for static class/method calls and extensions
            return MethodToSql.MethodExpressionDecomposer.DecomposeMethod(this, methodCallExpression);
        }
        /// <summary>
        /// Parses a member name, converts that enum value to its underlying integral type and
        /// returns the number as text, e.g. a member B = 1 gives "1".
        /// </summary>
        private string GetEnumValueFromName(Type enumType,string enumName)
        {
            if (!enumType.IsEnum)
                throw new ArgumentException("Object is not an enum");

            return Convert.ChangeType(Enum.Parse(enumType, enumName), enumType.GetEnumUnderlyingType()).ToString();
        }

        /// <summary>
        /// Converts the numeric text held in enumName to the underlying type and returns the name
        /// of the member with that value, e.g. "1" gives "B".
        /// </summary>
        private string GetEnumNameFromValue(Type enumType, string enumName)
        {
            if (!enumType.IsEnum)
                throw new ArgumentException("Object is not an enum");
            return Enum.GetName(enumType, Convert.ChangeType(enumName, enumType.GetEnumUnderlyingType()));
        }

        protected virtual string DecomposeMemberExpression(MemberExpression expression)
        {
            // A member equal to StringMembers.StringLengthPropertyInfo becomes LEN over its
            // translated owner; this test runs first because that owner need not be a table
            // column.
            if (expression.Member == StringMembers.StringLengthPropertyInfo)
            {
                return $"LEN({DecomposeExpression(expression.Expression)})";
            }
            else
            {
                // Walks down the member chain to see whether it starts at a lambda parameter.
                ParameterExpression parameterExpression = GetParameterExpression(expression);
                if(parameterExpression == null)
                {
                    // No parameter at the root, e.g. a captured local, a field of a captured
                    // object or a static member, so the member is compiled and run now and its
                    // current value is written as a literal through GetSqlValue.
                    return GetSqlValue(Expression.Lambda(expression).Compile().DynamicInvoke());
                }
                ITable table = GetTableForParameterExpression(parameterExpression);
                // Column reference built from the table alias and the column name the table
                // reports for the accessed property, each passed through InBrackets.
                return $"{table.TableAlias.InBrackets()}.{table.GetColumnName(expression.GetPropertyAccessor()).InBrackets()}";
            }
        }

        /// <summary>
        /// A bare parameter stands for its whole row, e.g. b in (a, b) =&gt; a.BID == b, and so
        /// translates to that table's primary key column.
        /// </summary>
        protected virtual string DecomposeParameterExpression(ParameterExpression expression)
        {
            ITable table = GetTableForParameterExpression(expression);
            string[] primaryKeys = table.PrimaryKeyColumns;
            // Exactly one primary key column is required; composite or missing keys throw instead
            // of picking a column.
            if(primaryKeys.Length > 1)
            {
                throw new InvalidOperationException("Can't decompose a parameter that has multiple primary keys. If you need this fo' real, ask Jordan");
            }
            else if(primaryKeys.Length == 0)
            {
                throw new InvalidOperationException("Can't decompose a table parameter that has no primary keys. If you need this fo' real, ask Jordan");
            }
            string primaryKey = primaryKeys.Single();
            return $"{table.TableAlias.InBrackets()}.{primaryKey.InBrackets()}";
        }

        protected virtual string DecomposeConstantExpression(ConstantExpression expression)
        {
            return GetSqlValue(expression.Value);
        }

        /// <summary>
        /// Type tests run in order, so bool and enum values are caught before the general cases; a
        /// null value fails every is test and reaches the NULL branch.
        /// </summary>
        private static string GetSqlValue(object value)
        {
            // conversions from C# to T-SQL compatible values
            if (value is bool)
            {
                return (bool)value ? "1" : "0";
            }
            // convert enum to underlying data type
            else if (value is Enum)
            {
                Type underlyingEnumType = Enum.GetUnderlyingType(value.GetType());
                // e.g. a member B = 1 of an int-based enum is written as 1, the same number the
                // enum CASE mapping above matches on.
                return Convert.ChangeType(value, underlyingEnumType).ToString();
            }
            else if(value == null)
            {
                return "NULL";
            }
            else if(value is decimal)
            {
                // Decimal constants are wrapped in a CAST to decimal, with the constant's own scale
                // when it has a fraction, e.g. 2m becomes CAST(2 as decimal) and 2.5m becomes
                // CAST(2.5 as decimal(38, 1)).
                decimal decimalValue = (decimal)value;
                // The scale sits in bits 16 to 23 of the fourth element of decimal.GetBits and
                // counts digits after the point, trailing zeros included, so 2.50m has scale 2.
                int scale = (decimal.GetBits(decimalValue)[3] >> 16) & 0xFF;
                return $"CAST({decimalValue.ToString(CultureInfo.InvariantCulture)} as decimal{(scale > 0 ? $"(38, {scale})" : "")})";
            }
            else if(value is int)
            {
                // Only int is written bare; long, short, double and other numeric types fall
                // through to the quoted text at the end.
                return value.ToString();
            }    
            else if(value is DateTime dateTime)
            {
                // The invariant culture and a fixed pattern down to milliseconds keep the literal
                // independent of the machine's regional settings.
                return ToSqlStringLiteral(dateTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture));
            }
            // Every other type, including other numbers and Guids, is sent as a quoted
            // string formatted with the invariant culture.
            return ToSqlStringLiteral(Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        private static string ToSqlStringLiteral(string value)
        {
            // Doubling each single quote keeps the whole value inside one literal, e.g. it's
            // becomes 'it''s'.
            return "'" + value.Replace("'", "''") + "'";
        }

        protected virtual string DecomposeBinaryExpression(BinaryExpression expression)
        {
            // Both sides are translated before the node kind is examined, so an unsupported child
            // throws even under a coalesce.
            string left = DecomposeExpression(expression.Left);
            string right = DecomposeExpression(expression.Right);
            // A side that translated to null or NULL came from a captured null value, so it is treated
            // like a null constant and Equal/NotEqual switch to IS/IS NOT.
            bool leftOrRightIsNull = DoesBinaryExpressionIncludeANullConstantExpression(expression) || left == null || right == null
                || left == "NULL" || right == "NULL";

            // special expression type
            if (expression.NodeType == ExpressionType.Coalesce)
            {
                // The C# ?? operator becomes ISNULL, which yields the right side when the left is
                // NULL.
                return $"ISNULL({left}, {right})";
            }

            Type stringType = typeof(string);

            // implicit conversion between string and other types in concatenation, ie expression.ToString() + stuff => "10" + CAST(stuff as nvarchar(max))
            if (expression.NodeType == ExpressionType.Add)
            {
                // if either is a string and the other is not, the string must win
                if(expression.Left.Type == stringType
                || expression.Right.Type == stringType)
                {
                    // e.g. 10 + expression.ToString()
                    if(expression.Left.Type != stringType)
                    {
                        // then cast it as a string
                        left = $"CAST({ left } AS NVARCHAR(max))";
                    }
                    // e.g. expression.ToString() + 10
                    if(expression.Right.Type != stringType)
                    {
                        right = $"CAST({ right } AS NVARCHAR(max))";
                    }
                }
            }
            // The null flag is worked out once and passed on, so x.Name == name with a captured
            // null name gives (col IS NULL) rather than (col = NULL).
            string nodeTypeOperator = " " + GetNodeTypeOperator(expression.NodeType, leftOrRightIsNull) + " ";
            // & and | on bool operands are logical and keep AND/OR, but on integer operands they
            // are bitwise, so the SQL bit operators are used, e.g. flags & 4 gives (col & 4).
            if ((expression.NodeType == ExpressionType.And || expression.NodeType == ExpressionType.Or)
                && expression.Left.Type != typeof(bool) && expression.Left.Type != typeof(bool?))
            {
                nodeTypeOperator = expression.NodeType == ExpressionType.And ? " & " : " | ";
            }
            // Each binary result is wrapped in parentheses so nested operators keep the tree's
            // grouping; a side that came back as null is written as NULL.
            return $"({left ?? "NULL"}{nodeTypeOperator}{right ?? "NULL"})";
            
        }
        #endregion public methods

        #region internal/protected helper methods

        /// <summary>
        /// Follows Expression links through nested member accesses, e.g. m.Genre.Name reaches m; it
        /// returns null as soon as the chain hits anything else, such as a constant closure object,
        /// a method call or the null owner of a static member.
        /// </summary>
        protected internal ParameterExpression GetParameterExpression(MemberExpression memberExpression)
        {
            ParameterExpression parameterExpression = null;
            Expression mostRecentExpression = memberExpression.Expression;
            while (parameterExpression == null)
            {
                parameterExpression = mostRecentExpression as ParameterExpression;
                if (parameterExpression == null)
                {
                    if (mostRecentExpression is MemberExpression mostRecentMemberExpression)
                    {
                        mostRecentExpression = mostRecentMemberExpression.Expression;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return parameterExpression;
        }

        /// <summary>
        /// Maps a node kind to its SQL operator; checkForNull only changes Equal, NotEqual and Not,
        /// which become IS and IS NOT.
        /// </summary>
        protected static string GetNodeTypeOperator(ExpressionType expressionType, bool checkForNull)
        {
            switch (expressionType)
            {
                case ExpressionType.And:
                case ExpressionType.AndAlso:
                    return "AND";
                case ExpressionType.Or:
                case ExpressionType.OrElse:
                    return "OR";
                case ExpressionType.Equal:
                    return checkForNull ? "IS" : "=";
                case ExpressionType.Not:
                case ExpressionType.NotEqual:
                    return checkForNull ? "IS NOT" : "!=";
                case ExpressionType.Add:
                    // NOTE: excepts/assumes precondition check where if (left.expressiontype == string && right.expressiontype != string) right = $"CAST({right} as NVARCHAR(max))"
                    return "+";
                case ExpressionType.Subtract:
                    return "-";
                case ExpressionType.GreaterThan:
                    return ">";
                case ExpressionType.GreaterThanOrEqual:
                    return ">=";
                case ExpressionType.Divide:
                    return "/";
                case ExpressionType.LessThan:
                    return "<";
                case ExpressionType.LessThanOrEqual:
                    return "<=";
                case ExpressionType.Multiply:
                    return "*";
                default:
                    // Kinds with no entry, such as Modulo or ExclusiveOr, throw here.
                    throw new NotImplementedException($"Expression type {expressionType.ToString()} does not have a SQL translation");
            }
        }

        /// <summary>
        /// True only for a literal null in the tree; a null held in a captured variable is caught
        /// instead by the text checks in DecomposeBinaryExpression.
        /// </summary>
        protected static bool DoesBinaryExpressionIncludeANullConstantExpression(BinaryExpression expression)
        {
            return IsConstantExpressionAndIsNull(expression.Left) || IsConstantExpressionAndIsNull(expression.Right);
        }

        protected static bool IsConstantExpressionAndIsNull(Expression expression)
        {
            var constantExpression = expression as ConstantExpression;
            if (constantExpression == null)
            {
                return false;
            }
            return constantExpression.Value == null;
        }
        #endregion internal helper methods
    }
}
