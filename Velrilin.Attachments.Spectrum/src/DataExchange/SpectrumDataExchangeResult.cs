/*
 * Holds a success flag together with an ActionErrorResponseV1 for errors.
 */
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Spectrum.DataExchange
{
    public class SpectrumDataExchangeResult
    {
        public bool Succeeded { get; set; }
        public ActionErrorResponseV1 Error { get; set; }
    }
}
