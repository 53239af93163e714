using System;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace OzUtilASP
{
    /// <summary>
    /// Runs one ASP.NET page of a directory: the directory becomes an ASP.NET application in its own
    /// AppDomain, which loads this assembly from the directory's bin folder (024 copies it there).
    /// </summary>
    public class AspHost
    {
        private readonly Worker worker;
        private readonly string pageFile;

        public AspHost(string physicalDir, string pageFile)
        {
            this.pageFile = pageFile;
            worker = (Worker)ApplicationHost.CreateApplicationHost(typeof(Worker), "/", physicalDir);
        }

        /// <summary>
        /// Requests the page with the query string and returns what it writes.
        /// </summary>
        public string ServePage(string queryString)
        {
            return worker.ProcessRequest(pageFile, queryString);
        }

        /// <summary>
        /// Lives in the application's AppDomain and hands it the requests.
        /// </summary>
        public class Worker : MarshalByRefObject
        {
            public override object InitializeLifetimeService()
            {
                return null;
            }

            public string ProcessRequest(string page, string query)
            {
                StringWriter output = new StringWriter();
                Request request = new Request(page, query, output);
                HttpRuntime.ProcessRequest(request);
                request.Done.WaitOne();
                return output.ToString();
            }
        }

        /// <summary>
        /// The runtime may finish a request on another thread; EndOfRequest tells when it is done.
        /// </summary>
        private class Request : SimpleWorkerRequest
        {
            public readonly ManualResetEvent Done = new ManualResetEvent(false);

            public Request(string page, string query, TextWriter output) : base(page, query, output)
            {
            }

            public override void EndOfRequest()
            {
                base.EndOfRequest();
                Done.Set();
            }
        }
    }
}
