/*
 * Six single-letter codes numbered 1 to 6; no member equals 0.
 */
namespace Velrilin.Attachments.Spectrum.Api
{
    public enum ErrorCode
    {
        A = 1,
        I = 2,
        M = 3,
        S = 4,
        G = 5,
        W = 6
    }
}
