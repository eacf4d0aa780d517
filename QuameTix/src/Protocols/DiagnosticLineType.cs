namespace QuameTix.Protocols
{
    /// <summary>
    /// Diagnostic window a console line from the gateway belongs to.
    /// </summary>
    public enum DiagnosticLineType
    {
        GENERAL,
        INTERNAL,
        INTERNAL_SIGNAL,
        EXTERNAL,
        EXTERNAL_SIGNAL
    }
}
