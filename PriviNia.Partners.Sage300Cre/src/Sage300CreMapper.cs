/*
 * Builds one AutoMapper configuration in the static constructor from several profiles plus one
 * custom converter, and validates it right away. GetMapper hands out mappers built from that
 * shared configuration. TypeMap pairs ODBC model types with their Sdb counterparts, plus one
 * messaging-queue pair.
 */
using AutoMapper;
using PriviNia.Partners.Sage300Cre.MappingProfiles;
using PriviNia.Partners.Sage300Cre.Models.GlMessaging;
using PriviNia.Partners.Sage300Cre.Odbc.Client;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.GlMessagingModels;
using OdbcModels = PriviNia.Partners.Sage300Cre.Odbc.Models;
using Sdb = PriviNia.Partners.Sage300Cre.Models;
using System;
using System.Collections.Generic;

namespace PriviNia.Partners.Sage300Cre
{
    /// <summary>
    /// Used for converting objects between Odbc <=> Sdb <=> Message Queue
    /// This class provides an easy link that sits between three layers
    /// </summary>
    public static class Sage300CreMapper
    {
        /// <summary>
        /// Returns a fresh dictionary on every read, so a caller that changes it does not affect
        /// other callers. Keys are the ODBC or source types and values are the matching Sdb types.
        /// </summary>
        public static Dictionary<Type, Type> TypeMap
        {
            get
            {
                return new Dictionary<Type, Type>
            {
                { typeof(OdbcModels.Construc.Account_GLM), typeof(Sdb.Construc.Account_GLM) },
                { typeof(OdbcModels.SM.Employee_SM), typeof(Sdb.SM.Employee_SM)            },

                // Timberline
                { typeof(OdbcModels.Timberline.JcmMasterCostCodeTm), typeof(Sdb.Timberline.JcmMasterCostCodeTm)            },
                { typeof(OdbcModels.Timberline.JcmMasterCostCodeTmLite), typeof(Sdb.Timberline.JcmMasterCostCodeTmLite)    },
                { typeof(OdbcModels.Timberline.JcmMasterExtraTm), typeof(Sdb.Timberline.JcmMasterExtraTm)                  },
                { typeof(OdbcModels.Timberline.JcmMasterJobTm), typeof(Sdb.Timberline.JcmMasterJobTm)                      },
                { typeof(OdbcModels.Timberline.PrmMasterEmployeeTm), typeof(Sdb.Timberline.PrmMasterEmployeeTm)            },

                // TFacs Errors
                { typeof(IOdbcQueryErrorResponse), typeof(Sdb::OdbcQueryFailure) },

                // Messaging Queue
                { typeof(GlProcessBatch), typeof(Batch) }
            };
            }
        }
        /// <summary>
        /// Assigned only in the static constructor.
        /// </summary>
        private static MapperConfiguration MapperConfiguration { get; set; }
        /// <summary>
        /// Throws if the shared configuration has an unmapped destination member or another
        /// configuration error.
        /// </summary>
        public static void AssertConfigurationIsValid()
        {
            MapperConfiguration.AssertConfigurationIsValid();
        }
        /// <summary>
        /// Replaces member-by-member mapping for query errors: AutoMapper calls Convert instead of
        /// mapping fields.
        /// </summary>
        public class OdbcQueryErrorResponseToOdbcQueryFailureTypeMapper : ITypeConverter<IOdbcQueryErrorResponse, Sdb::OdbcQueryFailure>
        {
            /// <summary>
            /// Fills the destination passed in (or a new one when none is given) and gives it a new random Id, so every mapped
            /// failure gets a unique Id.
            /// </summary>
            public Models.OdbcQueryFailure Convert(IOdbcQueryErrorResponse source, Sdb::OdbcQueryFailure destination, ResolutionContext context)
            {
                destination = destination ?? new Sdb::OdbcQueryFailure();
                destination.OdbcShortErrorText = source.OdbcShortErrorText;
                destination.OdbcRawErrorText = source.OdbcRawErrorText;
                destination.Id = Guid.NewGuid().ToString();
                return destination;
            }
        }
        /// <summary>
        /// Runs once, before the first use of any member. If the validation throws, the error
        /// surfaces as a TypeInitializationException and the class stays unusable for the rest of
        /// the process.
        /// </summary>
        static Sage300CreMapper()
        {
            MapperConfiguration = new MapperConfiguration(cfg =>
            {
            cfg.AddProfile<ConstructProfile>();
            cfg.AddProfile<ServiceManagementProfile>();
            cfg.AddProfile<TimberlineProfile>();
            cfg.AddProfile<DownloadApInvoiceProfile>();
            // Registers the query-error map with the custom converter, so Convert builds the
            // failure object.
            cfg.CreateMap<IOdbcQueryErrorResponse, Sdb::OdbcQueryFailure>()
            .IgnoreDestSdbBaseProperties()
            .ConvertUsing(new OdbcQueryErrorResponseToOdbcQueryFailureTypeMapper());
            cfg.AddProfile<DownloadGlProcessProfile>();
        });
            // Validates at load time, so a bad profile fails on first use rather than during a
            // later mapping.
            Sage300CreMapper.AssertConfigurationIsValid();
        }
        /// <summary>
        /// Gets the global field mapper.
        /// </summary>
        /// <returns>A global mapper for all Sage300 Models.</returns>
        public static IMapper GetMapper()
        {
            // Each call returns a new mapper, and all of them share the one validated
            // configuration.
            return MapperConfiguration.CreateMapper();
        }
        public class Blah
{
    public Blah()
    {
        
    }
}

    }
}
