using System;
using System.Collections.Generic;
using System.Linq;
using elroDex.CPS;
using elroDex.Conversion;
using System.ServiceModel.Dispatcher;

namespace elroDex
{
  /// <summary>
  /// TDC hosts singleton manager. Method are synchronised.
  /// </summary>
  public class TDCServiceHostManager
  {
    /// <summary>
    /// Singleton
    /// </summary>
    private static TDCServiceHostManager Lambert;

    /// <summary>
    /// List of running TDC microservers
    /// </summary>
    private List<TDCServiceHost> TDCServiceHosts;

    /// <summary>
    /// Connection between tdc provider object and TDC service host. One host may be for more providers.
    /// </summary>
    private Dictionary<Main, TDCServiceHost> TDCproviderHostRelation;

    /// <summary>
    /// Common error for all tdc related instances.
    /// </summary>
    private ozError TDCError;

    /// <summary>
    /// Path to tdc settings and executable
    /// </summary>
    private string ExecPath;

    /// <summary>
    /// Creates an instance of a TDC service host manager.
    /// </summary>
    /// <param name="execPath">Driver path</param>
    /// <returns>Manager</returns>
    internal static TDCServiceHostManager CreateInstance(string execPath, ozError tdcError)
    {
      // Only the first call builds the instance, so later calls ignore their execPath and
      // tdcError.
      if (Lambert == null)
      {
        Lambert = new TDCServiceHostManager(execPath, tdcError);
      }
      return Lambert;
    }

    /// <summary>
    /// Create this object.
    /// </summary>
    /// <param name="execPath"></param>
    private TDCServiceHostManager(string execPath, ozError tdcError)
    {
      TDCServiceHosts = new List<TDCServiceHost>();
      TDCproviderHostRelation = new Dictionary<Main, TDCServiceHost>();
      ExecPath = execPath;
      TDCError = tdcError;
    }

    /// <summary>
    /// Add service to the specified address
    /// </summary>
    /// <param name="provider">Connected provider</param>
    /// <param name="newAddress">New address</param>
    /// <param name="path">Specific path to address</param>
    /// <returns>Host for manager</returns>
    public TDCServiceHost AddServiceHost(Main provider, Uri newAddress, string path)
    {
      // Locking TDCServiceHosts also guards TDCproviderHostRelation, and the static notification
      // handlers take the same lock.
      lock (TDCServiceHosts) { 
        // At most one host is expected per base address, matched by Uri equality.
        IEnumerable<TDCServiceHost> MatchingServices = TDCServiceHosts.Where(aTDCservice => aTDCservice.BaseAddresses.Contains(newAddress));
        int matches = MatchingServices.Count();
        if (matches == 0)
        {
          TDCServiceHost newHost = new TDCServiceHost(ExecPath, new Uri[] { newAddress }, new string[] { path });
          try
          {
            // Opening a host for a new address starts it at once. On failure it is closed and
            // nothing is recorded.
            newHost.Open();
          }
          catch (Exception)
          {
            newHost.Close();
            throw;
          }
          TDCServiceHosts.Add(newHost);
          TDCproviderHostRelation[provider] = newHost;
          return newHost;
        }

        if (matches > 1)
        {
          throw new ArgumentException("Too many matched TDC services to add, impossible situation");
        }

        TDCServiceHost oldHost = MatchingServices.First();

        // Path is given without a leading slash, while listener paths have one. For example, "sms"
        // matches "/sms".
        if (oldHost.ChannelDispatchers.Where(chd => chd.Listener.Uri.AbsolutePath.Equals("/" + path)).Count() != 0)
        {
          throw new ArgumentException("Service host found on same uri " + newAddress.AbsoluteUri + path + ".");
        }
        LinkedList<string> paths = new LinkedList<string>();
        foreach (ChannelDispatcherBase ch in oldHost.ChannelDispatchers)
        {
          string AbsPath = ch.Listener.Uri.AbsolutePath;
          // The root listener "/" is skipped and the slash is stripped. With listeners "/a" then
          // "/b" and new path "c", the array becomes {"c","b","a"}.
          if (!AbsPath.Equals("/")) paths.AddFirst(AbsPath.Substring(1));
        }
        paths.AddFirst(path);

        // The replacement stays in Created state. oldOne_Closed opens it only after the old host
        // has released the address.
        TDCServiceHost newHost2 = new TDCServiceHost(ExecPath, new Uri[] { newAddress }, paths.ToArray());
        TDCServiceHosts.Add(newHost2);
        TDCproviderHostRelation[provider] = newHost2;

        TDCServiceHosts.Remove(oldHost);
        // The handler is attached before Abort so the Closed event raised by Abort is not missed.
        oldHost.Closed += oldOne_Closed;
        oldHost.Abort();
        oldHost.Close();
        oldHost = null;
        return newHost2;
      }
    }

    void oldOne_Closed(object sender, EventArgs e)
    {
      TDCServiceHost closedHost = (TDCServiceHost)sender;
      // Unsubscribing first keeps the handler to one run per retired host.
      closedHost.Closed -= oldOne_Closed;
      lock (TDCServiceHosts) { 
        foreach (TDCServiceHost th in TDCServiceHosts)
        {
          // Any host still in Created state is a replacement waiting for its predecessor, so all
          // of them are opened here.
          if (th.State == System.ServiceModel.CommunicationState.Created) th.Open();
        }
      }
    }
    /// <summary>
    /// Is there already some server service on the base address and path?
    /// </summary>
    /// <param name="newaddress">Base address</param>
    /// <param name="path">path to service, not used</param>
    /// <returns></returns>
    public bool Contains(Uri newaddress, string path)
    {
      IEnumerable<TDCServiceHost> MatchingServices = TDCServiceHosts.Where(aTDCService => aTDCService.BaseAddresses.Contains(newaddress));
      int matches = MatchingServices.Count();
      if (matches == 0)
      {
        return false;
      }

      if (matches > 1)
      {
        throw new ArgumentException("Too many matched TDC services in contain survivalence, impossible situation");
      }

      return true;
    }

