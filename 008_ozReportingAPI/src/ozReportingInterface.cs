using System;
using System.Collections;
using System.Windows.Forms;
using CyneTra;
using System.Xml;
using ozDatabase;
namespace ozReportingAPI
{

	/// <summary>
	/// This class provides a basic SMS envelope to be passed between clients and servers. 
	/// It contains no facilities for multi-part SMS messages.
	/// If an application requires multi-part SMS support to fully implement the interface, 
	/// then a derived class can be used to overload to additional parameters.
	/// </summary>
	public class OzReportingSms
	{

		/// <summary>
		/// Sets a message identifier
		/// </summary>
		public string  MessageId;
		/// <summary>
		/// Gets and sets the message type
		/// </summary>
		public string  MessageType;
		/// <summary>
		/// Gets and sets the sender
		/// </summary>
		public string  Sender;
		/// <summary>
		/// Gets and sets the intended receiver
		/// </summary>
		public string  Receiver;
		/// <summary>
		/// Gets and sets the message data
		/// </summary>
		public string  MessageData;
		/// <summary>
		/// Gets and sets the sent time
		/// </summary>
		public DateTime SentTime;
		/// <summary>
		/// Gets and sets the received time
		/// </summary>
		public DateTime ReceivedTime;
		/// <summary>
		/// Gets and sets the operator names
		/// </summary>
		public string  OperatorNames;


	}

	/// <summary>
	/// This class provides a partially implemented interface to an SMS Reporting Insight.
	/// Client/Server Plugins are passed an object instance of type <code>IOzReporting</code> on initialisation.
	/// The client/server plugin may call methods on <code>IOzReporting</code> to request some action
	/// or uses the methods in <code>IOzReportingEventsImpl</code>.
	/// </summary>
	public class OzReportingEventsImpl : IOzReportingEvents
	{

		/// <summary>
		/// This object is an instance of the parent Reporting Server, which is passed to the plugin when it is initialised.
		/// It is an object of type <code>IOzReporting</code> and allows the plugin to call functions on the reporting server.
		/// </summary>
		public IOzReporting Server = null;


		/// <summary>
		/// This method must not be overloaded and is used internally to pass the parent Reporting Server object instance to the plugin.
		/// </summary>
		public void DoInit( IOzReporting myServer )
		{
			// Server is set before OnInit runs, so an override of OnInit can already call host
			// services such as Log, GetParameter or RegisterMenuItem through Server. Swapping
			// these two lines would leave Server null inside OnInit.
			Server = myServer;
			// DoInit is not virtual, so a derived plugin cannot change this order; it hooks in
			// through OnInit instead. Nothing here catches exceptions. If OnInit throws, the
			// exception reaches the host with Server already assigned.
			OnInit();
		}
		/// <summary>
		/// This method is called by Reporting Host on the AIM Plugin at the point it is loaded. 
		/// The plugin should do any required initialisation at this point.
		/// </summary>
		public virtual void OnInit(){}
		/// <summary>
		/// This method is called by Reporting Host on the AIM Plugin before unloading. 
		/// The plugin should perform any necessary cleanup at this point.
		/// </summary>
		public virtual void OnShutdown(){}
		/// <summary>
		/// This method is called by AIM when a menu item that has been declared is selected in AIM by the user. 
		/// The event should perform the necessary event processing and must return a string. 
		/// What is returned to AIM depends on the context in which the event was raised. 
		/// If AIM raised the event by the user selecting a program menu item you can return 
		/// last program output from this event. If AIM raised the event because a card menu 
		/// item was selected and a card program was not running the response is ignored, 
		/// otherwise processing is as for program menu items.
		/// </summary>
		public virtual object OnMenuItemClick( Hashtable postData,string menuItemName ) { return null; }
		/// <summary>
		/// This method is called by AIM whenever data is posted as output from a program or card program.
		/// It is called when a window that has been opened using AddForm in AIM recives post data from the embedded browser.
		/// The return string should be a valid AIM command or blank if no processing is required.
		/// </summary>
		/// <param name="postData">Contains the posted data as a name-value pair hashtable.</param>
		/// <param name="menuItemName">The name of the menuItem being executed, or blank.</param>
		/// <returns>An AIM command or blank, to be processed by Reporting Host on return from this function.</returns>
		public virtual object OnFormPost( Hashtable postData,string menuItemName ) { return null; }

		/// <summary>
		/// This method is called by AIM if a timed task has been declared in Reporting Host. 
		/// </summary>
		public virtual void OnTimerEvent( Guid timerEventId ) {}
		/// <summary>
		/// This method is called by AIM whenever a an SMS message is received by Reporting Host.
		/// Note that all received messages, whether intended for AIM or not are passed to this function.
		/// </summary>
		/// <param name="msg">The message that has been received.</param>
		public virtual void OnEnvelopeReceived( OzReportingSms msg ) {}
		/// <summary>
		/// This method is called by AIM on SMS Center to indicate whether a message is in delivery, but has not yet delivered to network or device.
		/// </summary>
		/// <param name="msg">The message that has been received.</param>
		public virtual void OnEnvelopeAcceptedForDelivery( OzReportingSms msg ) {}
		/// <summary>
		/// This method is called by AIM on SMS Center to indicate whether a message is has been successfully delivered to network but no confirmation of successful delivery to device has been received. This can happen if the device is out of coverage but SMS Center
		/// accepted the message in delivery and will store and forward in accordance with the SMS coverage plan.
		/// </summary>
		/// <param name="msg">The message that has been received.</param>
		public virtual void OnEnvelopeDeliveredToNetwork( OzReportingSms msg ) {}
		/// <summary>
		/// This method is called by AIM on SMS Center to indicate whether a message is has been successfully delivered to network and device. 
		/// </summary>
		/// <param name="msg">The message that has been received.</param>
		public virtual void OnEnvelopeDeliveredToHandset( OzReportingSms msg ) {}
		/// <summary>
		/// This method is called by AIM on SMS Center to indicate whether a message is has failed delivery. 
		/// </summary>
		/// <param name="msg">The message that has been received.</param>
		public virtual void OnEnvelopeDeliveryFailed( OzReportingSms msg,string errorMessage ) {}
		/// <summary>
		/// This method is called by AIM to find the name of the plugin. 
		/// </summary>
		public virtual string GetInstanceName(){ return "ReportingAPI"; }
    /// <summary>
    /// The default implementation returns String.Empty rather than null, so callers can use the
    /// result without a null check when a plugin does not override Export. The db = null default is
    /// bound from the static type at compile time. It applies only when Export is called through
    /// this class or a subclass. Calls through IOzReportingEvents must pass all six arguments
    /// because the interface declares no default. Overrides should keep the same signature so the
    /// interface keeps mapping to the virtual slot.
    /// </summary>
    public virtual string Export( String format, string toExport, string repDirection, CyneTra.ozHashtable actionParams, XmlTextWriter xm, ozSQL db = null) { return String.Empty; }
	}
}
