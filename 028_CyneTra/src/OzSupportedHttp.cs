// OzErrorLog.cs imports this namespace; nothing in it is used, the listener classes live in
// ozSupportedHttp (046). Declared here because an empty namespace is only seen inside its own
// assembly.
namespace OzSupportedHttp
{
}
