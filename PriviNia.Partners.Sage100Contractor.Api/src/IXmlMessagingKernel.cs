/*
 * Contract for a disposable channel that sends one XML request element and returns the response
 * element.
 */
using System;
using System.Xml.Linq;
using PriviNia.Partners.Sage100Contractor.Api.Logging;
using Sage.CRE.Integration;

namespace PriviNia.Partners.Sage100Contractor.Api
{
	public interface IXmlMessagingKernel : IDisposable
	{
		XElement SendMessage(XElement xmlMessage);
		void Open();
	}
}
