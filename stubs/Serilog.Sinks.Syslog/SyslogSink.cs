// Stand-in for Serilog.Sinks.Syslog (not served here): formats each event as an RFC 5424 syslog
// message and sends it over UDP. Sending never blocks or fails the app: an unreachable or
// unresolvable host only loses the message. SYSLOG_HOST (and SYSLOG_PORT) point it at another
// host than the one the code names, such as 127.0.0.1.
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Serilog
{
    public static class SyslogLoggerConfigurationExtensions
    {
        public static LoggerConfiguration Syslog(this LoggerSinkConfiguration sinkConfiguration, string host, int port,
            ProtocolType protocol, bool useSsl, X509Certificate2Collection certificates, string appName)
        {
            host = Environment.GetEnvironmentVariable("SYSLOG_HOST") ?? host;
            if (int.TryParse(Environment.GetEnvironmentVariable("SYSLOG_PORT"), out int overridePort)) port = overridePort;
            return sinkConfiguration.Sink(new Serilog.Sinks.Syslog.UdpSyslogSink(host, port, appName));
        }
    }
}

namespace Serilog.Sinks.Syslog
{
    public sealed class UdpSyslogSink : ILogEventSink
    {
        private const int FacilityUser = 1;
        private readonly UdpClient _client = new();
        private readonly string _appName;
        private readonly Task<IPEndPoint> _endpoint;

        public UdpSyslogSink(string host, int port, string appName)
        {
            _appName = string.IsNullOrEmpty(appName) ? "-" : appName;
            // Resolved once, off the caller's thread; a name that cannot be resolved leaves the sink silent.
            _endpoint = IPAddress.TryParse(host, out var address)
                ? Task.FromResult(new IPEndPoint(address, port))
                : Task.Run(async () => new IPEndPoint((await Dns.GetHostAddressesAsync(host))[0], port));
        }

        public static string Format(LogEvent logEvent, string appName)
        {
            int severity = logEvent.Level switch
            {
                LogEventLevel.Fatal => 2,
                LogEventLevel.Error => 3,
                LogEventLevel.Warning => 4,
                LogEventLevel.Information => 6,
                _ => 7
            };
            var message = new StringWriter();
            logEvent.RenderMessage(message);
            if (logEvent.Exception != null) message.Write(" " + logEvent.Exception);
            return $"<{FacilityUser * 8 + severity}>1 {logEvent.Timestamp.UtcDateTime:yyyy-MM-ddTHH:mm:ss.fffZ} {Dns.GetHostName()} {appName} {Environment.ProcessId} - - {message}";
        }

        public void Emit(LogEvent logEvent)
        {
            if (!_endpoint.IsCompletedSuccessfully) return;
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(Format(logEvent, _appName));
                _client.Send(bytes, bytes.Length, _endpoint.Result);
            }
            catch (SocketException)
            {
                // An unreachable log host loses the message, never the app's work.
            }
        }
    }
}
