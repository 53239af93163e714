/*
 * Matches messages by delegating to the endpoint-address filter given at construction; the buffer
 * overload creates a message from the buffer and reuses the message overload, so both give the
 * same answer.
 */
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;

namespace elroDex.CPS
{
  public class DebugMessageFilter : MessageFilter
  {
    private readonly EndpointAddressMessageFilter Filter;
    public delegate void Logger(Message m);
    public Logger OnTrue;
    public Logger OnFalse;
    public DebugMessageFilter(EndpointAddressMessageFilter filter)
    {
      Filter = filter;
    }
    override public bool Match(Message message)
    {
      bool ret = Filter.Match(message);
      return ret;
    }
    override public bool Match(MessageBuffer buffer)
    {
      return Match(buffer.CreateMessage());
    }
  }
}
