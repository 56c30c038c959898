using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using AsANDAWebService.com.briveria.apservice;
using Xunit;

namespace Suite.Tests
{
    public class DTSoftUsageTests
    {
        private const string Reply =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
            + "<SaveAGDataResponse xmlns=\"http://briveria.com/\"><SaveAGDataResult>&lt;STATUS&gt;SUCCESS&lt;/STATUS&gt;</SaveAGDataResult></SaveAGDataResponse>"
            + "</soap:Body></soap:Envelope>";

        [Fact]
        public async Task SaveAGDataSendsTheInstallTagAndReturnsTheReply()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            string action = null, request = null;
            Task server = Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                action = context.Request.Headers["SOAPAction"];
                using (StreamReader reader = new StreamReader(context.Request.InputStream)) request = reader.ReadToEnd();
                byte[] reply = Encoding.UTF8.GetBytes(Reply);
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            });

            try
            {
                DTSoftUsage service = new DTSoftUsage();
                service.Url = "http://127.0.0.1:" + port + "/dtsoftusage.asmx";
                string result = service.SaveAGData("YOUR_SERVICE_KEY", "YOUR_PROJECT_KEY", "4C4C4544-0042", "1.00.01", "0004",
                    new DateTime(2026, 12, 18, 9, 30, 0), new DateTime(2026, 11, 2, 10, 20, 30), "SN-77", "001A2B3C4D5E", "MotherBoard");
                await server;

                Assert.Equal("<STATUS>SUCCESS</STATUS>", result);
                Assert.Equal("\"http://briveria.com/SaveAGData\"", action);
                Assert.Contains("<SaveAGData xmlns=\"http://briveria.com/\">", request);
                Assert.Contains("<UUID>4C4C4544-0042</UUID>", request);
                Assert.Contains("<Version>1.00.01</Version><Code>0004</Code>", request);
                Assert.Contains("<TagTime>2026-11-02T10:20:30</TagTime>", request);
                Assert.Contains("<SerialNumber>SN-77</SerialNumber><MAC>001A2B3C4D5E</MAC><ModelFamily>MotherBoard</ModelFamily>", request);
            }
            finally
            {
                listener.Close();
            }
        }
    }
}
