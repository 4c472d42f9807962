namespace PriviNia.Partners.Selrotix
{
    /// <summary>
    /// The Viewpoint data type input types (DDDT.InputType) that ViewpointFormatter formats:
    /// plain text, and multi-part text such as job, phase and GL account numbers, whose input mask
    /// Viewpoint applies.
    /// </summary>
    internal static class VPInputType
    {
        public const int Text = 0;
        public const int MaskedText = 5;
    }
}
