/*
 * Builds a typed lambda such as o => o.Name from a property name given as a string, boxing
 * value-type properties so any property fits the object-returning delegate.
 */
using System;
using System.Linq.Expressions;

namespace PriviNia.Core.SqlGenerator
{
	public class ExpressionHelpers
	{
		public static Expression<Func<TObjectType, object>> GetPropertyExpression<TObjectType>(string propertyName, string parameterVariableName = "o")
		{
			var parameter = Expression.Parameter(typeof(TObjectType), parameterVariableName);
			Expression property = Expression.Property(parameter, propertyName);
			// Without this Convert, Expression.Lambda rejects an int body for an object-returning
			// delegate.
			if (property.Type.IsValueType)
				property = Expression.Convert(property, typeof(object));
			return Expression.Lambda<Func<TObjectType, object>>(property, parameter);
		}
	}
}
