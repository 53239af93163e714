namespace ozAddressbookAPI
{
    /// <summary>
    /// Outcome of an address book operation. The import/export classes use Successful and Failed,
    /// the SQL address book SUCCESS and FAILURE; both spellings are the same values.
    /// </summary>
    public enum ContactResult
    {
        Successful,
        Failed,
        NotSupported,
        SUCCESS = Successful,
        FAILURE = Failed
    }

    /// <summary>
    /// State returned by OnConnect. An address book that connects in the background answers
    /// CONNECTING at once.
    /// </summary>
    public enum ConnState
    {
        CONNECTED,
        CONNECTING
    }

    /// <summary>
    /// The item property a lookup compares.
    /// </summary>
    public enum PropertyType
    {
        Id,
        Name
    }
}
