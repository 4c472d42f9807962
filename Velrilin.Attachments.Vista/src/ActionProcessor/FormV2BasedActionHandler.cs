/*
 * Base for queued action handlers that build a form, run it on a database transaction, and turn
 * its result into a QueuedActionHandlerOutcome. A subclass supplies CreateForm and the form-level
 * HandleQueuedActionAsync, which gets the action's input already parsed into a JObject and reports
 * back through Success, Failed, BadRequest, NotFound or UnexpectedError. Both public overloads
 * call CreateForm and then the form-level method, in that order, on the same transaction. One uses
 * a transaction the caller owns; the other opens its own connection and commits only on success.
 * Exceptions raised inside the try are logged and become UnexpectedError outcomes.
 */
using Dapper;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor
{
    /// <summary>
    /// TSuccess must be a reference type because FormResult constrains its first type parameter to
    /// class.
    /// </summary>
    public abstract class FormV2BasedActionHandler<TSuccess> : ActionHandlerBase
        where TSuccess: class
    {
        /// <summary>
        /// Implemented per action: does the work with the form and transaction and returns a result
        /// built with Success, Failed or the error helpers. An exception thrown here is also
        /// acceptable, as both callers log it and convert it to a Failed outcome.
        /// </summary>
        protected abstract Task<FormResult<TSuccess, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject);
        /// <summary>
        /// Called once per handling, before the form-level handler, with the transaction used for
        /// the rest of the action.
        /// </summary>
        protected abstract Form CreateForm(IDbTransaction transaction);

        /// <summary>
        /// Hook that receives the parsed input before any connection is opened; only the
        /// CancellationToken overload calls it, so changes made here reach CreateForm and the form
        /// handler only on that path.
        /// </summary>
        protected virtual void BeforeFormHandle(JObject inputJObject)
        {
        }

        /// <summary>
        /// Runs the action inside a transaction the caller supplies and owns: it neither commits
        /// nor rolls back, so after a success outcome the caller must commit for the changes to
        /// persist.
        /// </summary>
        public async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, IDbTransaction transaction)
        {
            // Parsing happens before the try, so malformed InputJson throws to the caller instead
            // of becoming a Failed outcome.
            var inputJObject = JObject.Parse(actionInstance.InputJson);

            try
            {
                var form = CreateForm(transaction);

                var result = await HandleQueuedActionAsync(form, transaction, inputJObject);

                if (result.Output is TSuccess success)
                {
                    return QueuedActionHandlerOutcome.Successful(success, result.CacheChanges);
                }

                if (result.Output is ActionErrorResponse error)
                {
                    return QueuedActionHandlerOutcome.Failed(error);
                }
            }
            catch (Exception e)
            {
                Logger.Error($"An error occurred when handling the action.", e);

                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponse(e, ActionErrorResponseCode.UnexpectedError));
            }

            // Reached only when Output is neither TSuccess nor ActionErrorResponse; the FormResult
            // constructors accept only those two types.
            throw new InvalidOperationException("Unhandled output type.");
        }

        /// <summary>
        /// Self-contained overload: opens a connection from SystemConfig.ConnectionString and a
        /// transaction of its own, and the cancellation token reaches only OpenAsync.
        /// </summary>
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var inputJObject = JObject.Parse(actionInstance.InputJson);

            try
            {
                // An exception thrown by the hook is caught below and becomes an UnexpectedError
                // outcome.
                BeforeFormHandle(inputJObject);

                using (var conn = new SqlConnection(SystemConfig.ConnectionString))
                {
                    await conn.OpenAsync(cancellationToken);

                    using (var trans = conn.BeginTransaction())
                    {
                        var form = CreateForm(trans);

                        var result = await HandleQueuedActionAsync(form, trans, inputJObject);

                        if (result.Output is TSuccess success)
                        {
                            // Commit happens only on the success path; on the error path or an
                            // exception the transaction is disposed uncommitted, which rolls back
                            // any writes the form made.
                            trans.Commit();

                            return QueuedActionHandlerOutcome.Successful(success, result.CacheChanges);
                        }

                        if (result.Output is ActionErrorResponse error)
                        {
                            return QueuedActionHandlerOutcome.Failed(error);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error($"An error occurred when handling the action.", e);

                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponse(e, ActionErrorResponseCode.UnexpectedError));
            }

            throw new InvalidOperationException("Unhandled output type.");
        }

        /// <summary>
        /// Pairs the payload with the cache changes passed on to
        /// QueuedActionHandlerOutcome.Successful; a null payload throws.
        /// </summary>
        protected FormResult<TSuccess, ActionErrorResponse> Success(TSuccess success, Dictionary<string, List<CacheChange>> cacheChanges)
        {
            if (success == null)
            {
                throw new ArgumentNullException(nameof(success));
            }

            return new FormResult<TSuccess, ActionErrorResponse>(success, cacheChanges);
        }

        protected FormResult<TSuccess, ActionErrorResponse> Failed(ActionErrorResponse error)
        {
            if (error == null)
            {
                throw new ArgumentNullException(nameof(error));
            }

            return new FormResult<TSuccess, ActionErrorResponse>(error);
        }

        /// <summary>
        /// Each error helper creates a fresh ActionErrorResponse with only Code set and returns a
        /// chainable result, e.g. return BadRequest().WithError("name", "Name is required");
        /// </summary>
        protected ActionErrorV1FormResult<TSuccess> BadRequest()
        {
            return new ActionErrorV1FormResult<TSuccess>(new ActionErrorResponse
            {
                Code = ActionErrorResponseCode.BadRequest
            });
        }

        protected ActionErrorV1FormResult<TSuccess> NotFound()
        {
            return new ActionErrorV1FormResult<TSuccess>(new ActionErrorResponse
            {
                Code = ActionErrorResponseCode.NotFound
            });
        }

        protected ActionErrorV1FormResult<TSuccess> UnexpectedError()
        {
            return new ActionErrorV1FormResult<TSuccess>(new ActionErrorResponse
            {
                Code = ActionErrorResponseCode.UnexpectedError,
            });
        }

        /// <summary>
        /// Lifts the properties of a nested object to the top level, then removes the nested
        /// property. Example: {"id":1,"addr":{"city":"X"}} with key "addr" becomes
        /// {"id":1,"city":"X"}. A lifted name that already exists at the top level is overwritten.
        /// </summary>
        protected void FlattenPropertyAndRemoveIfPresent(JObject obj, string key)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            // SelectToken reads key as a JSON path, while Remove below takes it as a plain
            // property name.
            var childValue = obj.SelectToken(key);

            // A missing key leaves obj unchanged.
            if (childValue is null)
            {
                return;
            }

            if (childValue is JObject childObj)
            {
                foreach (var child in childObj.Properties())
                {
                    obj[child.Name] = child.Value;
                }

                obj.Remove(key);

                return;
            }

            // A present value that is not an object, such as a string or an array, throws and
            // leaves obj unchanged.
            throw new ArgumentException("Child value is not a JObject.");
        }

        /// <summary>
        /// Gathers every top-level property whose name starts with "ud" (case-sensitive) under a
        /// new "__custom_fields" object. Example: {"name":"a","udColor":"red"} becomes
        /// {"name":"a","__custom_fields":{"udColor":"red"}}.
        /// </summary>
        protected void MoveUserDefinedFieldsToCustomFieldsForCacheWrite(JObject jObject)
        {
            // Names are copied to an array first because removing properties while enumerating
            // jObject.Properties() would invalidate the enumeration.
            var fields = jObject.Properties().Where(s => s.Name.StartsWith("ud")).Select(s => s.Name).ToArray();

            // With no matching fields the object is left as is and no "__custom_fields" key is
            // added.
            if (!fields.Any())
            {
                return;
            }

            var customFields = new JObject();

            foreach (var field in fields)
            {
                customFields[field] = jObject[field];

                jObject.Remove(field);
            }

            // Assignment replaces any "__custom_fields" value already present.
            jObject["__custom_fields"] = customFields;
        }

        /// <summary>
        /// Holds either a success payload or an error in the untyped Output, and callers tell which
        /// by type pattern; both constructors reject null.
        /// </summary>
        protected class FormResult<T1, TError>
            where T1 : class
			where TError : class
        {
            public object Output { get; }
            /// <summary>
            /// Set only by the success constructor, so it stays null on error results.
            /// </summary>
            public object CacheChanges { get; }

            internal FormResult(T1 output, object cacheChanges)
            {
                Output = output ?? throw new ArgumentNullException(nameof(output));
                CacheChanges = cacheChanges;
            }

            internal FormResult(TError error)
            {
                Output = error ?? throw new ArgumentNullException(nameof(error));
            }
        }

        /// <summary>
        /// Error result with a typed Output and WithError methods that append DetailedError entries
        /// and return the same instance, so calls can be chained.
        /// </summary>
        protected class ActionErrorV1FormResult<T1> : FormResult<T1, ActionErrorResponse>
            where T1 : class
        {
            public new ActionErrorResponse Output => (ActionErrorResponse)base.Output;

            internal ActionErrorV1FormResult(ActionErrorResponse error)
                : base(error)
            {

            }

            public ActionErrorV1FormResult<T1> WithError(string errorText)
            {
                Output.Errors.Add(new DetailedError
                {
                    Text = errorText
                });

                return this;
            }

            /// <summary>
            /// Source = { source } is a collection initializer: it adds to the Source collection
            /// the new DetailedError already holds rather than assigning a new one.
            /// </summary>
            public ActionErrorV1FormResult<T1> WithError(string source, string errorText)
            {
                Output.Errors.Add(new DetailedError
                {
                    Source = { source },
                    Text = errorText
                });

                return this;
            }

            /// <summary>
            /// sources is copied with ToList, so later changes to the caller's sequence do not
            /// reach the error.
            /// </summary>
            public ActionErrorV1FormResult<T1> WithError(IEnumerable<string> sources, string errorText)
            {
                Output.Errors.Add(new DetailedError
                {
                    Source = sources.ToList(),
                    Text = errorText,
                });

                return this;
            }
        }

        protected FormV2BasedActionHandler(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }
    }
}
