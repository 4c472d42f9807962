/*
 * Reads dependent rows from HR_EMP_DEPENDENTS_CRYPTO_MC in two ways: all rows of one company for
 * the base class's bulk read, or a single row found by company, employee and dependent sequence.
 * Both queries execute dci_PAOpenKey in the same batch before the SELECT and go through the base
 * class's QueryToJObjectEnumerable.
 */
#nullable enable
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_dependent_crypto;

/// <summary>
/// Represents a data reader for employee dependents.
/// </summary>
public class EmployeeDependentCryptoDataReader : SpectrumDataReaderBase
{
    /// <summary>
    /// Constructor for the EmployeeDependentCryptoDataReader class.
    /// </summary>
    /// <param name="systemConfig">The system configuration for Spectrum.</param>
    /// <param name="logger">The logger to use for logging.</param>
    public EmployeeDependentCryptoDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : 
        base(systemConfig, logger)
    {
    }

    /// <summary>
    /// The batch runs dci_PAOpenKey before the SELECT on the connection the base class passes in.
    /// The company code is taken from that company's config and bound as a parameter.
    /// </summary>
    protected override IEnumerable<JToken> GetSpectrumObjects(
        SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, 
        IDbConnection connection)
    {
        // language=sql
        var sql = @"EXEC dci_PAOpenKey
                    SELECT * FROM HR_EMP_DEPENDENTS_CRYPTO_MC WITH (NOLOCK)
                    WHERE Company_Code = @CompanyCode";
        
        return QueryToJObjectEnumerable(
            sql,
            new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode },
            connection);
    }

    public JObject GetSingleRecord(
        string CompanyCode, 
        string EmployeeCode, 
        string DependentSequence
        )
    {
        // The connection string comes from the company config for CompanyCode. The connection is
        // disposed when the method returns, after FirstOrDefault has read the result.
        using var connection = new SqlConnection(GetSpectrumCompanyConfig(CompanyCode).ConnectionString);

        //language=sql
        var sql =
            """
            EXEC dci_PAOpenKey
                        SELECT * FROM HR_EMP_DEPENDENTS_CRYPTO_MC WITH (NOLOCK)
                        WHERE Company_Code = @CompanyCode
                        AND Employee_Code = @EmployeeCode
                        AND Employee_Dependent_Seq = @DependentSequence
            """;

        // Yields the first matching row, or null when none matches. The three filters are the
        // columns EmployeeDependentResolver keys on.
        return QueryToJObjectEnumerable(
            sqlQuery: sql,
            parameters: new 
            {
                CompanyCode = CompanyCode, 
                EmployeeCode = EmployeeCode,
                DependentSequence = DependentSequence
            },
            connection
        ).FirstOrDefault();
    }
}
