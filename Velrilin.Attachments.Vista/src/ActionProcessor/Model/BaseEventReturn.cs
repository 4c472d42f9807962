/*
 * Carries an action's success flag and its error list. Every constructor that takes a text adds
 * exactly one error, even when success is true.
 */
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.FormTooling;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class BaseEventReturn
    {
        public bool Success { get; set; }

        public List<ActionError> Errors { get; set; }

        public BaseEventReturn()
        {
            Errors = new List<ActionError>();
        }

        public BaseEventReturn(bool success, string text) : this()
        {
            Success = success;
            Errors.Add(new ActionError() { Text = text });
        }

        public BaseEventReturn(bool success, string text, string source) : this()
        {
            Success = success;
            // Source is split on commas with no trimming, so "Co, Mth" gives "Co" and " Mth"; a
            // null source throws.
            Errors.Add(new ActionError
            {
                Text = text,
                Source = source.Split(',').ToList()
            });
        }

        public BaseEventReturn(bool success, string text, List<string> source) : this()
        {
            Success = success;
            Errors.Add(new ActionError
            {
                Source = source,
                Text = text
            });
        }
    }

    public static class BaseEventReturnExtensions
    {
        /// <summary>
        /// The object initializer replaces the "Bad Request" error added by the constructor. The
        /// result holds one error per validation result, each naming its property. An empty
        /// sequence yields a failure with no errors.
        /// </summary>
        public static BaseEventReturn ConvertToFailedBaseEventReturn(this IEnumerable<ValidationResult> validationResults)
        {
            return new BaseEventReturn(false, "Bad Request")
            {
                Errors = validationResults.Select(x => new ActionError
                {
                    Source = new List<string> { x.ValidatedPropertyName },
                    Text = x.ErrorMessage ?? "Vista did not provide an error message."
                }).ToList()
            };
        }
    }
}
