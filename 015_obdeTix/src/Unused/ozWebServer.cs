/*
 * Runs an HTTP listener inside an ASP.NET application domain rooted at a given directory and
 * serves requests one at a time on a background thread. addCGI copies extension assemblies into
 * the root's bin folder, updateURL sets the listen address, start launches the request loop and
 * stop ends it. Set url and myError before calling start, because the worker thread reads both.
 */
using System;
using System.Web;
using System.Threading;
using CyneTra;
using System.Web.Hosting;
using System.IO;

namespace obdeTix.Unused
{
	/// <summary>
	/// Class to control the HTTP server hosted in an ASP.NET application domain
	/// </summary>
	internal class OzWebServer
	{
		public bool started = false;				
		
		private string url;
		private readonly string dirname;
		public OzError myError;
		public bool logcommunication = false;

		public OzWebServer(string wwwRoot)
		{		
			dirname = CyneTraStrings.SimplifyPath(wwwRoot);			
		}

		public bool addCGI(string[] sourceFiles, out string errorMessage)
		{
			errorMessage = "";
			// Stops at the first file that fails and leaves that file's message in errorMessage;
			// an empty list succeeds.
			foreach (string path in sourceFiles)
			{
				if (!addCGI(path, out errorMessage))
					return false;
			}
			return true;
		}

		public bool addCGI(string sourceFile, out string errorMessage) 
		{
			// The destination keeps the source's file name, so a source path ending in ext.dll is
			// copied as ext.dll.
			string destName = Path.GetFileName(sourceFile);
			return addCGI(sourceFile, destName, out errorMessage);
		}

		public bool addCGI(string sourceFile, string destName, out string errorMessage) 
		{
			errorMessage = "";
			try 
			{
				if (!File.Exists(sourceFile)) 
				{
					errorMessage = "Cannot find file: " + sourceFile;
					return false;
				}
				string destPath = dirname + CyneTraStrings.FileSep + "bin";
				CyneTraWindows.OzCreateDirIfNe(destPath);
				string destFile = destPath + CyneTraStrings.FileSep + destName;
				// An existing copy is deleted first because File.Copy without the overwrite flag
				// throws when the target exists.
				if (File.Exists(destFile)) 
				{
					File.Delete(destFile);
				}
				File.Copy(sourceFile, destFile);
			}
			catch (Exception e)
			{
				errorMessage = e.Message;
				return false;
			}
			return true;
		}

		

		public void updateURL(string listenURL)
		{
			url = listenURL;
		}

		private Thread httpRequestProcessingThread;
		private HttpListenerWrapper lw;

		
		


		public void start() 
		{
			httpRequestProcessingThread = new Thread(new ThreadStart(startProcessing));
			httpRequestProcessingThread.Start();
		}


		private void startProcessing() 
		{
			try {					
				lw = (HttpListenerWrapper) ApplicationHost.CreateApplicationHost(
					typeof(HttpListenerWrapper), "/", dirname);
								
				string[] prefixes = {url};
				lw.Configure(prefixes, "/", dirname);				
				lw.Start();				
				// If host creation fails, started stays false, the loop below is skipped and the
				// thread ends.
				started = true;
			}
			catch (Exception e) {
				myError.Report(OzError.ERROR_VIP_NOTIFICATIONSERVER_CANNOTSTART, "MSG", e.Message);
				started = false;
			}
			
			while (started && lw != null) 
			{
                try
                {
					lw.ProcessRequest();					
                }
                catch (Exception e)
                {
					myError.Report(OzError.ERROR_VIP_WEBSERVER, "MSG", e.Message);
					// A failed request is logged and followed by a ten-second pause, then the loop
					// continues until stop clears started.
					System.Threading.Thread.Sleep(TimeSpan.FromSeconds(10));
                }
			}			
		}

		public void  stop()
		{
			if (started)
			{
				try
				{
					// Clearing started before Stop keeps the worker from starting another request;
					// any exception from Stop is ignored.
					started = false;
					lw.Stop();
				}
				catch 
				{
				}
			}
			return;    
		}
	}
}
