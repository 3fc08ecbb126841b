/*
 * Reads the conf file, derives paths, database and Tomcat settings from it, and turns them into
 * generated batch scripts, edited PostgreSQL and Tomcat configuration files and launched
 * processes. The constructor does all reading, defaulting and folder checks, then writes the five
 * batch scripts once per process. Public methods such as ConfigurePostgres, ConfigureTomcat,
 * StartPostgres and StartTomcat rely on the properties it has set. Starting and stopping goes
 * through StartBatch and StartProcess, which launch the program without waiting and log the exit
 * code, with hints, once it ends. Every message passes through Log, which writes under one
 * process-wide lock to a file in the log folder and to an optional callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Threading;
using Dorrinex.WorkerService.MessageGateway.ImplementationLocalSELBENORManagement.Properties;
using Ionic.Zip;
using System.Xml;
using System.Xml.Linq;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Security;
using System.Diagnostics;
using System.Net.Sockets;


namespace Dorrinex.WorkerService.MessageGateway.ImplementationLocalSELBENORManagement
{
    /// <summary>
    /// Sets up and controls the bundled PostgreSQL and Tomcat from the settings in the selbenor conf
    /// file. The static flags below are shared by every instance in the process, so conf
    /// validation, script generation and rights setting each run at most once per process, whatever
    /// conf path later instances get.
    /// </summary>
    internal class SelbenorStarterBo
    {
        /// <summary>
        /// Full path of the system cmd.exe. StartBatch launches every generated script through it,
        /// and the generated Tomcat scripts use it again to call catalina.bat.
        /// </summary>
        public static readonly String CmdExeFullPath = Path.Combine(Environment.SystemDirectory, "cmd.exe");
        /// <summary>
        /// Static, so Log calls from all instances in the process are serialized, both the file
        /// writes and the calls to each instance's callback.
        /// </summary>
        private static Object _myLogLock = new Object();

        /// <summary>
        /// Set before ValidateSelbenorConf runs, so only the first constructor call in the process
        /// rewrites a conf file. If that rewrite throws, later instances do not try it again.
        /// </summary>
        static volatile bool _selbenorConfValidated = false;
        /// <summary>
        /// Shared by all instances. Only the first access of LogFileFullPath in the process
        /// truncates the log file and writes the header lines; after that every instance only
        /// appends.
        /// </summary>
        static volatile bool _firstLog = true;
        /// <summary>
        /// Guards CreateScripts. The flag is set before the scripts are written, so a run that
        /// throws partway is not repeated in this process.
        /// </summary>
        static volatile bool _createScriptsDone = false;
        /// <summary>
        /// Guards the folder-rights step in the same way: it is set before any rights are changed,
        /// so the step runs at most once per process even if it fails.
        /// </summary>
        static volatile bool _setFilesystemRightsDone = false;

        /// <summary>
        /// Filled on the first read of LogFileFullPath. Changes to SelbenorLogDir after that do not
        /// move the log file.
        /// </summary>
        volatile String _logFileFullPath = null;
        /// <summary>
        /// Optional callback that Log also hands every line to. It is assigned only after the log
        /// folder is set up in the constructor, so lines logged before that reach the file alone.
        /// </summary>
        readonly Action<String> _logInfo;

        public String DbHost { get; private set; }
        public String DbPort { get; private set; }
        public String DbUsername { get; private set; }
        public String DbPassword { get; private set; }
        public String DbName { get; private set; }

        public String TomcatProtocol { get; private set; }
        public String TomcatHost { get; private set; }
        public String TomcatPort { get; private set; }
        public String TomcatHome { get; private set; }
        public String SelbenorDatapath { get; private set; }
        /// <summary>
        /// Built from SelbenorDatapath or SelbenorApplicationHome on every read, so these three
        /// follow those values. Before the constructor has set them, Path.Combine receives null and
        /// throws.
        /// </summary>
        public String SelbenorDatapathTemp { get { return Path.Combine(SelbenorDatapath, "temp"); } }
        public String SslCertHome { get { return Path.Combine(SelbenorDatapath, "private"); } }
        public String OpenSSlFullPath { get { return Path.Combine(SelbenorApplicationHome, "bin", "openssl.exe"); } }
        public String SelbenorApplicationHome { get; private set; }
        public String JavaHome { get; private set; }
        public String PostgresHome { get; private set; }
        public String PostgresLogFileFullPath { get; private set; }
        public String DbDatapath { get; private set; }
        public String SelbenorLogDir { get; private set; }

        public String PgpassDotConf
        {
            get
            {
                // The pgpass.conf in the roaming application data folder of the account running
                // this process. DeletePgpassConf removes this file.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"postgresql\pgpass.conf");
            }
        }

        public String LogFileFullPath
        {
            get
            {
                // The path is built from SelbenorLogDir on the first access, so SelbenorLogDir
                // must already be set by then. The constructor sets it before its first Log call.
                if (_logFileFullPath == null)
                {
                    _logFileFullPath = Path.Combine(SelbenorLogDir, "ImplementationLocalSELBENORManagement.log");
                }

                // WriteAllText overwrites the file, so each new process starts its log fresh with
                // a timestamp and the assembly location. Errors are ignored here, and Log also
                // catches its own errors.
                if (_firstLog)
                {
                    _firstLog = false;
                    try
                    {
                        File.WriteAllText(_logFileFullPath, String.Format("[{0}] Log gestartet{1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Environment.NewLine));
                        File.AppendAllText(_logFileFullPath, String.Format("[{0}] Dieses Log enthaelt Ausgaben von '{1}'{2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Assembly.GetExecutingAssembly().Location, Environment.NewLine));
                    }
                    catch
                    {
                    }
                }

                return _logFileFullPath;
            }
        }

        public String ScriptStartTomcat { get; private set; }
        public String ScriptStopTomcat { get; private set; }
        public String ScriptStartPostgres { get; private set; }
        public String ScriptStatusPostgres { get; private set; }
        public String ScriptStopPostgres { get; private set; }

        public String SelbenorConfFileFullPath { get; private set; }
        public String DorrinexHilfeConfFileFullPath { get; private set; }


        public SelbenorStarterBo(String selbenorConfFilePath, Action<String> logInfo = null, bool logSelbenorConfParameters = false)
        {
            // The conf file is required. Nothing is read, validated or created when it is missing.
            if (!File.Exists(selbenorConfFilePath))
            {
                throw new FileNotFoundException(String.Format("Die Datei '{0}' konnte nicht gefunden werden.", selbenorConfFilePath));
            }

            // ValidateSelbenorConf rewrites the conf file, so it has to run before the values below are
            // read back from it.
            if (!_selbenorConfValidated)
            {
                _selbenorConfValidated = true;
                ValidateSelbenorConf(selbenorConfFilePath);
            }

            FileInfo fiSelbenorConfFileFullPath = new FileInfo(selbenorConfFilePath);
            // FullName turns a relative conf path into an absolute one, resolved against the
            // current directory. The scripts and JAVA_OPTS therefore always get absolute paths.
            // The folder holding the conf file becomes the application home: for example,
            // C:\app\app.conf gives C:\app\java and C:\app\start_postgres.bat.
            SelbenorConfFileFullPath = fiSelbenorConfFileFullPath.FullName;
            SelbenorApplicationHome = fiSelbenorConfFileFullPath.Directory.FullName;

            // sdndatapath is read here, ahead of the other values, only to work out the default
            // log folder. For example, D:\selbenor\data gives D:\selbenor\logs.
            String sdndatapath = new ConfFileReader(SelbenorConfFileFullPath).GetValue("sdndatapath", true);
            // Throws when sdndatapath is missing or empty, so that key is mandatory.
            CheckArgsForInvalidChars("sdndatapath", sdndatapath);

            SelbenorLogDir = Path.Combine((new DirectoryInfo(sdndatapath)).Parent.FullName, "logs");

            // A second reader on the same file, used for all the remaining values.
            ConfFileReader conf = new ConfFileReader(SelbenorConfFileFullPath);

            String sdnlogdir = conf.GetValue("sdnlogdir", true);

            // An empty or missing sdnlogdir keeps the default folder. Any other value replaces it
            // exactly as written.
            if (String.IsNullOrEmpty(sdnlogdir))
            {
                if (logSelbenorConfParameters)
                {
                    Log(String.Format("'sdnlogdir' fehlt in {0}. Benutze default: '{1}'", selbenorConfFilePath, SelbenorLogDir));
                }
            }
            else
            {
                SelbenorLogDir = sdnlogdir;
            }

            // Created before the Log call below writes into it. CreateDirectory also creates any
            // missing parent folders.
            if (!Directory.Exists(SelbenorLogDir))
            {
                Directory.CreateDirectory(SelbenorLogDir);
            }

            if (logSelbenorConfParameters)
            {
                Log(String.Format("sdnlogdir={0}", SelbenorLogDir));
            }


            _logInfo = logInfo;

            // dorrinexhilfe.conf sits next to the conf file. CreateDorrinexHilfeConf writes it,
            // and GetTomcatEnv passes its path to Java.
            DorrinexHilfeConfFileFullPath = Path.Combine(SelbenorApplicationHome, "dorrinexhilfe.conf");

            if (logSelbenorConfParameters)
            {
                Log(String.Format("SELBENOR Konfiguration: '{0}'", SelbenorConfFileFullPath));
                Log(String.Format("DORRINEX Hilfe Konfiguration: '{0}'", DorrinexHilfeConfFileFullPath));
                // Both requirement checks are only logged. A check that is not met does not stop
                // construction.
                Log(@"SELBENOR Systemanforderung 64bit-OS: " + (WinAPICalls.Is64Bit() ? "erfuellt" : "nicht erfuellt !!!"));
                Log(@"SELBENOR Systemanforderung Microsoft Visual C++ 2013 Redistributable (x64) installiert: " + (WinAPICalls.IsMsVcRedist2013Installed() ? "erfuellt" : "nicht erfuellt !!!"));
            }

            // dbhost and dbport have no default. CheckArgsForInvalidChars throws when either is
            // missing or empty.
            DbHost = conf.GetValue("dbhost", true);
            CheckArgsForInvalidChars("dbhost", DbHost);

            if (logSelbenorConfParameters)
            {
                Log(String.Format("dbhost={0}", DbHost));
            }

            DbPort = conf.GetValue("dbport", true);
            CheckArgsForInvalidChars("dbport", DbPort);

            if (logSelbenorConfParameters)
            {
                Log(String.Format("dbport={0}", DbPort));
            }


            // Username, password and dbname fall back to postgres, password and selbenor when
            // empty. Only values actually given in the file go through the quote check.
            DbUsername = conf.GetValue("username", true);

            if (String.IsNullOrEmpty(DbUsername))
            {
                DbUsername = "postgres";

                if (logSelbenorConfParameters)
                {
                    Log(String.Format("username=<default username>"));
                }
            }
            else
            {
                CheckArgsForInvalidChars("username", DbUsername);

                if (logSelbenorConfParameters)
                {
                    Log(String.Format("username={0}", DbUsername));
                }
            }


            DbPassword = conf.GetValue("password", true);

            if (String.IsNullOrEmpty(DbPassword))
            {
                DbPassword = "password";

                if (logSelbenorConfParameters)
                {
                    Log(String.Format("password=<default password>"));
                }
            }
            else
            {
                CheckArgsForInvalidChars("password", DbPassword);

                if (logSelbenorConfParameters)
                {
                    // Only asterisks are logged here, never the password itself.
                    Log(String.Format("password=***"));
                }
            }


            DbName = conf.GetValue("dbname", true);

            if (String.IsNullOrEmpty(DbName))
            {
                DbName = "selbenor";

                if (logSelbenorConfParameters)
                {
                    Log(String.Format("dbname=<default>"));
                }
            }
            else
            {
                CheckArgsForInvalidChars("dbname", DbName);

                if (logSelbenorConfParameters)
                {
                    Log(String.Format("dbname={0}", DbName));
                }
            }

            // A missing key counts as 0. After trimming, 0 selects http and any other value
            // selects https, so 1 and yes both give https. A value that trims to empty fails the
            // check below.
            String tomcathttps = conf.GetValue("tomcathttps", true) ?? "0";
            tomcathttps = tomcathttps.Trim();
            CheckArgsForInvalidChars("tomcathttps", tomcathttps);

            TomcatProtocol = (tomcathttps == "0" ? "http" : "https");

            if (logSelbenorConfParameters)
            {
                Log(String.Format("tomcathttps={0}  (Protokoll: '{1}')", tomcathttps, TomcatProtocol));
            }


            TomcatHost = conf.GetValue("tomcathost", true);
            CheckArgsForInvalidChars("tomcathost", TomcatHost);

            if (logSelbenorConfParameters)
            {
                Log(String.Format("tomcathost={0}", TomcatHost));
            }


            // The port must parse as an Int32, for example 8080. A value such as 80a throws here,
            // before the quote check runs.
            TomcatPort = conf.GetValue("tomcatport", true);
            Int32 tomcatPortNumeric;
            if (!Int32.TryParse(TomcatPort, out tomcatPortNumeric))
            {
                throw new ApplicationException(String.Format("Der Parameter 'tomcatport' muss numerisch sein. '{0}'", SelbenorConfFileFullPath));
            }

            CheckArgsForInvalidChars("tomcatport", TomcatPort);

            if (logSelbenorConfParameters)
            {
                Log(String.Format("tomcatport={0}", TomcatPort));
            }


            // Read again, this time into the property. It is the same value used above to work out
            // the default log folder.
            SelbenorDatapath = conf.GetValue("sdndatapath", true);
            CheckArgsForInvalidChars("sdndatapath", SelbenorDatapath);

            if (logSelbenorConfParameters)
            {
                Log(String.Format("sdndatapath={0}", SelbenorDatapath));
            }

            // The data folder and its temp subfolder are created when they are absent.
            if (!Directory.Exists(SelbenorDatapath))
            {
                Directory.CreateDirectory(SelbenorDatapath);
            }

            if (!Directory.Exists(SelbenorDatapathTemp))
            {
                Directory.CreateDirectory(SelbenorDatapathTemp);
            }

            DirectoryInfo diSelbenorDatapathTemp = new DirectoryInfo(SelbenorDatapathTemp);
            // Resets the temp folder's attributes to Normal, which clears flags such as read-only
            // or hidden.
            diSelbenorDatapathTemp.Attributes = FileAttributes.Normal;

            DbDatapath = conf.GetValue("dbdatapath", true);
            CheckArgsForInvalidChars("dbdatapath", DbDatapath);

            if (logSelbenorConfParameters)
            {
                Log(String.Format("dbdatapath={0}", DbDatapath));
            }

            // The database folder is created empty when absent. CreateSelbenorDbIfNotExist fills
            // it later.
            if (!Directory.Exists(DbDatapath))
            {
                Directory.CreateDirectory(DbDatapath);
            }


            // The java, tomcat and postgresql-9.4 folders must already exist under the application
            // home. Construction logs and throws on the first one that is missing.
            String javahome = Path.Combine(SelbenorApplicationHome, "java");
            if (!Directory.Exists(javahome))
            {
                String msg = String.Format("Das Verzeichnis '{0}' konnte nicht gefunden werden.", javahome);
                Log(msg);
                throw new DirectoryNotFoundException(msg);
            }
            else
            {
                JavaHome = javahome;
            }


            String tomcathome = Path.Combine(SelbenorApplicationHome, "tomcat");
            if (!Directory.Exists(tomcathome))
            {
                String msg = String.Format("Das Verzeichnis '{0}' konnte nicht gefunden werden.", tomcathome);
                Log(msg);
                throw new DirectoryNotFoundException(msg);
            }
            else
            {
                TomcatHome = tomcathome;
            }


            String postgreshome = Path.Combine(SelbenorApplicationHome, "postgresql-9.4");
            if (!Directory.Exists(postgreshome))
            {
                String msg = String.Format("Das Verzeichnis '{0}' konnte nicht gefunden werden.", postgreshome);
                Log(msg);
                throw new DirectoryNotFoundException(msg);
            }
            else
            {
                PostgresHome = postgreshome;
            }

            // Only the paths are fixed here. CreateScripts writes the content, and the Start, Stop
            // and Status methods run these files.
            ScriptStartPostgres = Path.Combine(SelbenorApplicationHome, "start_postgres.bat");
            ScriptStatusPostgres = Path.Combine(SelbenorApplicationHome, "status_postgres.bat");
            ScriptStopPostgres = Path.Combine(SelbenorApplicationHome, "stop_postgres.bat");
            ScriptStartTomcat = Path.Combine(SelbenorApplicationHome, "start_tomcat.bat");
            ScriptStopTomcat = Path.Combine(SelbenorApplicationHome, "stop_tomcat.bat");

            // Writes the batch files from the values above, but only for the first instance in the
            // process. Later instances with other settings reuse the scripts that were already
            // written.
            CreateScripts();
        }

        /// <summary>
        /// Builds five batch scripts from header lines, guard blocks and environment lines, and
        /// writes each with CreateBatch. The Postgres start script runs its guards in order: a
        /// wrong user exits with 2, an existing postmaster.pid exits with 3, and a missing
        /// pg_ctl.exe exits with 4. Only after that are the PG variables set and pg_ctl started.
        /// The stop and status scripts have no guards. Of the two Tomcat scripts, only the start
        /// script checks the user.
        /// </summary>
        void CreateScripts()
        {
            if (_createScriptsDone)
            {
                return;
            }
            _createScriptsDone = true;

            List<String> lines = CreateBatchHeaderLines(ScriptStartPostgres);
            lines.AddRange(CreateBatchLinesUserContextCheck());
            lines.AddRange(CreateBatchLinesPsqlRunningCheck(DbDatapath));
            lines.AddRange(CreateBatchLinesPgCtlExistCheck(PostgresHome));

            GetPostgresEnv().ForEach(kvp =>
            {
                // Each pair becomes an @SET line. The value is not quoted, and cmd takes the whole
                // rest of the line, so paths with spaces stay intact.
                lines.Add(String.Format("@SET {0}={1}", kvp.Key, kvp.Value));

            });
           
            String pg_ctl_Execut = Path.Combine(PostgresHome, "bin", "pg_ctl.exe");
            // start -w makes pg_ctl wait until the server is up. The redirect and 2>&1 send both
            // stdout and stderr to start_postgres.log in the log folder, so this output does not
            // reach the process's own streams.
            String args = @"start -w -D """ + DbDatapath + @""" > """ + Path.Combine(SelbenorLogDir, @"start_postgres.log") + @""" 2>&1";
            lines.Add(String.Format(@"""{0}"" {1}", pg_ctl_Execut, args));

            CreateBatch(ScriptStartPostgres, lines);


            lines = CreateBatchHeaderLines(ScriptStopPostgres);

            GetPostgresEnv().ForEach(kvp =>
            {
                lines.Add(String.Format("@SET {0}={1}", kvp.Key, kvp.Value));

            });

            pg_ctl_Execut = Path.Combine(PostgresHome, "bin", "pg_ctl.exe");
            // Fast mode stops the server without waiting for connected clients to disconnect.
            args = @"stop -D """ + DbDatapath + @""" -m fast";
            lines.Add(String.Format(@"""{0}"" {1}", pg_ctl_Execut, args));

            CreateBatch(ScriptStopPostgres, lines);


            lines = CreateBatchHeaderLines(ScriptStatusPostgres);

            GetPostgresEnv().ForEach(kvp =>
            {
                lines.Add(String.Format("@SET {0}={1}", kvp.Key, kvp.Value));

            });

            pg_ctl_Execut = Path.Combine(PostgresHome, "bin", "pg_ctl.exe");
            args = @"status -D """ + DbDatapath + @"""";
            lines.Add(String.Format(@"""{0}"" {1}", pg_ctl_Execut, args));

            CreateBatch(ScriptStatusPostgres, lines);


            lines = CreateBatchHeaderLines(ScriptStartTomcat);
            lines.AddRange(CreateBatchLinesUserContextCheck());

            GetTomcatEnv().ForEach(kvp =>
            {
                lines.Add(String.Format("@SET {0}={1}", kvp.Key, kvp.Value));

            });

            // Calls catalina.bat through a nested cmd /c, which inherits the Tomcat variables set
            // above.
            lines.Add(String.Format(@"{0} /c ""{1}"" start", CmdExeFullPath, Path.Combine(TomcatHome, @"bin\catalina.bat")));



            CreateBatch(ScriptStartTomcat, lines);

            lines = CreateBatchHeaderLines(ScriptStopTomcat);

            GetTomcatEnv().ForEach(kvp =>
            {
                lines.Add(String.Format("@SET {0}={1}", kvp.Key, kvp.Value));

            });

            lines.Add(String.Format(@"{0} /c ""{1}"" stop", CmdExeFullPath, Path.Combine(TomcatHome, @"bin\catalina.bat")));


            CreateBatch(ScriptStopTomcat, lines);
        }


        /// <summary>
        /// Guard that ends the script with exit code 3 when postmaster.pid exists in the data
        /// folder, and otherwise jumps past itself. ConfigurePostgres deletes a postmaster.pid
        /// whose process is gone or has a name other than postgres, so after that call this guard
        /// lets the start go ahead.
        /// </summary>
        protected static IEnumerable<String> CreateBatchLinesPsqlRunningCheck(String dbDatapath)
        {
            List<String> r = new List<String>() {
                    @"@if not exist """ + Path.Combine(dbDatapath, "postmaster.pid") + @""" @goto :AfterPsqlIsRunning"
                  , "@echo Der Datenbankserver laeuft bereits."
                  , "@exit 3"
                  , "@goto :eof"
                  , ":AfterPsqlIsRunning"
                  , ""
                  };
            return r;
        }

        /// <summary>
        /// Guard that exits with code 4 unless pg_ctl.exe exists in the bin folder of the
        /// PostgreSQL home.
        /// </summary>
        protected static IEnumerable<String> CreateBatchLinesPgCtlExistCheck(String postgresHome)
        {
            List<String> r = new List<String>() {
                    @"@if exist """ + Path.Combine(postgresHome, "bin", "pg_ctl.exe") + @""" @goto :PgCtlExistCheck"
                  , "@echo pg_ctl.exe existiert nicht."
                  , "@exit 4"
                  , "@goto :eof"
                  , ":PgCtlExistCheck"
                  , ""
                  };
            return r;
        }

        /// <summary>
        /// In the form the scripts compare it with, %USERDOMAIN%\%USERNAME% (Mono's WindowsIdentity
        /// names a user without domain).
        /// </summary>
        protected virtual String GetCurrentUserContext()
        {
            return Environment.UserDomainName + @"\" + Environment.UserName;
        }
        /// <summary>
        /// Guard that compares the running account with the one that generated the script,
        /// case-insensitively through /i, and exits with 2 when they differ. Scripts are generated
        /// only once per process, so the account written in is the one of the process that created
        /// them.
        /// </summary>
        protected virtual IEnumerable<String> CreateBatchLinesUserContextCheck()
        {
            String userContext = GetCurrentUserContext();

            List<String> r = new List<String>() {
                    "@if /i \"%USERDOMAIN%\\%USERNAME%\" equ \"" + userContext + "\" @goto :AfterUserCheck"
                  , "@echo Diese Datei soll nur im Userkontext '" + userContext + "' ausgefuehrt werden."
                  , "@exit 2"
                  , "@goto :eof"
                  , ":AfterUserCheck"
                  , ""
                  };
            return r;
        }

        /// <summary>
        /// Rejects null or empty values and any value that contains a double or single quote. The
        /// checked values end up inside double-quoted batch arguments and single-quoted
        /// postgresql.conf lines, where a quote would end the quoting. Each failure is logged
        /// before it is thrown.
        /// </summary>
        protected virtual void CheckArgsForInvalidChars(String argname, String value)
        {
            if (String.IsNullOrEmpty(value))
            {
                LogAndThrow(new ArgumentNullException(argname, String.Format("Der Wert von '{0}' darf nicht NULL sein.", argname)));
            }

            if (value.Contains(@""""))
            {
                LogAndThrow(new InvalidDataException(String.Format(@"Das Zeichen "" ist im Argument '{0}' nicht erlaubt.", argname)));
            }
            if (value.Contains(@"'"))
            {
                LogAndThrow(new InvalidDataException(String.Format("Das Zeichen ' ist im Argument '{0}' nicht erlaubt.", argname)));
            }
        }

        /// <summary>
        /// Logs the message first, so it reaches the log file even when the caller does not catch
        /// the exception.
        /// </summary>
        protected virtual void LogAndThrow(Exception exception)
        {
            Log(exception.Message);
            throw exception;
        }

        protected virtual List<String> CreateBatchHeaderLines(String batchFullPath)
        {
            List<String> r = new List<String>() {
                    String.Format("@REM Zeitstempel: '{0}'", DateTime.Now.ToString())
                  , String.Format("@REM Datei: '{0}'", batchFullPath)
                  , String.Format("@REM Diese Datei wurde automatisch erzeugt durch '{0}'", Assembly.GetExecutingAssembly().GetName().Name)
                  , "@REM Nehmen Sie keine Aenderungen and der Datei vor."
                  , "@REM "
                  };
            return r;
        }

        /// <summary>
        /// Overwrites the whole file in code page 1252. Characters outside that code page are
        /// replaced by the encoder's fallback character.
        /// </summary>
        protected virtual void CreateBatch(String batchFullPath, IEnumerable<String> lines)
        {
            if (String.IsNullOrEmpty(batchFullPath))
            {
                throw new ArgumentException("batchFullPath");
            }

            File.WriteAllLines(batchFullPath, lines, Encoding.GetEncoding("windows-1252"));
        }

        /// <summary>
        /// Runs the script as cmd.exe /c followed by its path in quotes. The quotes also form the
        /// .bat-plus-quote ending that the Exited handler in StartProcess looks for.
        /// </summary>
        protected virtual void StartBatch(String batchFullPath, bool printHintsOnExitCodeNotZero = true, IEnumerable<String> additioalHintsOnExitCodeNotZero = null)
        {
            if (String.IsNullOrEmpty(batchFullPath))
            {
                throw new ArgumentException("batchFullPath");
            }


            StartProcess(CmdExeFullPath, @"/c """ + batchFullPath + @"""", printHintsOnExitCodeNotZero, additioalHintsOnExitCodeNotZero);
        }

        /// <summary>
        /// Starts the program without a window and returns right after Start, without waiting.
        /// Callers that need it to finish wait on their own, as ConfigureTomcat does after openssl.
        /// The result is reported only later, by the Exited handler.
        /// </summary>
        protected virtual Process StartProcess(String exe, String args, bool printHintsOnExitCodeNotZero = true, IEnumerable<String> additioalHintsOnExitCodeNotZero = null)
        {
            String userContext = GetCurrentUserContext();
            // Hint text naming the current account and the six folders it needs full access to. It
            // is logged only when a batch run exits with a non-zero code.
            String accessComment1 = String.Format("Pruefen Sie die Berechtigungen von '{0}'. Dieser Benutzer braucht Vollzugriff auf die Ordner {1}.", userContext, String.Join(",", (new string[] { SelbenorDatapath, DbDatapath, SelbenorLogDir, SelbenorDatapathTemp, TomcatHome, PostgresHome }).Select(i => String.Format("'{0}'", i))));
            String accessComment2 = "Tragen Sie den Benutzer ggf. explizit in die Berechtigungen ein, so dass er die Berechtigung nicht ueber die Gruppenzugehoerigkeit erbt.";


            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.FileName = exe;
            startInfo.Arguments = args;


            Process pProcess = new Process();
            pProcess.StartInfo = startInfo;

            // Without this the Exited event below is never raised.
            pProcess.EnableRaisingEvents = true;

            pProcess.OutputDataReceived += new DataReceivedEventHandler((object sender, DataReceivedEventArgs eventArgs) =>
            {
                Log(String.Format("[STDOUT] [PID={0}] [{1} {2}]: {3}", pProcess.Id, exe, args, eventArgs.Data));
            });


            pProcess.ErrorDataReceived += new DataReceivedEventHandler((object sender, DataReceivedEventArgs eventArgs) =>
            {
                Log(String.Format("[STDERR] [PID={0}] [{1} {2}]: {3}", pProcess.Id, exe, args, eventArgs.Data));
            });


            // The log folder is captured now for the Exited handler, which runs only after the
            // process has ended.
            String selbenorLogDirCopy = SelbenorLogDir;
            pProcess.Exited += new EventHandler((object sender, EventArgs eventArgs) =>
            {
                // All lines of one exit report are joined and passed to Log in a single call, so
                // they stay together in the file. For example, a batch ending with exit 3 logs its
                // exit code, the general hint, three batch hints, the log folder hint, the Windows
                // log hint and any extra hints from the caller.
                List<string> logLines = new List<String>();
                logLines.Add(String.Format("[PID={0}] [{1} {2}]: ExitCode {3}", pProcess.Id, exe, args, pProcess.ExitCode));

                // Exit code 0 logs only the code. So does any exit code when the caller passed
                // false for the hints.
                if (pProcess.ExitCode != 0 & printHintsOnExitCodeNotZero)
                {
                    logLines.Add(String.Format("[PID={0}] [{1} {2}]: ExitCode ungleich 0 deutet auf einen Fehler hin. Hinweise zur Fehlersuche:", pProcess.Id, exe, args));

                    // The batch hints are added only for cmd.exe runs whose arguments end in .bat
                    // followed by a quote, which is the form StartBatch builds.
                    if ((exe ?? "").EndsWith("cmd.exe", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if ((args ?? "").EndsWith(".bat\"", StringComparison.InvariantCultureIgnoreCase))
                        {
                            logLines.Add(String.Format("[PID={0}] [{1} {2}]:    ==> Pruefen Sie den Inhalt der Batch-Datei", pProcess.Id, exe, args));
                            logLines.Add(String.Format("[PID={0}] [{1} {2}]:    ==> {3}", pProcess.Id, exe, args, accessComment1));
                            logLines.Add(String.Format("[PID={0}] [{1} {2}]:    ==> {3}", pProcess.Id, exe, args, accessComment2));
                        }

                    }
                    logLines.Add(String.Format("[PID={0}] [{1} {2}]:    ==> Pruefen Sie die Logdateien in '{3}'", pProcess.Id, exe, args, selbenorLogDirCopy));
                    logLines.Add(String.Format("[PID={0}] [{1} {2}]:    ==> Pruefen Sie die Windows-Protokolle in der Computerverwaltung", pProcess.Id, exe, args));

                    if (additioalHintsOnExitCodeNotZero != null)
                    {
                        foreach (var i in additioalHintsOnExitCodeNotZero)
                        {
                            logLines.Add(String.Format("[PID={0}] [{1} {2}]:    ==> {3}", pProcess.Id, exe, args, i));
                        }
                    }
                }

                Log(String.Join(Environment.NewLine, logLines));

            });


            // The command is logged before Start, so the command line is in the log even when
            // Start throws.
            Log(String.Format("Starte: {0} {1}", pProcess.StartInfo.FileName, pProcess.StartInfo.Arguments));
            pProcess.Start();
            return pProcess;
        }

        /// <summary>
        /// Hands the line to the callback, then appends it with a timestamp to the log file, both
        /// under the static lock. Any exception, whether from the callback or the file, is
        /// swallowed, so logging never interrupts the caller.
        /// </summary>
        internal void Log(String line)
        {
            try
            {
                lock (_myLogLock)
                {
                    if (_logInfo != null)
                    {
                        _logInfo(line);
                    }

                    using (StreamWriter w = File.AppendText(LogFileFullPath))
                    {
                        w.WriteLine("[{0}] {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), line);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// PG variables written into each Postgres script. PGDATABASE is always postgres, whatever
        /// DbName is; PGUSER and PGPORT come from the conf file.
        /// </summary>
        protected virtual List<KeyValuePair<String, String>> GetPostgresEnv()
        {
            List<KeyValuePair<String, String>> r = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<String, String>("PGDATA", DbDatapath),
                new KeyValuePair<String, String>("PGDATABASE", "postgres"),
                new KeyValuePair<String, String>("PGUSER", DbUsername),
                new KeyValuePair<String, String>("PGPORT", DbPort),
                new KeyValuePair<String, String>("PGLOCALEDIR", Path.Combine(PostgresHome, "share", "locale"))
        
            };
            return r;

        }

        /// <summary>
        /// Requires postgresql.conf in the database folder. It first appends any of five logging
        /// and listen keys the file lacks. It then rewrites every line, replacing lines that start
        /// with those keys, or with port, by fixed values. After that it adds host lines to
        /// pg_hba.conf, adjusts the IPv6 localhost entry, and removes a stale postmaster.pid, which
        /// would otherwise make the start script exit with 3.
        /// </summary>
        public void ConfigurePostgres()
        {
            String postgresConf = Path.Combine(DbDatapath, "postgresql.conf");

            if (!File.Exists(postgresConf))
            {
                Log(String.Format("Datei nicht gefunden: '{0}'", postgresConf));
                throw new FileNotFoundException(String.Format("Datei nicht gefunden: '{0}'", postgresConf));
            }

            ConfFileReader pgconf = new ConfFileReader(postgresConf);

            // The appended values are only placeholders that the loop below replaces again. For
            // example, log_directory = 'pg_log' becomes the log folder path and log_line_prefix =
            // '' becomes the prefix with time and PID.
            if ((pgconf.GetKeyValuePairs().FirstOrDefault(kvp => kvp.Item1.ToLowerInvariant().Equals("listen_addresses"))) == null)
            {
                File.AppendAllText(postgresConf, Environment.NewLine + "listen_addresses = '*'");
            }
            if ((pgconf.GetKeyValuePairs().FirstOrDefault(kvp => kvp.Item1.ToLowerInvariant().Equals("logging_collector"))) == null)
            {
                File.AppendAllText(postgresConf, Environment.NewLine + "logging_collector = on");
            }
            if ((pgconf.GetKeyValuePairs().FirstOrDefault(kvp => kvp.Item1.ToLowerInvariant().Equals("log_line_prefix"))) == null)
            {
                File.AppendAllText(postgresConf, Environment.NewLine + "log_line_prefix = ''" + Environment.NewLine);
            }
            if ((pgconf.GetKeyValuePairs().FirstOrDefault(kvp => kvp.Item1.ToLowerInvariant().Equals("log_directory"))) == null)
            {
                File.AppendAllText(postgresConf, Environment.NewLine + "log_directory = 'pg_log'" + Environment.NewLine);
            }
            if ((pgconf.GetKeyValuePairs().FirstOrDefault(kvp => kvp.Item1.ToLowerInvariant().Equals("log_filename"))) == null)
            {
                File.AppendAllText(postgresConf, Environment.NewLine + "log_filename = 'postgresql-%Y-%m-%d.log'" + Environment.NewLine);
            }

            // Every line is trimmed. Matching uses the start of the trimmed line, so lines
            // beginning with # stay as they are, and any line starting with one of the keys gets
            // the fixed value. port is replaced but never appended, so a file without an
            // uncommented port line gets no port setting from here.
            String[] pgconffileContent = File.ReadAllLines(postgresConf);
            List<String> lines = new List<string>();
            foreach (String line in pgconffileContent)
            {
                String tmp = line.Trim();

                if (tmp.StartsWith("listen_addresses"))
                {
                    lines.Add(@"listen_addresses = '*'");
                }
                else if (tmp.StartsWith("logging_collector"))
                {
                    lines.Add(@"logging_collector = on");
                }
                else if (tmp.StartsWith("log_line_prefix"))
                {
                    // %t, %u, %d, %h and %p are PostgreSQL prefix escapes for the time stamp,
                    // user, database, client host and process ID.
                    lines.Add(@"log_line_prefix = '[%t] [%u@%d %h PID=%p]'");
                }
                else if (tmp.StartsWith("log_directory"))
                {
                    // PostgreSQL expects forward slashes in paths. For example, C:\selbenor\logs
                    // becomes C:/selbenor/logs.
                    lines.Add(@"log_directory = '" + SelbenorLogDir.Replace('\\', '/') + "'");
                }
                else if (tmp.StartsWith("log_filename"))
                {
                    lines.Add(@"log_filename = 'postgresql-%Y-%m-%d.log'");
                }
                else if (tmp.StartsWith("port"))
                {
                    // DbPort is written without quotes. It has already passed the quote check in
                    // the constructor.
                    lines.Add(@"port = " + DbPort + "   # (change requires restart) ");
                }
                else
                {
                    lines.Add(tmp);
                    continue;
                }
            }

            File.WriteAllLines(postgresConf, lines);
            Log(String.Format("Aktualisiert: {0}", postgresConf));


            // For samehost and for TomcatHost, a host line with md5 authentication is appended
            // when no uncommented line contains that host as a space- or tab-separated token,
            // compared without case. The file is read again for each host, so the second check
            // sees the first append. For samehost the line is host, all, all, samehost and md5,
            // separated by tabs with spaces around them.
            String hbaConfFile = Path.Combine(DbDatapath, "pg_hba.conf");
            foreach (String host in new String[] { "samehost", TomcatHost })
            {
                if (!File.ReadAllLines(hbaConfFile).Any(l =>
                            l.Split(new Char[] { ' ', '\t' }).Select(i => i.Trim().ToLowerInvariant()).Contains(host.ToLowerInvariant())
                              && !l.Trim().StartsWith("#")))
                {
                    String hbaConf = File.ReadAllText(hbaConfFile);
                    hbaConf += Environment.NewLine + String.Format("host {1} all {1} all {1} {0} {1} md5", host, '\t');
                    File.WriteAllText(hbaConfFile, hbaConf);
                }
            }

            PgHbaConfBo pgHbaConfBo = new PgHbaConfBo(hbaConfFile);
            // The IPv6 localhost entry is enabled when the OS reports IPv6 support and disabled
            // when it does not, in each case only if its current state differs.
            Boolean supportsIpv6 = ThisHostSupportsIpv6();
            Log(String.Format("OS supports ipv6={0}", supportsIpv6));
            if (supportsIpv6)
            {
                if (!pgHbaConfBo.ContainsIpv6LocalhostDevice())
                {
                    Log(String.Format("Aktiviere ipv6 localhost device in '{0}'", pgHbaConfBo.PgHbaConfPath));
                    pgHbaConfBo.EnableIpv6LocalhostDeviceInPgHbaConf();
                }
            }
            else //ipv6 is not supported
            {
                if (pgHbaConfBo.ContainsIpv6LocalhostDevice())
                {
                    Log(String.Format("Deaktiviere ipv6 localhost device in '{0}'", pgHbaConfBo.PgHbaConfPath));
                    pgHbaConfBo.DisableIpv6LocalhostDeviceInPgHbaConf();
                }
            }

            Log(String.Format("Aktualisiert: {0}", hbaConfFile));


            // Removes postmaster.pid when the PID on its first line belongs to no running process,
            // or to one whose name is not postgres. The pid file of a live postgres process is
            // kept.
            Static.TryExecute(() =>
            {
                String pidFile = PostgresPostmasterPidFile;

                if (File.Exists(pidFile))
                {
                   
                    Log(String.Format("Datei existiert: '{0}'", pidFile));

                    int pg_pid = Int32.Parse(File.ReadAllLines(pidFile)[0]);
                    Log(String.Format("'{0}', PID='{1}'", pidFile, pg_pid));

                    Process process = null;

                    try
                    {
                        process = Process.GetProcessById(pg_pid);
                        Log(String.Format("Prozess existiert: '{0}', Name: '{1}'", pg_pid, process.ProcessName));

                        // ProcessName is lowercased and compared with both forms, with and without
                        // .exe.
                        if ((new String[] { "postgres.exe", "postgres" }).Contains((process.ProcessName ?? "").ToLowerInvariant()) == false)
                        {
                            Log(String.Format("Prozess '{0}' ('{1}') ist kein PostgreSQL. Entferne veraltete Datei '{2}'.", pg_pid, process.ProcessName, pidFile));
                            File.Delete(pidFile);
                        }

                    }
                    catch (ArgumentException)
                    {
                        // GetProcessById throws ArgumentException when no running process has that
                        // ID, so this branch means the PID in the file is stale.
                        Log(String.Format("Prozess existiert nicht: '{0}'; Entferne veraltete Datei '{1}'", pg_pid, pidFile));
                        File.Delete(pidFile);
                    }

                    
                }
            });

        }

        public String PostgresPostmasterPidFile
        {
            get
            {
                return Path.Combine(DbDatapath, "postmaster.pid");
            }
        }

        /// <summary>
        /// Returns true when postmaster.pid exists and a process with the PID on its first line is
        /// running, whatever that process is. Returns false when the file is absent or no such
        /// process exists. Returns null when the check itself fails, for example when the first
        /// line is not a number. Unlike ConfigurePostgres, it does not check the process name.
        /// </summary>
        public Boolean? IsPostgresRunning()
        {
            try
            {
                String pidFile = PostgresPostmasterPidFile;

                if (File.Exists(pidFile))
                {
                    int pg_pid = Int32.Parse(File.ReadAllLines(pidFile)[0]);

                    try
                    {
                        Process process = Process.GetProcessById(pg_pid);
                        return true;
                    }
                    catch (ArgumentException)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Takes an existing postgresql.conf in the database folder as proof of an existing
        /// database and only logs it, along with the first line of PG_VERSION, or an empty string
        /// when that file is absent. Otherwise it extracts every entry of
        /// erstinstallationsdatenbank.zip from the application home into the folder, overwriting
        /// existing files; a missing archive throws. ConfigurePostgres throws while postgresql.conf
        /// is missing, the same file this check looks for.
        /// </summary>
        public void CreateSelbenorDbIfNotExist()
        {
            if (File.Exists(Path.Combine(DbDatapath, "postgresql.conf")))
            {
                String pgversionFileFullPath = Path.Combine(DbDatapath, "PG_VERSION");
                String pgversionTxt = "";
                if (File.Exists(pgversionFileFullPath))
                {
                    pgversionTxt = File.ReadAllLines(pgversionFileFullPath, Encoding.ASCII)[0];
                }

                Log(String.Format("SELBENOR Datenbank gefunden in '{0}'. PG_VERSION='{1}'", DbDatapath, pgversionTxt));
                //Datenbank existiert
                return;
            }

            Log(String.Format("Keine SELBENOR Datenbank gefunden in '{0}'. Erstinstallationsdatenbank wird angelegt.", DbDatapath));


            String zipfile = Path.Combine(SelbenorApplicationHome, @"erstinstallationsdatenbank.zip");
            if (!File.Exists(zipfile))
            {
                throw new FileNotFoundException(String.Format("Erstinstallationsdatenbank nicht gefunden: '{0}'", zipfile));
            }

            Log(String.Format("SELBENOR Erstinstallationsdatenbank entpacken: '{0}'", zipfile));

            using (ZipFile zip = ZipFile.Read(zipfile))
            {
                foreach (ZipEntry e in zip)
                {
                    // Each entry keeps its path from inside the archive, relative to the database
                    // folder.
                    e.Extract(DbDatapath, ExtractExistingFileAction.OverwriteSilently);
                }
            }

            Log(String.Format("SELBENOR Erstinstallationsdatenbank wurde erzeugt in '{0}'", DbDatapath));
        }

        /// <summary>
        /// Sets folder rights once per process, then launches the start script without waiting.
        /// Host and port are logged right after the launch, not once the server is up. Failures
        /// show up later as the exit report from StartProcess, with the extra Visual C++ hint.
        /// </summary>
        public void StartPostgres()
        {
            SetFilesystemRights();

            StartBatch(ScriptStartPostgres, true, new String[] { "Ist 'Microsoft Visual C++ 2013 Redistributable (x64)' installiert?" });

            Log(String.Format("SELBENOR DB: {0}:{1}", DbHost, DbPort));
        }

        /// <summary>
        /// Passes false, so a non-zero exit of the status script logs only its code, without
        /// troubleshooting hints.
        /// </summary>
        public void StatusPostgres()
        {
            StartBatch(ScriptStatusPostgres, false);
        }

        public void StopPostgres()
        {
            StartBatch(ScriptStopPostgres, true);
        }

        /// <summary>
        /// Reads server.xml and returns the port of the root Server element whose shutdown
        /// attribute is exactly SHUTDOWN. First throws when no such element exists, and Int32.Parse
        /// throws on a port that is not numeric.
        /// </summary>
        public int GetTomcatShutdownPort()
        {
            String serverxml = Path.Combine(TomcatHome, "conf", "server.xml");
            XDocument doc = XDocument.Load(serverxml);
            return Int32.Parse(doc.Elements("Server").Where(e => e.Attribute("shutdown") != null && e.Attribute("shutdown").Value.Equals("SHUTDOWN") && e.Attribute("port") != null).First().Attribute("port").Value);
        }

        /// <summary>
        /// Checks the machine's TCP listeners. Returns true when one listens on TomcatPort,
        /// otherwise whether one listens on the shutdown port, and null when anything throws. The
        /// shutdown port is read first, so a missing or unreadable server.xml gives null even while
        /// TomcatPort is in use. A listener from another program on either port also counts as
        /// running.
        /// </summary>
        public Boolean? IsTomcatRunning()
        {
            try
            {
                Int32 tomcatShutdownPort = GetTomcatShutdownPort();

                List<IPEndPoint> activeTcpListeners = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().ToList();
                // TomcatPort is parsed again for each listener. It already passed TryParse in the
                // constructor.
                Boolean isTomcatRunning = activeTcpListeners.Any(c => c.Port == Int32.Parse(TomcatPort));
                if (isTomcatRunning)
                {
                    return isTomcatRunning;
                }
                else
                {
                    isTomcatRunning = activeTcpListeners.Any(c => c.Port == tomcatShutdownPort);
                    return isTomcatRunning;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Creates a self-signed certificate if needed. It then uncomments all known connectors in
        /// server.xml, sets their ports and comments the unused scheme out again. After that it
        /// points the access log, configuration.js and logging.properties at the SELBENOR log folder.
        /// </summary>
        public void ConfigureTomcat()
        {

            //https ssl
            String tomcatCert = Path.Combine(SslCertHome, "tomcat.cert");
            String tomcatKey = Path.Combine(SslCertHome, "tomcat.key");

            // Generate new tomcat.cert + skey

            if (!Directory.Exists(SslCertHome))
            {
                Directory.CreateDirectory(SslCertHome);
            }

            // A new key pair is generated only when either file is missing. Existing files are
            // kept as they are.
            if (!File.Exists(tomcatCert) || !File.Exists(tomcatKey))
            {
                String fileName = OpenSSlFullPath;
                // openssl req with -x509 writes a self-signed certificate, and -nodes leaves the
                // key unencrypted. The common name is TomcatHost, which has passed the quote
                // check.
                String args = @"req -config """ + Path.Combine(SelbenorApplicationHome, @"bin\openssl.cnf") + @""" -new -newkey rsa:1024 -days 3000 -nodes -x509 -subj ""/C=DE/ST=BW/L=Beispielstadt/O=DORRINEX/CN=" + TomcatHost + @""" -keyout """ + tomcatKey + @""" -out """ + tomcatCert + @"""";

                // StartProcess does not wait, so the fixed ten-second sleep gives openssl time to
                // finish. The message after it is logged whether or not the files were actually
                // written.
                StartProcess(fileName, args, false);
                Thread.Sleep(1000 * 10);//Warte 10 Sekunden
                Log(String.Format("Zertifikat erzeugt: '{0}'", tomcatCert));
            }
            else
            {
                Log(String.Format("Zertifikat gefunden: '{0}'", tomcatCert));
            }



            #region Comment in/Comment out server.xml

            String serverxml = Path.Combine(TomcatHome, "conf", "server.xml");


            XDocument doc = XDocument.Load(serverxml);

            #region comment-out
            XComment commentOutHttpsIpv4Connector = null;
            XComment commentOutHttpIpv4Connector = null;
            XComment commentOutHttpsIpv6Connector = null;
            XComment commentOutHttpIpv6Connector = null;
            foreach (var c in doc.Element("Server")
                                 .Elements("Service")
                                 .Where(s =>
                                             (s.Attribute("name") != null && (s.Attribute("name").Value ?? "").Equals("Catalina", StringComparison.InvariantCultureIgnoreCase))
                                       )
                                 .Nodes()
                                 .OfType<XComment>())
            {
                // The text is lowercased before the test, so Connector and connector both match.
                // The space after the tag name is required.
                if ((c.Value ?? "").ToLowerInvariant().Contains("<connector "))
                {
                    try
                    {
                        XElement e = XElement.Parse(c.Value);
                        var protocol = e.Attribute("protocol");
                        if (protocol == null)
                        {
                            continue;
                        }
                        if (protocol.Value.Equals("http/1.1", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // A missing scheme or address counts as empty, so an HTTP connector is
                            // one without any scheme attribute.
                            var scheme = e.Attribute("scheme") ?? new XAttribute("scheme", String.Empty);
                            var address = e.Attribute("address") ?? new XAttribute("address", String.Empty);

                            if (scheme.Value.Equals("https", StringComparison.InvariantCultureIgnoreCase) && address.Value.Equals("0.0.0.0", StringComparison.InvariantCultureIgnoreCase))
                            {
                                if (commentOutHttpsIpv4Connector != null)
                                {
                                    throw new ApplicationException(String.Format("Der HTTPS ipv4 Connector konnte nicht eindeutig identifiziert werden in '{0}'", serverxml));
                                }
                                commentOutHttpsIpv4Connector = c;
                            }
                            else if (scheme.Value.Equals("https", StringComparison.InvariantCultureIgnoreCase) && address.Value.Equals("0:0:0:0:0:0:0:0", StringComparison.InvariantCultureIgnoreCase)) //Msg: 0:0:0:0:0:0:0:0 => normalerweise steht hier: "::" (ohne Gaensefuessen)
                            {
                                if (commentOutHttpsIpv6Connector != null)
                                {
                                    throw new ApplicationException(String.Format("Der HTTPS ipv6 Connector konnte nicht eindeutig identifiziert werden in '{0}'", serverxml));
                                }

                                commentOutHttpsIpv6Connector = c;
                            }
                            else if (String.IsNullOrEmpty(scheme.Value) && address.Value.Equals("0.0.0.0", StringComparison.InvariantCultureIgnoreCase))
                            {
                                if (commentOutHttpIpv4Connector != null)
                                {
                                    throw new ApplicationException(String.Format("Der HTTP ipv4 Connector konnte nicht eindeutig identifiziert werden in '{0}'", serverxml));
                                }
                                commentOutHttpIpv4Connector = c;
                            }
                            else if (String.IsNullOrEmpty(scheme.Value) && address.Value.Equals("0:0:0:0:0:0:0:0", StringComparison.InvariantCultureIgnoreCase)) //Msg: 0:0:0:0:0:0:0:0 => normalerweise steht hier: "::" (ohne Gaensefuessen)
                            {
                                if (commentOutHttpIpv6Connector != null)
                                {
                                    throw new ApplicationException(String.Format("Der HTTP ipv6 Connector konnte nicht eindeutig identifiziert werden in '{0}'", serverxml));
                                }
                                commentOutHttpIpv6Connector = c;
                            }

                        }
                    }
                    catch { }
                }
            }


            // Each matched comment is replaced by its parsed element. All four known connectors
            // are therefore active before the second pass decides which ones to comment out again,
            // which lets a switch between http and https take effect on the next run.
            if (commentOutHttpIpv4Connector != null)
            {
                commentOutHttpIpv4Connector.ReplaceWith(XElement.Parse(commentOutHttpIpv4Connector.Value));
            }
            if (commentOutHttpsIpv4Connector != null)
            {
                commentOutHttpsIpv4Connector.ReplaceWith(XElement.Parse(commentOutHttpsIpv4Connector.Value));
            }

            if (commentOutHttpIpv6Connector != null)
            {
                commentOutHttpIpv6Connector.ReplaceWith(XElement.Parse(commentOutHttpIpv6Connector.Value));
            }
            if (commentOutHttpsIpv6Connector != null)
            {
                commentOutHttpsIpv6Connector.ReplaceWith(XElement.Parse(commentOutHttpsIpv6Connector.Value));
            }


            // The file is saved and read again, and the second pass works on the reloaded
            // document.
            doc.Save(serverxml);

            #endregion comment-out

            doc = XDocument.Load(serverxml);


            #region comment-in
            XElement commentInHttpsIpv4Connector = null;
            XElement commentInHttpsIpv6Connector = null;
            XElement commentInHttpIpv4connector = null;
            XElement commentInHttpIpv6connector = null;
            // Second pass: the active Connector elements of the Catalina service are sorted the
            // same way. Here a second connector in the same class throws ApplicationException.
            foreach (var n in doc.Element("Server")
                                 .Elements("Service")
                                 .Where(s =>
                                             (s.Attribute("name") != null && (s.Attribute("name").Value ?? "").Equals("Catalina", StringComparison.InvariantCultureIgnoreCase))
                                       )
                                 .Elements("Connector"))
            {
                if (n.NodeType == XmlNodeType.Element)
                {
                    XAttribute protocol = n.Attribute("protocol");

                    if (protocol == null)
                    {
                        continue;
                    }
                    if (protocol.Value.Equals("http/1.1", StringComparison.InvariantCultureIgnoreCase))
                    {
                        var scheme = n.Attribute("scheme") ?? new XAttribute("scheme", String.Empty);
                        var address = n.Attribute("address") ?? new XAttribute("address", String.Empty);

                        if (scheme.Value.Equals("https", StringComparison.InvariantCultureIgnoreCase) && address.Value.Equals("0.0.0.0", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (commentInHttpsIpv4Connector != null)
                            {
                                throw new ApplicationException(String.Format("Der HTTPS ipv4 Connector konnte nicht eindeutig identifiziert werden in '{0}'", serverxml));
                            }
                            commentInHttpsIpv4Connector = n;
                        }
                        else if (scheme.Value.Equals("https", StringComparison.InvariantCultureIgnoreCase) && address.Value.Equals("0:0:0:0:0:0:0:0", StringComparison.InvariantCultureIgnoreCase)) //Msg: 0:0:0:0:0:0:0:0 => normalerweise steht hier: "::" (ohne Gaensefuessen)
                        {
                            if (commentInHttpsIpv6Connector != null)
                            {
                                throw new ApplicationException(String.Format("Der HTTPS ipv6 Connector konnte nicht eindeutig identifiziert werden in '{0}'", serverxml));
                            }
                            commentInHttpsIpv6Connector = n;
                        }
                        else if (String.IsNullOrEmpty(scheme.Value) && address.Value.Equals("0.0.0.0", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (commentInHttpIpv4connector != null)
                            {
                                throw new ApplicationException(String.Format("Der HTTP ipv4 Connector konnte nicht eindeutig identifiziert werden in '{0}'", serverxml));
                            }
                            commentInHttpIpv4connector = n;
                        }
                        else if (String.IsNullOrEmpty(scheme.Value) && address.Value.Equals("0:0:0:0:0:0:0:0", StringComparison.InvariantCultureIgnoreCase)) //Msg: 0:0:0:0:0:0:0:0 => normalerweise steht hier: "::" (ohne Gaensefuessen)
                        {
                            if (commentInHttpIpv6connector != null)
                            {
                                throw new ApplicationException(String.Format("Der HTTP ipv6 Connector konnte nicht eindeutig identifiziert werden in '{0}'", serverxml));
                            }
                            commentInHttpIpv6connector = n;
                        }
                    }
                }
            }


            // Sets the port to TomcatPort and, in https mode, replaces the element with a comment
            // that holds its text. The port is set first, so the commented copy already carries
            // it. For example, with tomcathttps=1 and tomcatport=8443, both HTTP connectors become
            // comments with port 8443 and the HTTPS connectors stay active on 8443.
            System.Action<XElement> enableHttpPort = (xe) =>
                {
                    xe.Attribute("port").SetValue(TomcatPort);
                    if (TomcatProtocol == "https")
                    {
                        xe.ReplaceWith(new XComment(xe.ToString()));
                    }
                };

            if (commentInHttpIpv4connector != null)
            {
                enableHttpPort(commentInHttpIpv4connector);
            }

            if (commentInHttpIpv6connector != null)
            {
                enableHttpPort(commentInHttpIpv6connector);
            }


            // Does the same for HTTPS connectors, which are commented out in http mode. In that
            // mode the element has already been replaced by a comment made from its text, so the
            // certificate paths set below reach the saved file only in https mode. The paths are
            // replaced only when either referenced file does not exist.
            System.Action<XElement> enableHttpsPort = (xe) =>
                {
                    xe.Attribute("port").SetValue(TomcatPort);
                    if (TomcatProtocol == "http")
                    {
                        xe.ReplaceWith(new XComment(xe.ToString()));
                    }



                    //Zertifikate eintragen
                    if (!File.Exists(xe.Attribute("SSLCertificateFile").Value) || !File.Exists(xe.Attribute("SSLCertificateKeyFile").Value))
                    {

                        xe.Attribute("SSLCertificateFile").SetValue(tomcatCert);
                        xe.Attribute("SSLCertificateKeyFile").SetValue(tomcatKey);
                        Log(String.Format("Zertifikate eingetragen in: {0}", serverxml));
                    }
                };
            if (commentInHttpsIpv4Connector != null)
            {
                enableHttpsPort(commentInHttpsIpv4Connector);
            }

            if (commentInHttpsIpv6Connector != null)
            {
                enableHttpsPort(commentInHttpsIpv6Connector);
            }

            #endregion comment-in

            #region set accessLogDir

            // Valve elements under the Catalina Engine and Host that have a directory attribute
            // and are AccessLogValve get the log folder with forward slashes, for example
            // C:/app/logs.
            foreach (var e in doc.Element("Server")
                                 .Elements("Service")
                                 .Where(s =>
                                             (s.Attribute("name") != null && (s.Attribute("name").Value ?? "").Equals("Catalina", StringComparison.InvariantCultureIgnoreCase))
                                       )
                                 .Elements("Engine")
                                 .Elements("Host")
                                  .Elements("Valve"))
            {
                if (e.NodeType == XmlNodeType.Element)
                {
                    var dir = e.Attribute("directory");
                    if (dir != null)
                    {
                        var className = e.Attribute("className");
                        if (className != null)
                        {
                            if (className.Value.Equals("org.apache.catalina.valves.AccessLogValve", StringComparison.InvariantCultureIgnoreCase))
                            {
                                dir.SetValue(SelbenorLogDir.Replace('\\', '/'));
                            }
                        }
                    }
                }
            }

            #endregion set accessLogDir

            doc.Save(serverxml);
            Log(String.Format("Aktualisiert: {0}", serverxml));

            #endregion Comment in/Comment out server.xml




            // Writes configuration.js from the resource template if the ROOT webapp has that file.
            // The return value is not used here.
            ConfigureConfigurationJs();
         



            #region logging.properties

            // Every line is trimmed. Lines that start with the directory or prefix key of one of
            // the four numbered handlers, in either FileHandler or AsyncFileHandler form, are
            // replaced. For example, a 1catalina FileHandler directory line gets the shared log
            // folder, and its prefix line gets tomcat_catalina_.
            String loggingProps = Path.Combine(TomcatHome, "conf", "logging.properties");
            String accessLogDir = SelbenorLogDir.Replace('\\', '/');
            String[] content = File.ReadAllLines(loggingProps);
            List<String> linesLogging = new List<String>();
            foreach (String line in content)
            {
                String tmp = line.Trim();

                if (tmp.StartsWith("1catalina.org.apache.juli.FileHandler.directory"))
                {
                    linesLogging.Add(@"1catalina.org.apache.juli.FileHandler.directory = " + accessLogDir);
                }
                else if (tmp.StartsWith("2localhost.org.apache.juli.FileHandler.directory"))
                {
                    linesLogging.Add(@"2localhost.org.apache.juli.FileHandler.directory = " + accessLogDir);
                }
                else if (tmp.StartsWith("3manager.org.apache.juli.FileHandler.directory"))
                {
                    linesLogging.Add(@"3manager.org.apache.juli.FileHandler.directory = " + accessLogDir);
                }
                else if (tmp.StartsWith("4host-manager.org.apache.juli.FileHandler.directory"))
                {
                    linesLogging.Add(@"4host-manager.org.apache.juli.FileHandler.directory = " + accessLogDir);
                }


                else if (tmp.StartsWith("1catalina.org.apache.juli.FileHandler.prefix"))
                {
                    linesLogging.Add(@"1catalina.org.apache.juli.FileHandler.prefix = tomcat_catalina_");
                }
                else if (tmp.StartsWith("2localhost.org.apache.juli.FileHandler.prefix"))
                {
                    linesLogging.Add(@"2localhost.org.apache.juli.FileHandler.prefix = tomcat_localhost_");
                }
                else if (tmp.StartsWith("3manager.org.apache.juli.FileHandler.prefix"))
                {
                    linesLogging.Add(@"3manager.org.apache.juli.FileHandler.prefix = tomcat_manager_");
                }
                else if (tmp.StartsWith("4host-manager.org.apache.juli.FileHandler.prefix"))
                {
                    linesLogging.Add(@"4host-manager.org.apache.juli.FileHandler.prefix = tomcat_host-manager_");
                }


                else if (tmp.StartsWith("1catalina.org.apache.juli.AsyncFileHandler.directory"))
                {
                    linesLogging.Add(@"1catalina.org.apache.juli.AsyncFileHandler.directory = " + accessLogDir);
                }
                else if (tmp.StartsWith("2localhost.org.apache.juli.AsyncFileHandler.directory"))
                {
                    linesLogging.Add(@"2localhost.org.apache.juli.AsyncFileHandler.directory = " + accessLogDir);
                }
                else if (tmp.StartsWith("3manager.org.apache.juli.AsyncFileHandler.directory"))
                {
                    linesLogging.Add(@"3manager.org.apache.juli.AsyncFileHandler.directory = " + accessLogDir);
                }
                else if (tmp.StartsWith("4host-manager.org.apache.juli.AsyncFileHandler.directory"))
                {
                    linesLogging.Add(@"4host-manager.org.apache.juli.AsyncFileHandler.directory = " + accessLogDir);
                }


                else if (tmp.StartsWith("1catalina.org.apache.juli.AsyncFileHandler.prefix"))
                {
                    linesLogging.Add(@"1catalina.org.apache.juli.AsyncFileHandler.prefix = tomcat_catalina_");
                }
                else if (tmp.StartsWith("2localhost.org.apache.juli.AsyncFileHandler.prefix"))
                {
                    linesLogging.Add(@"2localhost.org.apache.juli.AsyncFileHandler.prefix = tomcat_localhost_");
                }
                else if (tmp.StartsWith("3manager.org.apache.juli.AsyncFileHandler.prefix"))
                {
                    linesLogging.Add(@"3manager.org.apache.juli.AsyncFileHandler.prefix = tomcat_manager_");
                }
                else if (tmp.StartsWith("4host-manager.org.apache.juli.AsyncFileHandler.prefix"))
                {
                    linesLogging.Add(@"4host-manager.org.apache.juli.AsyncFileHandler.prefix = tomcat_host-manager_");
                }

                else
                {
                    linesLogging.Add(tmp);
                    continue;
                }
            }

            File.WriteAllLines(loggingProps, linesLogging);
            Log(String.Format("Aktualisiert: {0}", loggingProps));

            #endregion logging.properties
        }

        /// <summary>
        /// Returns false and writes nothing when configuration.js is absent, for example after
        /// DeleteTomcatWebappDirectoryRoot. Otherwise it fills the $tomcatport, $tomcathost and
        /// $tomcatprotocol placeholders of the template resource and overwrites the file as UTF-8
        /// with a byte order mark, which is what File.WriteAllText writes with Encoding.UTF8.
        /// </summary>
        public Boolean ConfigureConfigurationJs()
        {
            String configurationJsFullPath = Path.Combine(new String[] { TomcatHome, "webapps", "ROOT", "js", "configuration.js" });
            if (!File.Exists(configurationJsFullPath))
            {
                return false;
            }

            String configurationJsTemplate = Resources.configuration_js;

            configurationJsTemplate = configurationJsTemplate.Replace("$tomcatport", TomcatPort);
            configurationJsTemplate = configurationJsTemplate.Replace("$tomcathost", TomcatHost);
            configurationJsTemplate = configurationJsTemplate.Replace("$tomcatprotocol", TomcatProtocol);

            File.WriteAllText(configurationJsFullPath, configurationJsTemplate, Encoding.UTF8);
            Log(String.Format("Aktualisiert: {0}", configurationJsFullPath));
            return true;
        }
        /// <summary>
        /// Variables set in both Tomcat scripts. JAVA_HOME and JRE_HOME point to the same bundled
        /// java folder, CATALINA_HOME and CATALINA_BASE to the same Tomcat folder, and all four
        /// temp variables to the data temp folder.
        /// </summary>
        private List<KeyValuePair<String, String>> GetTomcatEnv()
        {
            List<KeyValuePair<String, string>> r = new List<KeyValuePair<string, string>>();

            r.Add(new KeyValuePair<String, string>("JAVA_HOME", JavaHome));

            r.Add(new KeyValuePair<String, string>("JRE_HOME", JavaHome));

            r.Add(new KeyValuePair<String, string>("CATALINA_HOME", TomcatHome));

            r.Add(new KeyValuePair<String, string>("CATALINA_BASE", TomcatHome));

            // JAVA_OPTS passes the conf file, the log folder and dorrinexhilfe.conf to Java as
            // system properties. The value is written into a batch file, where cmd turns each %%
            // into %, so Java receives %1$tY and the other format specifiers.
            r.Add(new KeyValuePair<String, string>("JAVA_OPTS",
                                                    @"-Djava.library.path=""" + Path.Combine(TomcatHome, "bin") + @"""" +
                                                    @" -Dsdn.conf.path=""" + SelbenorConfFileFullPath + @"""" +
                                                    @" -Dsdn.log.dir=""" + SelbenorLogDir + @"""" +
                                                    @" -Ddorrinexhilfe.conf.path=""" + DorrinexHilfeConfFileFullPath + @"""" +
                                                    @" -Djava.util.logging.SimpleFormatter.format=""[%%1$tY-%%1$tm-%%1$td %%1$tH:%%1$tM:%%1$tS] [%%4$s] %%5$s %%n""" //%% statt %
                                                    ));

            r.Add(new KeyValuePair<String, string>("CATALINA_TEMP", SelbenorDatapathTemp));


            

            r.Add(new KeyValuePair<String, string>("CATALINA_TMPDIR", SelbenorDatapathTemp));

            r.Add(new KeyValuePair<String, string>("TEMP", SelbenorDatapathTemp));

            r.Add(new KeyValuePair<String, string>("TMP", SelbenorDatapathTemp));

     
            return r;
        }

        /// <summary>
        /// Works like StartPostgres: folder rights once per process, then the start script without
        /// waiting, and the URL logged at launch.
        /// </summary>
        public void StartTomcat()
        {
            SetFilesystemRights();
            StartBatch(ScriptStartTomcat, true);
            Log(String.Format("SELBENOR Applikation: {0}://{1}:{2}", TomcatProtocol, TomcatHost, TomcatPort));
        }
        public void StopTomcat()
        {
            StartBatch(ScriptStopTomcat, true);
        }

        /// <summary>
        /// This method and the next ones remove one folder under tomcat/webapps each, with all its
        /// content. A missing folder is silently skipped.
        /// </summary>
        public void DeleteTomcatWebappDirectoryDorrinexhilfe()
        {
            DeleteTomcatWebappDirectory("dorrinexhilfe");
        }

        public void DeleteTomcatWebappDirectorySelbenor()
        {
            DeleteTomcatWebappDirectory("selbenor");
        }

        public void DeleteTomcatWebappDirectoryRoot()
        {
            DeleteTomcatWebappDirectory("ROOT");
        }

        /// <summary>
        /// Deletes webapps/pgstudio.war only when its length is exactly 21214785 bytes. A war of
        /// any other size is left alone, as is the unpacked pgstudio folder, which
        /// DeleteTomcatWebappDirectoryPgstudio removes.
        /// </summary>
        public void DeleteTomcatWebappPgstudio()
        {
            String pgstudioWebappWarFile = Path.Combine(TomcatHome, "webapps", "pgstudio.war");
            if (!File.Exists(pgstudioWebappWarFile))
            {
                return;
            }

            //Alte Version loeschen
            if (new FileInfo(pgstudioWebappWarFile).Length == 21214785)
            {
                DeleteTomcatWebapp("pgstudio.war");
            }
        }

        public void DeleteTomcatWebappDirectoryPgstudio()
        {
            DeleteTomcatWebappDirectory("pgstudio");
        }

        public void DeleteTomcatWebappDirectoryPgview()
        {
            DeleteTomcatWebappDirectory("pgview");
        }

        void DeleteTomcatWebappDirectory(String webappName)
        {
            String webappsDirectory = Path.Combine(TomcatHome, "webapps", webappName);

            if (Directory.Exists(webappsDirectory))
            {
                Log(String.Format("Loesche Webapp Verzeichnis '{0}'", webappsDirectory));
                Directory.Delete(webappsDirectory, true);
            }
        }

        void DeleteTomcatWebapp(String webappWarFileName)
        {
            String webappsFile = Path.Combine(TomcatHome, "webapps", webappWarFileName);

            if (File.Exists(webappsFile))
            {
                Log(String.Format("Loesche Webapp '{0}'", webappsFile));
                File.Delete(webappsFile);
            }
        }

        /// <summary>
        /// Waits until no TCP connection uses the port as its local port, checking about once a
        /// second with a fresh list each time. Returns true when none is left, or as soon as every
        /// remaining one is in TIME_WAIT, and false once the wait time is exceeded. The timeout is
        /// checked before the TIME_WAIT check. For example, with 5 seconds and a connection that
        /// stays established, the checks at roughly 0 to 5 seconds log and sleep, and the check
        /// after more than 5 seconds returns false.
        /// </summary>
        public Boolean PortUseable(Int32 tcpPort, Int32 waitUntilUseableInSeconds)
        {
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();

            DateTime start = DateTime.Now;
             while (ipGlobalProperties.GetActiveTcpConnections().Any(c => c.LocalEndPoint.Port == tcpPort))
            {
                if (DateTime.Now.Subtract(start).TotalSeconds > waitUntilUseableInSeconds)
                {
                    return false;
                }

                Log(String.Format("Der Port {0} ist in Benutzung. Warten... ({1})", tcpPort, Math.Round(DateTime.Now.Subtract(start).TotalSeconds, 0)));

                foreach (TcpConnectionInformation tcpi in ipGlobalProperties.GetActiveTcpConnections().Where(c => c.LocalEndPoint.Port == tcpPort))
                {
                    Log(String.Format("\tLocal Endpoint (Status:{0}): {1}", tcpi.State.ToString(), tcpi.LocalEndPoint.ToString()));
 
                }

                if (!ipGlobalProperties.GetActiveTcpConnections().Any(c => c.State != TcpState.TimeWait && c.LocalEndPoint.Port == tcpPort))
                {
                    Log(String.Format("Alle Endpoints auf Port {0} sind im Status 'TimeWait'. Der Vorgang wird fortgesetzt.", tcpPort));
                    return true;
                }

                Thread.Sleep(1000); // Wartet 1 Sekunde.
            }

            return true;
        }

        /// <summary>
        /// The sense is the reverse of PortUseable: it returns false as soon as no listener uses
        /// the port, and true when a listener is still there after the wait time. For example, with
        /// 3 seconds and a listener that stays, it logs and sleeps once a second and returns true
        /// at the first check after more than 3 seconds.
        /// </summary>
        public Boolean ListenPortInUse(Int32 tcpListenPort, Int32 waitUntilUseableInSeconds)
        {
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            DateTime start = DateTime.Now;

            while (ipGlobalProperties.GetActiveTcpListeners().Any(c => c.Port == tcpListenPort))
            {
                if (DateTime.Now.Subtract(start).TotalSeconds > waitUntilUseableInSeconds)
                {
                    return true;
                }

                Log(String.Format("Der Port {0} ist in Benutzung. Warten... ({1})", tcpListenPort, Math.Round(DateTime.Now.Subtract(start).TotalSeconds, 0)));
                Thread.Sleep(1000); // Wartet 1 Sekunde.
            }

            return false;
        }

        internal void CreateDorrinexHilfeConf()
        {
            DirectoryInfo baseDir = (new FileInfo(Assembly.GetExecutingAssembly().Location)).Directory;
            String wikiHome = Path.Combine(baseDir.Parent.FullName, "Hilfe", "Wiki");
            String wikiSource = Path.Combine(baseDir.Parent.FullName, "Hilfe", "Resources");
            String wikiDest = Path.Combine(baseDir.Parent.FullName, "Hilfe", "WikiUpload");
            String content = "# created by " + Assembly.GetExecutingAssembly().GetName().Name + " on " + DateTime.Now.ToString() +
                             Environment.NewLine + "homeDir=" + wikiHome.Replace('\\', '/') +
                             Environment.NewLine + "sourceDir=" + wikiSource.Replace('\\', '/') +
                             Environment.NewLine + "uploadDir=" + wikiDest.Replace('\\', '/') +
                             Environment.NewLine + "wikiAdresse=" + String.Format("{0}://{1}:{2}/dorrinexhilfe", TomcatProtocol, TomcatHost, TomcatPort);
            File.WriteAllText(DorrinexHilfeConfFileFullPath, content, Encoding.GetEncoding("windows-1252"));
        }

        /// <summary>
        /// Rewrites the conf file in place. Any earlier generated block and profile-* lines are
        /// removed. An empty "dbname=" becomes dbname=selbenor, and the profile-* block is added again
        /// at the end. Because the old lines are dropped first, running it again does not pile up
        /// duplicates.
        /// </summary>
        static void ValidateSelbenorConf(String selbenorConfFilePath)
        {
            ConfFileReader conf = new ConfFileReader(selbenorConfFilePath);

            List<String> contentList = new List<String>();

            String[] content = File.ReadAllLines(selbenorConfFilePath);

            foreach (String line in content)
            {
                // Empty lines are kept as they are. Lines holding only whitespace go through the
                // checks below.
                if (String.IsNullOrEmpty(line))
                {
                    contentList.Add(line);
                    continue;
                }

                // Marker lines from an earlier run are dropped. A dbname=selbenor line that stood
                // between them stays as an ordinary line.
                if (line.StartsWith("# ### generated by"))
                {
                    continue;
                }

                // Spaces are removed and case is folded before matching, so both Profile-DBHost =
                // x and profile-dbhost=x are dropped, and DBName = becomes the generated dbname
                // block. Tabs are not removed.
                String norm = line.Trim().Replace(" ", "").ToLowerInvariant();
                if (norm.StartsWith("profile-username=") || norm.StartsWith("profile-password=") || norm.StartsWith("profile-dbname=") || norm.StartsWith("profile-dbhost=") || norm.StartsWith("profile-dbport="))
                {
                    continue;
                }
                if (norm.Equals("dbname="))
                {
                    contentList.Add("# ### generated by " + Assembly.GetExecutingAssembly().GetName().Name + " START ### #");
                    contentList.Add("dbname=selbenor");
                    contentList.Add("# ### generated by " + Assembly.GetExecutingAssembly().GetName().Name + " END ### #");
                    continue;
                }

                contentList.Add(line);
            }

            // The profile block always goes at the end, with the fixed sdnprofile and the current
            // dbhost and dbport. A missing value leaves an empty right-hand side.
            contentList.Add("# ### generated by " + Assembly.GetExecutingAssembly().GetName().Name + " START ### #");
            contentList.Add(@"profile-dbname=sdnprofile");
            contentList.Add(@"profile-dbhost=" + conf.GetValue("dbhost", true));
            contentList.Add(@"profile-dbport=" + conf.GetValue("dbport", true));
            contentList.Add("# ### generated by " + Assembly.GetExecutingAssembly().GetName().Name + " END ### #");

            File.WriteAllLines(selbenorConfFilePath, contentList);
        }

        /// <summary>
        /// Grants the current account full control on the working folders, once per process. The
        /// shared parent is added first only when the data, database and log folders all have the
        /// same parent: for example, D:\s\data, D:\s\db and D:\s\logs add D:\s. A failure on one
        /// folder is logged, and the remaining folders are still handled.
        /// </summary>
        protected void SetFilesystemRights()
        {
            if (_setFilesystemRightsDone)
            {
                return;
            }
            _setFilesystemRightsDone = true;

            String selbenorParentFolder = null;

            Static.TryExecute(() =>
            {
                DirectoryInfo parentDi = (new DirectoryInfo(SelbenorDatapath)).Parent;

                if (parentDi.FullName == (new DirectoryInfo(DbDatapath)).Parent.FullName && parentDi.FullName == (new DirectoryInfo(SelbenorLogDir)).Parent.FullName)
                {
                    selbenorParentFolder = parentDi.FullName;
                }

            }
            );

            List<String> dirs = new List<string>() { SelbenorDatapath, DbDatapath, SelbenorLogDir, SelbenorDatapathTemp, TomcatHome, PostgresHome };
            if (!String.IsNullOrEmpty(selbenorParentFolder))
            {
                dirs.Insert(0, selbenorParentFolder);
            }

            foreach (String dir in dirs)
            {
                try
                {
                    SetFilesystemRights(dir);
                }
                catch (Exception ex)
                {
                    Log(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Adds an allow rule for FullControl, inherited by subfolders and files, for the current
        /// Windows account under its NTAccount name. If the current user cannot be determined, the
        /// folder is skipped with a log line. A missing folder makes GetAccessControl throw, and
        /// the caller logs that.
        /// </summary>
        protected virtual void SetFilesystemRights(String directory)
        {
            WindowsIdentity wi = WindowsIdentity.GetCurrent();

            if (wi == null || wi.User == null)
            {
                Log("Konnte aktuellen User nicht ermitteln! Dateisystemrechtspruefung wurde uebersprungen!");
                return;
            }

            Log(String.Format("Pruefe/setze Dateisystemrechte fuer '{0}' fuer Verzeichnis '{1}'", wi.Name, directory));

            String user = wi.User.Translate(typeof(NTAccount)).Value;

            DirectorySecurity ds = System.IO.Directory.GetAccessControl(directory);
            ds.AddAccessRule(new FileSystemAccessRule(user, FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow));

            System.IO.Directory.SetAccessControl(directory, ds);
        }


        /// <summary>
        /// Returns Socket.OSSupportsIPv6 and counts any exception as no support.
        /// </summary>
        public static Boolean ThisHostSupportsIpv6()
        {
            try
            {
                return Socket.OSSupportsIPv6;
            }
            catch
            {
            }

            return false;

        }



        /// <summary>
        /// Deletes the contents of the temp folder but keeps the folder itself. A missing folder is
        /// only logged.
        /// </summary>
        public void ClearSelbenorDatapathTemp()
        {
            Log(String.Format("Leere temp. Ordner: '{0}'", SelbenorDatapathTemp));
            if (Directory.Exists(SelbenorDatapathTemp))
            {
                ClearFolder(SelbenorDatapathTemp);
            }
            else
            {
                Log(String.Format("Temp. Ordner existiert nicht: '{0}'", SelbenorDatapathTemp));
            }
        }




        /// <summary>
        /// Works depth first: files are made writable and deleted, then each subfolder is emptied
        /// and removed. Every failure is ignored, so locked files stay behind, and so do their
        /// folders, because Delete without recursion fails on a folder that is not empty.
        /// </summary>
        void ClearFolder(String folderName)
        {
            DirectoryInfo dir = new DirectoryInfo(folderName);

            foreach (FileInfo fi in dir.GetFiles())
            {
                try
                {
                    fi.IsReadOnly = false;
                    fi.Delete();
                }
                catch
                {
                }
            }

            foreach (DirectoryInfo di in dir.GetDirectories())
            {
                ClearFolder(di.FullName);
                try
                {
                    di.Delete();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns the path it was given, and a missing file is not an error.
        /// </summary>
        protected String RemoveFileIfExists(String file)
        {
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            return file;
        }

        /// <summary>
        /// Removes the current account's pgpass.conf. File.Delete does nothing when the file is
        /// absent, but throws when the postgresql folder itself is missing.
        /// </summary>
        public void DeletePgpassConf()
        {
            File.Delete(PgpassDotConf);
        }
    }
}
