/*
 * Gives Spectrum data exchange handlers shared checks and a reflective call path. A handler
 * resolves a company configuration, which must have a non-blank authorization id.
 * InvokeFromJObject then looks up a method on the authenticated service by name and fills each of
 * its parameters from the JSON property of the same name. It turns the XmlElement[] reply into a
 * SpectrumDataExchangeResult. UDF parameters are packed into a fixed 20-slot array by
 * HandleUdfArray.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services.Protocols;
using System.Xml;

namespace Velrilin.Attachments.Spectrum {
    public class DataExchangeActionHandlerClientBase
    {
        /// <param name="spectrumSystemConfig">The system configuration Context.</param>
        /// <param name="logger">The logging Context.</param>
        public DataExchangeActionHandlerClientBase(SpectrumSystemConfig spectrumSystemConfig, ILogger logger)
        {
            SystemConfig = spectrumSystemConfig;
            Logger = logger;
        }

        protected readonly SpectrumSystemConfig SystemConfig;
        protected readonly ILogger Logger;

        /// <summary>
        /// Returns true or throws, and never returns false, so callers may ignore the result. A
        /// null, empty or whitespace-only id is logged and then rejected with an exception.
        /// </summary>
        protected bool ValidateAuthorizationId(string authorizationId) {
            if (string.IsNullOrWhiteSpace(authorizationId)) {
                Logger.ErrorFormat("Spectrum Data Exchange Authorization Id is not configured.");
                throw new Exception("Spectrum Data Exchange Authorization Id is invalid.");
            }

            return true;
        }

        /// <summary>
        /// Same contract as ValidateAuthorizationId: a blank code is logged and thrown, otherwise
        /// the result is true.
        /// </summary>
        protected bool ValidateCompanyCode(string companyCode) {
            if (string.IsNullOrWhiteSpace(companyCode)) {
                Logger.ErrorFormat("Spectrum Company Code is not configured.");
                throw new Exception("Spectrum Company Code is invalid.");
            }

            return true;
        }

        /// <summary>
        /// Throws when no config exists for the code or when its authorization id is blank. An
        /// InvalidOperationException from the lookup is logged as a duplicate-code case and
        /// rethrown unchanged.
        /// </summary>
        protected SpectrumCompanyConfig GetSpectrumCompanyConfig(string companyCode) {
            try {
                var config = SystemConfig.GetCompanyConfig(companyCode);
                if (config == null) {
                    throw new Exception("No Company Config found for company code " + companyCode);
                }

                ValidateAuthorizationId(config.AuthorizationId);
                return config;
            }
            catch (InvalidOperationException) {
                //this is here instead of inside an if block, because if something
                //really bad happens in GetCompanyConfig, we want to log and re-throw it
                Logger.Error("More than one company config was found for the company code " + companyCode + ".");
                throw;
            }
        }

        protected void HandleUdfArray(List<object> paramList, JObject jobject) {
            // Keys are the property names that begin with "UDF". Names outside UDF1..UDF20, such
            // as UDF21, are collected but never read below.
            var allUdfProperties = jobject.Properties().Where(p => p.Name.StartsWith("UDF")).ToDictionary(u => u.Name);
            // Slots default to empty strings so the service always receives 20 values, with index
            // i holding UDF(i+1). For example, {"UDF3":"x"} gives slot 2 = "x" and leaves the
            // other 19 empty.
            var arrayToPass = Enumerable.Repeat(string.Empty, 20).ToArray();

            if (allUdfProperties.Count > 0) {
                //loop from 1-20
                for (var i = 0; i < 20; i++) {
                    var key = "UDF" + (i + 1);
                    if (allUdfProperties.TryGetValue(key, out var value)) {
                        arrayToPass[i] = value?.Value.ToString();
                    }
                    //else it is already set to an empty string
                }
            }

            // The whole array is added as one element, so it fills a single method parameter.
            paramList.Add(arrayToPass);
        }

        protected SpectrumDataExchangeResult InvokeFromJObject(IAuthenticatedService client, string methodName, JObject jobject) {
            // Type.GetMethod with only a name throws AmbiguousMatchException if the service has
            // overloads of that name.
            var methodInfo = client.GetType().GetMethod(methodName);
            var paramList = new List<object>();
            if (methodInfo == null) {
                throw new Exception("Method not found!");
            }

            // Arguments are built in the method's declared parameter order, matching JSON
            // properties by parameter name. A missing or null property becomes an empty string.
            foreach (var parameterInfo in methodInfo.GetParameters()) {
                if (parameterInfo.Name == "GUID") {
                    // A blank or absent GUID is replaced with a freshly generated one, so each
                    // call carries an identifier.
                    paramList.Add(string.IsNullOrWhiteSpace(jobject[parameterInfo.Name]?.ToString()) ? Guid.NewGuid().ToString() : jobject[parameterInfo.Name]?.ToString());
                }
                else if (parameterInfo.ParameterType.IsArray && parameterInfo.Name == "UDF") {
                    HandleUdfArray(paramList, jobject);
                }
                else {
                    paramList.Add(jobject[parameterInfo.Name]?.ToString() ?? "");
                }
            }

            //calling method with the corresponding data community object and each of the fields from the data community object
            if (methodInfo.Invoke(client, paramList.ToArray()) is XmlElement[] result) {
                return new SpectrumDataExchangeResult {
                    Succeeded = result.Succeeded(),
                    Error = result.GetErrors()
                };
            }

            // Reached when the invoked method returns something other than an XmlElement array,
            // including null.
            throw new Exception("That didn't work!");
        }
    }
}
