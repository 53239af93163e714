// HttpHost.cs and HttpSyncSender.cs import the server's namespace (part 049) but use nothing from
// it; an empty declaration lets them compile without a reference to the server.
namespace ozSMSServer
{
}
