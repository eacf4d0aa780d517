namespace QuameTix
{
    /// <summary>
    /// Result of a request to the template server. JalvirixServer puts Enum.GetName of it in the
    /// exception text, so the names are what the log shows.
    /// </summary>
    public enum ServerError
    {
        NO_ERROR,
        ERROR_CONNECTING,
        ERROR_REQUEST,
        ERROR_NOTFOUND,
        ERROR_JSON
    }
}
