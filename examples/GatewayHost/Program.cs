// The host's part of the message-gateway Windows service (the service is not in the tree): parses
// the service's command line, composes the plug-ins of its own folder with MEF, hands them a logger,
// calls OnStart, waits for Enter (or the end of the input, or a plug-in's Stop event) and calls OnStop.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using Dorrinex.ServiceFoundation.IO;
using Dorrinex.ServiceFoundation.IO.CommandLineParser;
using Dorrinex.WorkerService.Contract;
using Dorrinex.WorkerService.Implementation;

namespace GatewayHost
{
	internal static class Program
	{
		private static int Main(string[] args)
		{
			var commandLine = new MessageGatewayCommandLine();
			if (!Parser.ParseAndContinue(commandLine, args))
			{
				return 1;
			}

			using (var catalog = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory))
			using (var container = new CompositionContainer(catalog))
			using (var logger = new ConsoleLogger())
			{
				container.ComposeExportedValue<ILogger<MessageGatewayLogEntry>>(logger);
				var plugins = container.GetExports<IWindowsServicePlugin, IDictionary<string, object>>()
					.OrderBy(p => p.Metadata.TryGetValue("Order", out var order) ? Convert.ToInt32(order) : 0)
					.Select(p => p.Value)
					.ToList();

				var stop = new ManualResetEvent(false);
				foreach (var plugin in plugins)
				{
					plugin.Stop += (sender, e) => stop.Set();
					plugin.OnStart(args);
				}
				Console.WriteLine("Message-Gateway gestartet ({0} Plug-in(s)), primary={1}, secondary={2}. Beenden mit Enter.", plugins.Count, commandLine.PrimaryEndpoint, commandLine.SecondaryEndpoint);
				new Thread(() =>
					{
						Console.ReadLine();
						stop.Set();
					}) { IsBackground = true }.Start();
				stop.WaitOne();

				Console.WriteLine("Message-Gateway wird beendet.");
				foreach (var plugin in Enumerable.Reverse(plugins))
				{
					plugin.OnStop();
				}
			}
			return 0;
		}
	}

	/// <summary>
	/// Das Log des Message-Gateways: schreibt jeden Eintrag auf die Konsole und hält ihn für GetLogEntries.
	/// </summary>
	internal class ConsoleLogger : ILogger<MessageGatewayLogEntry>
	{
		private readonly List<Tuple<LogVerbosity, MessageGatewayLogEntry>> _entries = new List<Tuple<LogVerbosity, MessageGatewayLogEntry>>();

		private void Log(LogVerbosity verbosity, MessageGatewayLogEntry entry)
		{
			lock (_entries)
			{
				_entries.Add(Tuple.Create(verbosity, entry));
				Console.WriteLine("{0} {1}", verbosity, entry);
			}
		}

		public void LogDebug(MessageGatewayLogEntry entry) { Log(LogVerbosity.Debug, entry); }
		public void LogVerbose(MessageGatewayLogEntry entry) { Log(LogVerbosity.Verbose, entry); }
		public void LogInfo(MessageGatewayLogEntry entry) { Log(LogVerbosity.Info, entry); }
		public void LogError(MessageGatewayLogEntry entry) { Log(LogVerbosity.Error, entry); }
		public void LogFatal(MessageGatewayLogEntry entry) { Log(LogVerbosity.Fatal, entry); }

		public IEnumerable<MessageGatewayLogEntry> GetLogEntries(LogVerbosity verbosity, DateTime startTime)
		{
			return GetLogEntries(verbosity, startTime, DateTime.MaxValue);
		}

		public IEnumerable<MessageGatewayLogEntry> GetLogEntries(LogVerbosity verbosity, DateTime startTime, DateTime endTime)
		{
			lock (_entries)
			{
				return _entries.Where(e => (e.Item1 & verbosity) != 0 && e.Item2.Timestamp >= startTime && e.Item2.Timestamp <= endTime).Select(e => e.Item2).ToList();
			}
		}

		public void Clear()
		{
			lock (_entries)
			{
				_entries.Clear();
			}
		}

		public void Dispose()
		{
		}
	}
}
