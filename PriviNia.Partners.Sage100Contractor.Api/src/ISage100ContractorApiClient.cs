/*
 * Declares a disposable client that queries, adds and modifies Sage 100 Contractor records through
 * typed models: query types implement IApiQryRq, add types IApiAddRq and modify types IApiModRq,
 * each wrapped in a response object.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Serialization;
using PriviNia.Partners.Sage100Contractor.Api.Logging;
using PriviNia.Partners.Sage100Contractor.Api.Models;
using PriviNia.Partners.Sage100Contractor.Api.Models.FromXml;
using Sage.CRE.Integration;

namespace PriviNia.Partners.Sage100Contractor.Api
{
	public interface ISage100ContractorApiClient : IDisposable
	{
		void Open();
		IEnumerable<ApiQueryResponse<TSageType>> GetAll<TSageType>()
			where TSageType : IApiQryRq;
		ApiQueryResponse<TSageType> GetSingle<TSageType>(int objectId)
			where TSageType : IApiQryRq;
		/// <summary>
		/// AR invoices and daily payroll have their own overloads: an invoice posted from the ToXml
		/// model comes back as the FromXml model.
		/// </summary>
		ApiPostSingleResponse<Models.FromXml.ARInvoice> Post(Models.ToXml.ARInvoice arInvoice);
		ApiPostSingleResponse<Models.ToXml.DailyPayroll> Post(Models.ToXml.DailyPayroll dailyPayroll);
		ApiPostSingleResponse<TSageType> Post<TSageType>(TSageType sageObject)
			where TSageType : class, IApiAddRq;
		ApiPutSingleResponse<TSageType> Put<TSageType>(TSageType sageObject, int id)
			where TSageType : class, IApiModRq;
		ApiPutSingleResponse<Models.ToXml.DailyPayroll> PutDailyPayroll(Models.ToXml.DailyPayroll dailyPayroll);
		IEnumerable<ApiPostSingleResponse<TSageType>> Post<TSageType>(IEnumerable<TSageType> sageObjects)
			where TSageType : class, IApiAddRq;
	}
}
