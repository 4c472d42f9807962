/*
 * Calls methods of a Spectrum data exchange client by reflection, building their arguments from a
 * JSON object. It also checks a company's configuration before a call is made. InvokeFromJObject
 * matches each parameter to the JSON property with the same name, and HandleUdfArray packs the UDF
 * fields into one array. The XmlElement[] the method returns becomes a SpectrumDataExchangeResult.
 * Missing configuration, missing methods and unexpected results all throw instead of returning a
 * failure value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.DataExchange
{
    public class DataExchangeActionHandlerClientBase
    {
        protected readonly SpectrumSystemConfig SystemConfig;
        protected readonly ILogger Logger;
        
        public DataExchangeActionHandlerClientBase(SpectrumSystemConfig spectrumSystemConfig, ILogger logger)
        {
            SystemConfig = spectrumSystemConfig;
            Logger = logger;
        }
        
        /// <summary>
        /// This throws instead of returning false, so a true result only ever means a non-blank
        /// value. The error is logged before the throw.
        /// </summary>
        protected bool ValidateAuthorizationId(string authorizationId)
        {
            if (string.IsNullOrWhiteSpace(authorizationId))
            {
                Logger.ErrorFormat("Spectrum Data Exchange Authorization Id is not configured.");
                throw new System.Exception("Spectrum Data Exchange Authorization Id is invalid.");
            }

            return true;
        }

        protected bool ValidateCompanyCode(string companyCode)
        {
            if (string.IsNullOrWhiteSpace(companyCode))
            {
                Logger.ErrorFormat("Spectrum Company Code is not configured.");
                throw new System.Exception("Spectrum Company Code is invalid.");
            }

            return true;
        }

        /// <summary>
        /// Throws when no config exists for the code, and through ValidateAuthorizationId when its
        /// AuthorizationId is blank. An InvalidOperationException from the lookup is logged as a
        /// duplicate company code and rethrown unchanged.
        /// </summary>
        protected SpectrumCompanyConfig GetSpectrumCompanyConfig(string companyCode)
        {
            try
            {
                var companyConfig = SystemConfig.GetCompanyConfig(companyCode);
                if (companyConfig == null)
                {
                    throw new System.Exception("No Company Config found for company code " + companyCode);
                }
                ValidateAuthorizationId(companyConfig.AuthorizationId);

                return companyConfig;
            }
            catch (System.InvalidOperationException)
            {
                Logger.Error($"More than one company config was found for the company code " + companyCode + ".");
                throw;
            }
        }

        /// <summary>
        /// Builds the fixed 20-slot UDF argument. Index i holds the text of property UDF{i+1}, and
        /// every other slot is an empty string. For example, UDF3 = "A" and UDF25 = "B" give index
        /// 2 = "A" and nineteen empty strings, because names past UDF20 are never looked up.
        /// </summary>
        protected void HandleUdfArray(List<object> paramList, JObject jobject)
        {
            var udfDictionary = jobject.Properties()
                .Where(p => p.Name.StartsWith("UDF"))
                .ToDictionary(u => u.Name);
            var udfArray = Enumerable.Repeat(string.Empty, 20).ToArray();
            if (udfDictionary.Count > 0)
            {
                for (var i = 0; i < 20; i++)
                {
                    var udfKey = $"{"UDF"}{i + 1}";
                    if (udfDictionary.TryGetValue(udfKey, out JProperty udfValue))
                    {
                        udfArray[i] = udfValue.Value.ToString();
                    }
                }
            }

            paramList.Add(udfArray);
        }

        /// <summary>
        /// Arguments are matched by parameter name, not by position. A parameter with no matching
        /// property gets an empty string, so every argument is a string or a string array.
        /// </summary>
        protected SpectrumDataExchangeResult InvokeFromJObject(IAuthenticatedService client, string methodName, JObject jobject)
        {
            var ws = client.GetType();
            MethodInfo method = ws.GetMethod(methodName);
            var paramList = new List<object>();
            if (method == null)
            {
                throw new System.Exception("Method not found!");
            }
            foreach (var param in method.GetParameters())
            {
                if(param.Name == "GUID")
                {
                    // A missing or blank GUID property is replaced with a newly generated one, so
                    // each call carries an identifier.
                    paramList.Add(string.IsNullOrWhiteSpace(jobject[param.Name]?.ToString()) ? System.Guid.NewGuid().ToString() : jobject[param.Name]?.ToString());
                }
                else if (param.ParameterType.IsArray && param.Name == "UDF")
                {
                    HandleUdfArray(paramList, jobject);
                }
                else
                {
                    paramList.Add(jobject[param.Name]?.ToString() ?? "");
                }
            }

            // Only an XmlElement[] result is interpreted. Any other return, including null,
            // throws.
            if (method.Invoke(client, paramList.ToArray()) is XmlElement[] resultElement)
            {
                return new SpectrumDataExchangeResult
                {
                    Succeeded = resultElement.Succeeded(),
                    Error = resultElement.GetErrors()
                };
            }
            else
            {
                throw new System.Exception("That didn't work!");
            }
        }
    }
}