    /// <summary>
    /// Remove some service
    /// </summary>
    /// <param name="provider">Provider connected</param>
    /// <param name="newAddress">Base address</param>
    /// <param name="path">Service path</param>
    /// <returns></returns>
    public bool RemoveServiceHost(Main provider, Uri newAddress, string path)
    {
      lock (TDCServiceHosts) { 
        IEnumerable<TDCServiceHost> MatchingServices = TDCServiceHosts.Where(aTDCservice => aTDCservice.BaseAddresses.Contains(newAddress));
        int matches = MatchingServices.Count();
        if (matches == 0)
        {
          return false;
        }

        if (matches > 1)
        {
          throw new ArgumentException("Too many matched TDC services to remove, impossible situation");
        }

        TDCServiceHost oldHost = MatchingServices.First();

        // Returns false with no change when this host does not serve the path.
        if (oldHost.ChannelDispatchers.Where(chd => chd.Listener.Uri.AbsolutePath.Equals("/" + path)).Count() == 0)
        {
          return false;
        }

        // Keeps all paths except root and the removed one. For example, "/a" and "/b" minus "b"
        // leaves {"a"}.
        string[] oldPaths = oldHost.ChannelDispatchers.Where(chd =>  {
                                                                       string absPath = chd.Listener.Uri.AbsolutePath; 
                                                                       return  !( absPath.Equals("/") || absPath.Equals("/" + path)) ; 
                                                                     }).Select(chd => chd.Listener.Uri.AbsolutePath.Substring(1)).ToArray(); 
        // When no paths remain, no replacement is built and the address is simply released.
        if (oldPaths.Length != 0)
        {
          TDCServiceHost newHost = new TDCServiceHost(ExecPath, new Uri[] { newAddress }, oldPaths);
          TDCServiceHosts.Add(newHost);
        }
        TDCproviderHostRelation.Remove(provider);
        TDCServiceHosts.Remove(oldHost);
        oldHost.Closed += oldOne_Closed;
        oldHost.Abort();
        oldHost.Close();
        oldHost = null;

        return true;
      }
    }

  /// <summary>
  /// Notification about sms reception from tdc.
  /// </summary>
  /// <param name="tdcSms">Tdc sms structure</param>
  public static void notifySmsReceptionFromTDC(notifySmsReception tdcSms)
  {
    string corr = tdcSms.correlator;
    // itIsHack stays true until a provider matches. A second match reports error 4608 but is still
    // notified.
    bool itIsHack = true;
    lock (Lambert.TDCServiceHosts)
    {
      foreach (KeyValuePair<Main, TDCServiceHost> kvp in Lambert.TDCproviderHostRelation)
      {
        if (kvp.Key.CorrelatorInTDC.Equals(tdcSms.correlator))
        {
          if (!itIsHack)
            Lambert.TDCError.Report(4608, "Impossible situtation, other service found to correlator (" + corr + ") during sms notification.");
          itIsHack = false;
          kvp.Key.notifySmsReceptionFromTDC(tdcSms);
        }
      }
    }
    if (itIsHack) Lambert.TDCError.Report(4608, "Can't find provider to message with correlator (" + corr + "). Problem reported to the nearest tdc service provider, here.");
  }

  /// <summary>
  /// Notification about delivery report for given message.
  /// </summary>
  /// <param name="tdcDlr">Tdc delivery report structure</param>
  public static void notifyDeliveryReportFromTDC(notifySmsDeliveryReceipt tdcDlr)
  {
    string corr = tdcDlr.correlator;
    bool itIsHack = true;
    // Converted before matching, so the central server receives the report even when no provider
    // claims the correlator.
    ozConnectionAPI.OzConnectionDeliveryReport dlr = DeliveryReportConverter.ToOzConnectionDeliveryReport(tdcDlr);
    
    lock (Lambert.TDCServiceHosts)
    {
      foreach (KeyValuePair<Main, TDCServiceHost> kvp in Lambert.TDCproviderHostRelation)
      {
        // Receipts are matched against sent-message correlators, not against CorrelatorInTDC as
        // receptions are.
        if (kvp.Key.IsInSentMessageCorrelators(corr))
        {
          if (!itIsHack)
            Lambert.TDCError.Report(4608, "Impossible situtation, other service found to correlator (" + corr + ") during dlr notification.");
          itIsHack = false;
          kvp.Key.notifySmsDeliveryReceiptFromTDC(tdcDlr);
        }
      }
    }
    if (itIsHack) Lambert.TDCError.Report(4608, "Not found service to DLR with correlator (" + corr + "), reported to the nearest TDC provider,here.");
    // Runs outside the lock, and only when no provider matched: a matched provider has handed
    // the report to its server already.
    if (itIsHack && Main.StaticSmsServer != null) Main.StaticSmsServer.DeliveryReportReceived(dlr);
  }
 }
}
