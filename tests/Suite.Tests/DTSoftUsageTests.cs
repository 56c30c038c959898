/*
 * Checks the SOAP client proxy of each of the three programs against a throwaway HTTP server on
 * the loopback address. Call finds a free port, starts an HttpListener there and answers the first
 * request on a background task. Meanwhile the test's delegate points a proxy's Url at that server
 * and makes the call. Once the call returns, Call waits for the server task, checks the action
 * header, the request's wrapper element and the returned string, and hands back the raw request
 * body. Each test then looks for its own parameter elements in that body. The TortaLixExe alias is
 * what makes the third proxy reachable through the :: form in the MonitorService using.
 */
extern alias TortaLixExe;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using AgService = AsANDAWebService.com.briveria.apservice.DTSoftUsage;
using ClientService = IxreLin.com.briveria.apservice.DTSoftUsage;
using MonitorService = TortaLixExe::TortaLix.com.briveria.apservice.DTSoftUsage;

namespace Suite.Tests
{
    /// <summary>
    /// Each part's DTSoftUsage proxy against a listener on 127.0.0.1 that serves one reply and keeps
    /// the SOAPAction and the request that reached it; each call must return the reply's result string.
    /// </summary>
    public class DTSoftUsageTests
    {
        /// <summary>
        /// The server HTML-encodes this markup into the result element, so Assert.Equal passes only
        /// if the proxy decodes it back to exactly this text.
        /// </summary>
        private const string Success = "<STATUS>SUCCESS</STATUS>";

        private static async Task<string> Call(string method, Func<string, string> send)
        {
            // Binding to port 0 makes the OS pick a free port. The probe is stopped at once so the
            // HttpListener below can take that port, since an HttpListener prefix needs an
            // explicit port number.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // The server task writes these two values, and the test reads them only after await
            // server, so the reads always follow the writes.
            string action = null, request = null;
            Task server = Task.Run(() =>
            {
                // GetContext blocks until the first request arrives; only that one request is ever
                // answered.
                HttpListenerContext context = listener.GetContext();
                action = context.Request.Headers["SOAPAction"];
                using (StreamReader reader = new StreamReader(context.Request.InputStream)) request = reader.ReadToEnd();
                byte[] reply = Encoding.UTF8.GetBytes(
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                    + "<" + method + "Response xmlns=\"http://briveria.com/\"><" + method + "Result>" + WebUtility.HtmlEncode(Success)
                    + "</" + method + "Result></" + method + "Response></soap:Body></soap:Envelope>");
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            });

            try
            {
                // The proxy call is synchronous: it blocks until the server closes the response.
                string result = send("http://127.0.0.1:" + port + "/dtsoftusage.asmx");
                // Awaiting the task also rethrows any exception raised on the server side.
                await server;
                Assert.Equal("\"http://briveria.com/" + method + "\"", action);
                Assert.Contains("<" + method + " xmlns=\"http://briveria.com/\">", request);
                Assert.Equal(Success, result);
                return request;
            }
            finally
            {
                // Closing in finally frees the port even when an assertion or the call fails.
                listener.Close();
            }
        }

        [Fact]
        public async Task SaveAGDataSendsTheInstallTagAndReturnsTheReply()
        {
            // These DateTime values have no Kind, so they serialize with no offset, as
            // 2026-11-02T10:20:30 in the TagTime check shows.
            string request = await Call("SaveAGData", url => new AgService { Url = url }.SaveAGData("YOUR_SERVICE_KEY", "YOUR_PROJECT_KEY",
                "4C4C4544-0042", "1.00.01", "0004", new DateTime(2026, 12, 18, 9, 30, 0), new DateTime(2026, 11, 2, 10, 20, 30),
                "SN-77", "001A2B3C4D5E", "MotherBoard"));

            Assert.Contains("<UUID>4C4C4544-0042</UUID>", request);
            // Putting neighbouring elements in one Contains check also pins their order in the
            // request.
            Assert.Contains("<Version>1.00.01</Version><Code>0004</Code>", request);
            Assert.Contains("<TagTime>2026-11-02T10:20:30</TagTime>", request);
            Assert.Contains("<SerialNumber>SN-77</SerialNumber><MAC>001A2B3C4D5E</MAC><ModelFamily>MotherBoard</ModelFamily>", request);
        }

        [Fact]
        public async Task SaveClientDataSendsTheDeclinedAnswerAndReturnsTheReply()
        {
            string request = await Call("SaveClientData", url => new ClientService { Url = url }.SaveClientData("YOUR_PID", "YOUR_PASSWORD",
                "BSN-1234", "Notebook", "Model X", "Windows 10 Pro", "en-US", new DateTime(2026, 12, 18, 9, 30, 0), false));

            Assert.Contains("<PID>YOUR_PID</PID><PPW>YOUR_PASSWORD</PPW><MachineID>BSN-1234</MachineID><ModelFamily>Notebook</ModelFamily>", request);
            Assert.Contains("<ModelName>Model X</ModelName><OS>Windows 10 Pro</OS><Locale>en-US</Locale>", request);
            // A bool is serialized in lower case, so false becomes "false".
            Assert.Contains("<ReturnStatus>false</ReturnStatus>", request);
        }

        [Fact]
        public async Task SaveSWDataEZSendsAMonthsUsageAndReturnsTheReply()
        {
            // The values that Upload reads from Log\Editor_2026-11.ini.
            string request = await Call("SaveSWDataEZ", url => new MonitorService { Url = url }.SaveSWDataEZ("YOUR_PID", "YOUR_PASSWORD",
                "BSN-1234", "Editor", "2.1.0", 12, 340, false, true, new DateTime(2026, 11, 1), 2, "", "7"));

            Assert.Contains("<MachineID>BSN-1234</MachineID><SWID>Editor</SWID><SWVersion>2.1.0</SWVersion>", request);
            Assert.Contains("<UseCount>12</UseCount><UseTimes>340</UseTimes><Initial>false</Initial><Remove>true</Remove>", request);
            // An empty MAC string is written as the empty element <MAC />, and a midnight
            // RecordMonth still carries its time part.
            Assert.Contains("<RecordMonth>2026-11-01T00:00:00</RecordMonth><Notice>2</Notice><MAC /><CheckCount>7</CheckCount>", request);
        }
    }
}
