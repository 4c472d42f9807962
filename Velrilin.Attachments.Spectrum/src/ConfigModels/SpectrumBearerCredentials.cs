/*
 * Holds one company's API credentials for the Spectrum data exchange. The attributes give each
 * setting a display title and mark the client id and secret as sensitive for the configuration
 * schema.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System;

namespace Velrilin.Attachments.Spectrum.ConfigModels
{
    public class SpectrumBearerCredentials
    {
        [SensitiveData]
        [Title("Data Exchange Client Id")]
        public string ClientId { get; set; } = null!;


        [SensitiveData]
        [Title("Data Exchange Client Secret")]
        public string ClientSecret { get; set; } = null!;

        [Title("Use Spectrum Enhanced Security")]
        public bool UseEnhancedSecurity { get; set; }

        [Title("Data Exchange Client Secret Expiration Date")]
        public DateTime? SecretExpirationDate { get; set; }

        /// <summary>
        /// The enhanced connection mapping sets this to 32; the basic mapping leaves it at zero.
        /// </summary>
        [Title("Number of days to rotate the secret before expires")]
        public int NumberDaysToRotateBeforeExpires { get; set; }
    }
}
