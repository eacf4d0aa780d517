namespace QuameTix
{
    /// <summary>
    /// Side of the gateway a diagnostic signal line belongs to; passed as an int to
    /// ParseChangeOfValue and frmDiagnosticSignals.UpdateGridView.
    /// </summary>
    public enum DeviceType
    {
        Internal = 0,
        External = 1
    }
}
