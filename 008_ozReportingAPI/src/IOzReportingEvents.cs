using System;
using System.Collections;
using System.Windows.Forms;
using CyneTra;
using System.Xml;
using ozDatabase;
namespace ozReportingAPI
{
	/// <summary>
	/// This interface should be implemented by all plugins. AIM will look at the command
	/// line to find a plugin DLL.  The first plugin DLL found will be loaded and this property is used to create
	/// an instance of the object that implements this class.
	/// The functions from this interface will then be called by AIM when necessary.
	/// </summary>
	public interface IOzReportingEvents
	{

		/// <summary>
		/// AIM requires that all plugins are capable of initialization. This method 
		/// is called by AIM at the point it is loaded. The plugin should do any required initialisation at this point.
		/// </summary>
		void DoInit( IOzReporting myServer );
		/// <summary>
		/// This method is called by AIM before unloading, the plugin should perform any necessary cleanup at this point
		/// </summary>
		void OnShutdown();
		/// <summary>
		/// This method is called by AIM when a menu item that has been declared is selected in AIM by the user. 
		/// The event should perform the necessary event processing and must return a string. 
		/// What is returned to AIM depends on the context in which the event was raised. 
		/// If AIM raised the event by the user selecting a program menu item you can return 
		/// last program output from this event. If AIM raised the event because a card menu 
		/// item was selected and a card program was not running the response is ignored, 
		/// otherwise processing is as for program menu items.
		/// </summary>
		object OnMenuItemClick( Hashtable postData,string menuItemName );
		/// <summary>
		/// This method is called by AIM whenever data is posted as output from a program or card program.
		/// It is called when a window that has been opened using AddForm in AIM recives post data from the embedded browser.
		/// The return string should be a valid AIM command or blank if no processing is required.
		/// </summary>
		/// <param name="postData">Contains the posted data as a name-value pair hashtable.</param>
		/// <param name="menuItemName">The name of the menuItem being executed, or blank.</param>
		/// <returns>An AIM command or blank, to be processed by Reporting Host on return from this function.</returns>
		object OnFormPost( Hashtable postData,string menuItemName );

		/// <summary>
		/// This method is called by AIM if a timed task has been declared in Report Host. 
		/// </summary>
		void OnTimerEvent( Guid timerEventId );
		/// <summary>
		/// This method is called by AIM whenever a an SMS message is sent from or received by the Reporting Host.
		/// Note that all sent and received messages, whether intended for AIM or not are passed to this function.
		/// </summary>
		/// <param name="msg">The message that has been received.</param>
		void OnEnvelopeReceived( OzReportingSms msg );
		/// <summary>
		/// This method is called by AIM on SMS Center to indicate whether a message is in delivery, but has not yet delivered to network or device.
		/// </summary>
		/// <param name="msg">The message that has been received.</param>
		void OnEnvelopeAcceptedForDelivery( OzReportingSms msg );
		/// <summary>
		/// This method is called by AIM on SMS Center to indicate whether a message is has been successfully delivered to network but no confirmation of successful delivery to device has been received. This can happen if the device is out of coverage but SMS Center
		/// accepted the message in delivery and will store and forward in accordance with the SMS coverage plan.
		/// </summary>
		/// <param name="msg">The message that has been received.</param>
		void OnEnvelopeDeliveredToNetwork( OzReportingSms msg );
		/// <summary>
		/// This method is called by AIM on SMS Center to indicate whether a message is has been successfully delivered to network and device. 
		/// </summary>
		/// <param name="msg">The message that has been received.</param>
		void OnEnvelopeDeliveredToHandset( OzReportingSms msg );
		/// <summary>
		/// This method is called by AIM on SMS Center to indicate whether a message is has failed delivery. 
		/// </summary>
		/// <param name="msg">The message that has been received.</param>
		void OnEnvelopeDeliveryFailed( OzReportingSms msg,string errorMessage );
		/// <summary>
		/// This method is called when the plugin is loaded.
		/// </summary>
		string GetInstanceName();
    /// <summary>
    /// This declaration gives db no default value, so a caller holding only the interface must
    /// supply every argument, including db. A default declared on an implementing class, such as
    /// the null in OzReportingEventsImpl, is not seen through this interface. Implementations that
    /// have nothing to export can return an empty string, as the base class does. The interface has
    /// no OnInit. Hosts start a plugin only through DoInit, which in the base class sets Server and
    /// then calls OnInit.
    /// </summary>
    string Export(String format, string toExport, string repDirection, CyneTra.ozHashtable actionParams, XmlTextWriter xm, ozSQL db);
	}
}
