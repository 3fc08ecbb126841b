/*
 * Starts and stops a local SELBENOR stack of PostgreSQL and Tomcat as a plugin of the worker
 * service. OnStart hands the work to a background thread. Unless Setup.cfg sets InstallMode to
 * "seperate" or "none", that thread writes the configuration, checks which processes run and which
 * ports are free, migrates PostgreSQL, starts what it may, and queues a job that writes
 * configuration.js. OnStop raises Stop, waits for that thread, then stops both processes and polls
 * each for about 13 seconds. Nearly every step runs through TryExecute, so a failure is logged and
 * the next step still runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Dorrinex.WorkerService.Contract;
using System.ComponentModel.Composition;
using Dorrinex.ServiceFoundation.IO;
using Dorrinex.Service.MessageGateway.Contract;
using Dorrinex.WorkerService;

namespace Dorrinex.WorkerService.MessageGateway.ImplementationLocalSELBENORManagement
{
	[ExportMetadata("Order", 30)]
	[Export(typeof(IWindowsServicePlugin))]
	internal class SELBENORManagementPlugin : IWindowsServicePlugin
	{
		/// <summary>
		/// Public and static; cleared in OnStart and set at the very start of OnStop, before any
		/// waiting, so it reads true while the starter thread is still finishing.
		/// </summary>
		public static volatile bool StopService;
		/// <summary>
		/// Volatile because OnStart assigns it and OnStop polls it; it stays null if OnStart never
		/// ran, and the wait loop then skips.
		/// </summary>
		private volatile Thread _starterThread;
		[Import(typeof(ILogger<MessageGatewayLogEntry>))]
		public ILogger<MessageGatewayLogEntry> Logger { get; set; }
		/// <summary>
		/// The path is the parent of this assembly's directory plus selbenor\selbenor.conf, e.g.
		/// &lt;install&gt;\bin\plugin.dll gives &lt;install&gt;\selbenor\selbenor.conf.
		/// </summary>
		private SelbenorStarterBo CreateSelbenorStarterBo(bool logSelbenorConfParameters = false)
		{
			// A fresh instance is created for every step so each one reads the current selbenor.conf,
			// including values written by earlier steps.
			return new SelbenorStarterBo(
				Path.Combine(new FileInfo(Assembly.GetExecutingAssembly().Location).Directory.Parent.FullName, "selbenor", "selbenor.conf")
				, Log
                , logSelbenorConfParameters
                );
		}
		
		/// <summary>
		/// Null until IsStandaloneSelbenor is first read.
		/// </summary>
		private bool? _isStandaloneSelbenor;
		
		/// <summary>
		/// Evaluated once and cached: the installation counts as standalone when there is no
		/// dorrinex.exe one level above this assembly's directory.
		/// </summary>
		private bool IsStandaloneSelbenor
		{
			get
			{
				if (!_isStandaloneSelbenor.HasValue)
				{
					var di = new FileInfo(Assembly.GetExecutingAssembly().Location).Directory;
					_isStandaloneSelbenor = !File.Exists(Path.Combine(di.Parent.FullName, "dorrinex.exe"));
				}
				return _isStandaloneSelbenor.Value;
			}
		}
		
		/// <summary>
		/// Returns at once; the start sequence waits up to tens of seconds, which would otherwise
		/// hold up the service start.
		/// </summary>
		public void OnStart(string[] args)
		{
            StopService = false;
		    _starterThread = new Thread(StartSelbenor);
            _starterThread.Start();
		}

		private void StartSelbenor()
		{
			// Returning here starts nothing, but OnStop still sends stop requests to both
			// processes.
			if (IsSelbenorInstallModeNoneOrSeperate())
			{
				return;
			}
			if (!IsStandaloneSelbenor)
			{
				// OnStop cannot cut this sleep short; its wait loop simply waits until the thread
				// ends.
				Thread.Sleep(10000); // --> Erst starten wenn der Messagegateway da ist, weil sxd_auth den DB-Passwort service braucht
			}
			Log("Starten der SELBENOR-Prozesse");
			
			// Konfigurationen sicherstellen, die für Tomcat und PostrgreSQL notwendig sind:
			TryExecute(() => CreateSelbenorStarterBo().ConfigureTomcat());
			TryExecute(() => CreateSelbenorStarterBo().CreateSelbenorDbIfNotExist());
			TryExecute(() => CreateSelbenorStarterBo().ConfigurePostgres());

			// Both flags start false, so a failed check below (e.g. int.Parse on a non-numeric
			// port) means that process is not started.
			var startTomcat = false;
			var tomcatPort = (string) null;
			var startPostgres = false;
			var postgresPort = (string) null;
			// Prüfen, ob PostgreSQL und Tomcat starten dürfen:
			TryExecute(() =>
				{
					var bo = CreateSelbenorStarterBo();
					postgresPort = bo.DbPort;
					tomcatPort = bo.TomcatPort;
					// Only a definite true counts as running; false and null both lead to the port
					// check.
					if (bo.IsPostgresRunning() == true)
					{
						bo.Log("PostgreSQL laeuft bereits.");
					}
					else
					{
						bo.Log($"Pruefe Verfuegbarkeit von Port {bo.DbPort}. Auf diesen Port soll sich PostgreSQL binden.");
						startPostgres = !bo.ListenPortInUse(int.Parse(bo.DbPort), 30);
					}
				}
			);
			TryExecute(() =>
				{
					var bo = CreateSelbenorStarterBo();
					bo.Log($"Pruefe Verfuegbarkeit von Port {bo.TomcatPort}. Auf diesen Port soll sich Tomcat binden.");
					// Tomcat starts only if both its port and its shutdown port are free; the
					// shutdown port is checked only when the first port is free.
					startTomcat = !bo.ListenPortInUse(int.Parse(bo.TomcatPort), 15);
					if (startTomcat)
					{
						var tomcatShutdownPort = bo.GetTomcatShutdownPort();
						bo.Log($"Pruefe Verfuegbarkeit von Port {tomcatShutdownPort}. Diesen Port benoetigt Tomcat.");
						startTomcat = !bo.ListenPortInUse(tomcatShutdownPort, 15);
					}
				}
			);
			
			// Bevor PostgreSQL gestartet wird muss sichergestellt werden, dass PostgreSQL in der neueren Version von der vorherigen Version migiert wird:
			if (startPostgres)
			{
				try
				{
					var bo = CreateSelbenorStarterBo();
					new PsqlMigration93To94(bo.SelbenorConfFileFullPath, Log, false).Run();
					// If PostgreSQL is found running after the migration, it is not started a
					// second time.
					if (bo.IsPostgresRunning() == true)
					{
						startPostgres = false;
					}
				}
				catch (Exception exception)
				{
					// A migration failure is the one error that ends the whole start: neither
					// process starts and the configuration.js job is not queued.
					Log(exception.ToString());
					Static.TryExecute(() => CreateSelbenorStarterBo().Log(exception.ToString()));
					return;
				}
			}
			
			// PostgreSQL starten
			if (startPostgres)
			{
				// The pgpass file is removed before PostgreSQL starts.
				TryExecute(() => CreateSelbenorStarterBo().DeletePgpassConf());
				TryExecute(() => CreateSelbenorStarterBo().StartPostgres());
			}
			else
			{
				TryExecute(() => CreateSelbenorStarterBo().Log($"PostgreSQL wird nicht gestartet, da entweder bereits eine Instanz laeuft oder der Port {postgresPort} bereits belegt ist."));
			}
			
			// Tomcat starten
			if (startTomcat)
			{
				// Web application folders and the temp data path are cleared only when Tomcat is
				// about to start.
				TryExecute(() => CreateSelbenorStarterBo().DeleteTomcatWebappDirectoryDorrinexhilfe());
				TryExecute(() => CreateSelbenorStarterBo().DeleteTomcatWebappDirectorySelbenor());
				TryExecute(() => CreateSelbenorStarterBo().DeleteTomcatWebappDirectoryRoot());
				TryExecute(() => CreateSelbenorStarterBo().DeleteTomcatWebappDirectoryPgstudio());
				TryExecute(() => CreateSelbenorStarterBo().DeleteTomcatWebappPgstudio());
				TryExecute(() => CreateSelbenorStarterBo().DeleteTomcatWebappDirectoryPgview());
				TryExecute(() => CreateSelbenorStarterBo().ClearSelbenorDatapathTemp());
				TryExecute(() => CreateSelbenorStarterBo().StartTomcat());
			}
			else
			{
				TryExecute(() => CreateSelbenorStarterBo().Log($"Tomcat wird nicht gestartet, da entweder bereits eine Instanz laeuft oder der Port {tomcatPort} bereits belegt ist."));
			}
			Log("Starten der SELBENOR-Prozesse --> erledigt");
			
			// A false result becomes an exception thrown inside the job, so the queued job fails.
			AsyncJobRunner.GetInstance().AddJob(() =>
			{
				if (!CreateSelbenorStarterBo().ConfigureConfigurationJs())
				{
					throw new ApplicationException("configuration.js konnte noch nicht geschrieben werden");
				}
			});
		}

		private static bool IsSelbenorInstallModeNoneOrSeperate()
		{
			var di = new FileInfo(Assembly.GetExecutingAssembly().Location).Directory;
			if (di != null && di.Parent != null)
			{
				// A missing file or key yields "", which is not a skip mode; trimming and
				// lowercasing make " None " match too.
				var installMode = new IniFileReader(Path.Combine(di.Parent.FullName, "Master", "Config", "Setup.cfg")).GetString("SELBENOR", "InstallMode", "").Trim().ToLower();
				if (installMode == "seperate" || installMode == "none")
				{
					return true;
				}
			}
			// Without a parent directory no setting is read and the start goes ahead.
			return false;
		}

		public event EventHandler<EventArgs> Stop;

		public void OnStop()
		{
		    StopService = true;
			
			// Benachrichtigen, dass angehalten werden soll
            if (Stop != null)
            {
                // Raised synchronously, before the job runner is told to stop.
                Stop(this, new EventArgs());
            }
            AsyncJobRunner.GetInstance().PleaseStop();
		    
			// Warten auf StartThread
			while (_starterThread != null && _starterThread.IsAlive)
			{
				Thread.Sleep(500);
			}
			// Both stop requests go out even if the start was skipped or failed.
			TryExecute(() => CreateSelbenorStarterBo().StopPostgres());
			TryExecute(() => CreateSelbenorStarterBo().StopTomcat());
			Thread.Sleep(5000);
			TryExecute(() =>
				{
					// Warten, bis PostgreSQL beendet wurde, maximal jedoch 13 Sekunden:
					var bo = CreateSelbenorStarterBo();
					var dateStart = DateTime.Now;
					// A null result loops again at once, without sleeping. If PostgreSQL stays up,
					// stop is sent again after each 2-second pause, at about 2, 4, …, 14 seconds,
					// seven times in all, until more than 13 seconds have passed.
					do
					{
						var isRunning = bo.IsPostgresRunning();
						if (isRunning == false)
						{
							break;
						}
						if (isRunning.HasValue)
						{
							bo.Log("Warten: PostgreSQL laeuft noch.");
							Thread.Sleep(2000);
							bo.StopPostgres();
						}
					} while (DateTime.Now.Subtract(dateStart).TotalSeconds <= 13);
				}
			);
			TryExecute(() =>
				{
					// Warten, bis Tomcat beendet wurde, maximal jedoch 13 Sekunden:
					var bo = CreateSelbenorStarterBo();
					var dateStart = DateTime.Now;
					do
					{
						// Same bounded wait as for PostgreSQL.
						var isRunning = bo.IsTomcatRunning();
						if (isRunning == false)
						{
							break;
						}
						if (isRunning.HasValue)
						{
							bo.Log("Warten: Tomcat laeuft noch.");
							Thread.Sleep(2000);
							bo.StopTomcat();
						}
					} while (DateTime.Now.Subtract(dateStart).TotalSeconds <= 13);
				}
			);
			TryExecute(() =>
				{
					var bo = CreateSelbenorStarterBo();
					var result = bo.IsPostgresRunning();
					// A null (unknown) state is not logged at all.
					if (result != null)
					{
						bo.Log(result.Value ? "Die Dienststeuerung wird verlassen waehrend der Shtudown von PostgreSQL noch laeuft." : "Beendet: PostgreSQL");
					}
				}
			);
			TryExecute(() =>
				{
					var bo = CreateSelbenorStarterBo();
					var result = bo.IsTomcatRunning();
					if (result != null)
					{
						bo.Log(result.Value ? "Die Dienststeuerung wird verlassen waehrend der Shtudown von Tomcat noch laeuft." : "Beendet: Tomcat");
					}
				}
			);
		}
		/// <summary>
		/// Catches every exception, so no failing step reaches the service host; it is logged as an
		/// error.
		/// </summary>
		private void TryExecute(Action action)
		{
			try
			{
				action();
			}
			catch (Exception ex)
			{
				Log(ex);
			}
		}
		private void Log(string line)
		{
			Static.Trace.TraceEvent(TraceEventType.Information, 0, line);
			// Every line is traced; a standalone installation writes nothing to the message
			// gateway log.
			if (IsStandaloneSelbenor)
			{
				return;
			}
			var logEntry = MessageGatewayLogEntryFactory.CreateEntry(line);
			logEntry.MessageType = "SELBENOR";
			logEntry.HandlerName = "On-Premise SELBENOR";
			Logger.LogInfo(logEntry);
		}
		private void Log(Exception exception)
		{
			Static.Trace.TraceEvent(TraceEventType.Error, 0, exception.ToString());
			if (IsStandaloneSelbenor)
			{
				return;
			}
			var logEntry = MessageGatewayLogEntryFactory.CreateEntry($"Fehler: {exception}");
			logEntry.MessageType = "SELBENOR";
			logEntry.HandlerName = "On-Premise SELBENOR";
			Logger.LogError(logEntry);
		}
	}
}
