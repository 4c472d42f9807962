/*
 * Maps fields of a service-database entity TSource onto the conformed Address columns. Subclasses
 * override the selector properties. DefineObjectRelationship registers each non-null selector
 * through SetupField and throws when none is set. SetupField wraps the source member so that empty
 * text becomes null before it is equated with the Address column.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using PriviNia.Core.ConformedDbModels;
using SqlGenerator;
using SqlGenerator.Extensions;
using SqlGenerator.FieldRelationships;
using SqlGenerator.Transforms;

namespace PriviNia.Core.SqlGenerator
{
    public class ObjectToConformedAddress<TSource> : TableRelationshipDefinition<TSource, Address> where TSource : class
    {
        public int OrganizationId { get; }

        public ObjectToConformedAddress(
            int organizationId,
            DbContext serviceDatabaseContext,
            AccountDbContext conformedContext)
            : base(new EntityTableProvider(serviceDatabaseContext, conformedContext))
        {
            throw new NotImplementedException("This isn't done yet - the WHERE expression isn't complete");
        }

        /// <summary>
        /// Each selector is null unless a subclass overrides it; a set selector must reduce to a
        /// member access on TSource.
        /// </summary>
        public virtual Expression<Func<TSource, object>> Address1Selector { get; }
        public virtual Expression<Func<TSource, object>> Address2Selector { get; }
        public virtual Expression<Func<TSource, object>> Address3Selector { get; }
        public virtual Expression<Func<TSource, object>> CitySelector { get; }
        public virtual Expression<Func<TSource, object>> StateSelector { get; }
        public virtual Expression<Func<TSource, object>> ZipSelector { get; }
        public virtual Expression<Func<TSource, object>> CountrySelector { get; }

        public override void DefineObjectRelationship()
        {
            // The set only records whether any selector was registered, for the check at the end.
            HashSet<LambdaExpression> fields = new HashSet<LambdaExpression>();


            if (Address1Selector != null)
            {
                SetupField(a => a.Address1, Address1Selector);
                fields.Add(Address1Selector);
            }

            if (Address2Selector != null)
            {
                SetupField(a => a.Address2, Address2Selector);
                fields.Add(Address2Selector);
            }

            if (Address3Selector != null)
            {
                SetupField(a => a.Address3, Address3Selector);
                fields.Add(Address3Selector);
            }

            if (CitySelector != null)
            {
                SetupField(a => a.City, CitySelector);
                fields.Add(CitySelector);
            }

            if (StateSelector != null)
            {
                SetupField(a => a.State, StateSelector);
                fields.Add(StateSelector);
            }

            if (ZipSelector != null)
            {
                SetupField(a => a.Zip, ZipSelector);
                fields.Add(ZipSelector);
            }

            if (CountrySelector != null)
            {
                SetupField(a => a.Country, CountrySelector);
                fields.Add(CountrySelector);
            }

            // At least one selector must be overridden, or defining the relationship fails.
            if (!fields.Any())
                throw new InvalidOperationException("You must set at override one field to be translated");
        }

        private Expression<Func<TSource, bool>> GetWhereExpression(
            IEnumerable<LambdaExpression> memberExpressions)
        {
            var nullChecks = memberExpressions
                .Select(e => Expression.Call(typeof(string), "IsNullOrEmpty", new[] {typeof(string)},
                    Expression.Call(e.Body, $"{nameof(string.ToString)}", Type.EmptyTypes))).ToArray();

            var firstNullCheck = nullChecks.First();

            Expression notCheck1 = Expression.MakeUnary(ExpressionType.Not, firstNullCheck, typeof(bool));

            return Expression.Lambda<Func<TSource, bool>>(
                nullChecks.Except(new[] {firstNullCheck})
                    .Select(memberExpression =>
                        (Expression)Expression.MakeUnary(ExpressionType.Not, memberExpression, typeof(bool)))
                    .Aggregate(notCheck1, (current, nextCall) => Expression.MakeBinary(ExpressionType.Or, current, nextCall)),
                Array.Empty<ParameterExpression>());
        }

        private void SetupField(
            Expression<Func<Address, object>> conformedFieldSelector,
            Expression<Func<TSource, object>> sourceFieldSelector)
        {
            // This takes the member the selector reads, looking past any conversion wrapping it.
            MemberExpression memberExpression = sourceFieldSelector.GetUnderlyingMemberExpression();

            // The member's ToString() text is tested with string.IsNullOrEmpty.
            var isNullExpression = Expression.Call(typeof(string), $"{nameof(string.IsNullOrEmpty)}", Type.EmptyTypes,
                                        Expression.Call(memberExpression, $"{nameof(string.ToString)}", Type.EmptyTypes));

            // Empty text becomes a null constant and anything else is boxed to object, so a Zip of
            // "" maps to null and "12345" stays "12345".
            var expression = Expression.Condition(
                isNullExpression,
                Expression.Constant(null),
                Expression.Convert(memberExpression, typeof(object)));

            // The new lambda reuses the selector's own parameter so the member expression stays
            // bound, then registers it as the source field equal to the Address column.
            SourceField(SourceTable, Expression.Lambda<Func<TSource, object>>(expression, sourceFieldSelector.Parameters[0]))
                .IsEqualTo(conformedFieldSelector);
        }
    }
}
