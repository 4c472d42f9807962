/*
 * Adds FluentValidation rule-builder shortcuts: one requires a non-empty string capped at a
 * maximum length, giving each failure its own message, and the other accepts only exact yyyy-MM-dd
 * date strings.
 */
using PriviNia.Core.Extensions;
using FluentValidation;
using System;
using System.Globalization;

namespace Velrilin.Attachments.Sage100.Validation
{
    public static class Extensions
	{
        /// <summary>
        /// NotEmpty rejects null, empty and whitespace-only strings; with maxLength 10, a value of
        /// 10 characters passes and 11 fails.
        /// </summary>
        public static IRuleBuilder<TModel, string> RequiredWithMaxLength<TModel>(this IRuleBuilder<TModel, string> ruleBuilder, int maxLength)
        {
            return ruleBuilder.NotEmpty().WithMessage("Please enter a value.")
                                .MaximumLength(maxLength).WithMessage($"Maximum length for this value is {maxLength}.");
        }

        public static IRuleBuilder<TModel, string> ValidDateStringFormat<TModel>(this IRuleBuilder<TModel, string> ruleBuilder)
        {
            // The null format provider means the current culture is used; null input fails, and a
            // one-digit month or day fails because MM and dd need two digits.
            return ruleBuilder.Must(x => DateTime.TryParseExact(x, "yyyy-MM-dd", null, DateTimeStyles.None, out DateTime result))
                .WithMessage("Date string not in valid format yyyy-MM-dd.");
        }
    }
}
