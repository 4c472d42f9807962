/*
 * Declares an empty generic class with two type parameters. It is a distinct type from the
 * one-parameter UniversalPluginRequestHandler that the handlers derive from.
 */
using AutoMapper;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.UniversalRequestHandler;
using PriviNia.Core.UniApiModels;
using PriviNia.Partners.Sage100Contractor.ConfigModels;
using Newtonsoft.Json;
using System.Data.SqlClient;

namespace PriviNia.Partners.Sage100Contractor.UniversalApiHandlers
{
    public class UniversalPluginRequestHandler<T1, T2>
    {
    }
}
