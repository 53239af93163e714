/*
 * Implements a host application hook that describes itself as a forwarder, hides the General and
 * ServicePeriod configuration tabs, and passes each received message unchanged to
 * SmsServer.SendMessage. The host calls these overrides; no state is kept between calls.
 */
using System;
using ozApplicationAPI;

namespace draneVio
{
	public class Main : ozApplicationAPI.OzApplicationEventsImpl
	{							
		public override bool OnGetConfigFormTabVisibility(string tabName)
		{
			// return true if the tab is visible, false otherwise;
			switch(tabName)
			{
				case "General": return false;
				case "ServicePeriod": return false;
				case "Logging": return true;
				case "Advanced": return true;
			}

			// Tab names not listed above fall through to visible.
			return true;
		}

		public override OzApplicationDescription OnGetDescription()
		{
			OzApplicationDescription desc= new OzApplicationDescription();
			desc.ServiceName				= "Forwarder";
			desc.ServiceIcon80X56			= "forwarder.gif";
			desc.ServiceDescription			= "This is forwarder application, that can be used to forward messages from one service provider to another. This user does not change the originator and the recipient address.";
			desc.ServiceDescriptionShort	= "This is forwarder application, that can be used to forward messages from one service provider to another.";
			desc.ServiceGroup				= "Application interfaces";

			desc.LicenceName				= "FWD";

			return desc;
		}

		public override bool OnMessageReceived(OzApplicationSMS sms)
		{
			try
			{
				SmsServer.SendMessage(sms);
				return true;

			}
			catch( Exception )
			{	
				// Any exception from sending is swallowed and reported to the host only as false.
				return false;
			}


		}
	}
}
