/*
 * Stores key ids against ServiceSync ids for each Viewpoint type and job id. Keys can be written
 * one pair at a time or as a dictionary, so each service id appears at most once per call.
 */
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace PriviNia.Partners.Selrotix.Keys
{
    public interface IKeyWriter
    {
        Task WriteKey(Type viewpointType, int serviceDbId, long keyId, string jobId);
        Task WriteKeys(Type viewpointType, Dictionary<int, long> serviceDbIdKeyIdPairs, string jobId);
    }
}
