/*
 * Combines two message filters into one: each Match overload hands both inner results to the
 * supplied function, so (a, b) => a && b acts as AND and (a, b) => a || b as OR.
 */
using System;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;

namespace elroDex.CPS
{
  /// <summary>
  /// Decorate filters.
  /// </summary>
  public class BothMessageFilters : MessageFilter
  {

    private readonly MessageFilter filter1;
    private readonly MessageFilter filter2;
    private readonly Func<bool,bool,bool> logic;

    /// <summary>
    /// Both filters
    /// </summary>
    /// <param name="conj">logic</param>
    public BothMessageFilters(Func<bool, bool, bool> conj, MessageFilter first, MessageFilter second)
    {
      //Note: both items need to be non-null
      filter1 = first;
      filter2 = second;
      logic = conj;
    }

    public override bool Match(Message message)
    {
      // Both filters run before logic is called, even when the first result alone would decide the
      // answer.
      return logic(filter1.Match(message), filter2.Match(message));
    }

    public override bool Match(MessageBuffer buffer)
    {
      return logic(filter1.Match(buffer), filter2.Match(buffer));
    }
  }
}
