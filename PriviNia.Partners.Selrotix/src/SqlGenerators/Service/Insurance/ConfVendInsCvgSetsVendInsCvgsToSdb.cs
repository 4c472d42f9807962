/*
 * Declares an empty public class in the insurance namespace, with no members, mappings or
 * behavior.
 */
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service.Insurance
{
    public class ConfVendInsCvgSetsVendInsCvgsToSdb
    {
    }
}
