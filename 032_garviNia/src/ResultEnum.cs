namespace garviNia
{
    /// <summary>
    /// OnSubmit's results as the server reads them: 0 sent, 1 not sent.
    /// </summary>
    public enum ResultEnum
    {
        SMS_RESULT_OK = 0,
        SMS_RESULT_FAILED = 1
    }
}
