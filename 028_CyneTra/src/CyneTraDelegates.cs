/*
 * Declares callback signatures for log messages, error events, thread-module exception messages,
 * and boolean checks on value properties.
 */
namespace CyneTra
{
    public delegate void OnLogWriteType(string msg);
    public delegate void OnErrorType(object o, OzTranslatorErrorEventArgs e);
    public delegate void OnThreadModuleException(string errorMessage);
    public delegate bool OzValueCheckType(OzValueProperties valueProp);
}
