/*
 * Builds a Failed outcome whose payload holds the given code, an optional user-defined code and
 * one error with the text and sources.
 */
using PriviNia.Core.SystemInterface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Spectrum.Shared
{
    public class QueuedActionHandlerOutcomeUtils
    {
        public static QueuedActionHandlerOutcome GetFailedOutcome(
            string code, string text, string userDefinedCode = "", string source = "")
        {
            var outcome = new FailureOutput
            {
                code = code,
                user_defined_code = userDefinedCode,
                errors = new List<ActionError> {
                    new ActionError {
                        Text = text,
                        Source = source.Split(',').ToList()
                    }
                }
            };

            return QueuedActionHandlerOutcome.Failed(outcome);
        }
    }
}
