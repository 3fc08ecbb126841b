/*
 * Tests the local management plugin under mono. One end-to-end test runs a demo setup script and
 * the gateway host, waits until PostgreSQL and the web server answer, checks the rewritten config
 * files, then closes the host's stdin and checks that both servers are down. The other tests work
 * on a minimal install built by NewInstall and create business objects through NewBo. NewBo resets
 * two private static flags first, so every construction behaves like a first run. Batch scripts
 * the plugin writes are run through a cmd.exe found next to the test binaries. Each test deletes
 * its install's parent temp folder at the end.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Dorrinex.WorkerService.MessageGateway.ImplementationLocalSELBENORManagement;
using Xunit;
using static Dorrinex.Tests.TestHelpers;

namespace Dorrinex.Tests
{
    public class SELBENORManagementTests
    {
        /// <summary>
        /// The test binaries' folder is located via the assembly that holds SelbenorStarterBo.
        /// RepoDir is three levels above it, where examples/GatewayHost/setup-demo.sh is expected.
        /// </summary>
        private static readonly string BinDir = Path.GetDirectoryName(typeof(SelbenorStarterBo).Assembly.Location);
        private static readonly string RepoDir = Path.GetFullPath(Path.Combine(BinDir, "..", "..", ".."));
        /// <summary>
        /// As root, the host and pg_ctl are started through runuser as the postgres user, because
        /// the PostgreSQL server refuses to run as root.
        /// </summary>
        private static bool IsRoot => Environment.UserName == "root";

        /// <summary>A minimal install: selbenor.conf, the java, tomcat, postgresql-9.4/bin and db folders.</summary>
        private static string NewInstall()
        {
            // The install sits one level below a GUID folder, so deleting
            // Path.GetDirectoryName(home) removes everything the test created.
            var home = Path.Combine(Path.GetTempPath(), "selbenor-test-" + Guid.NewGuid().ToString("N"), "selbenor");
            foreach (var dir in new[] { "java", "tomcat", "postgresql-9.4/bin", "db" })
            {
                Directory.CreateDirectory(Path.Combine(home, dir));
            }
            // dbname is left empty and profile-dbport is set to 1. The conf test expects
            // validation to fill in dbname=selbenor and to set profile-dbport to the dbport value
            // 55999.
            File.WriteAllLines(Path.Combine(home, "selbenor.conf"), new[] { "dbhost=localhost", "dbport=55999", "tomcathost=localhost", "tomcatport=58999", "dbname=", "profile-dbport=1", "sdndatapath=" + home + "/data", "dbdatapath=" + home + "/db" });
            return home;
        }

        /// <summary>As in a new process: the conf is validated and the scripts are written again.</summary>
        private static T NewBo<T>(string home, Func<string, T> create)
        {
            foreach (var flag in new[] { "_selbenorConfValidated", "_createScriptsDone" })
            {
                // If a field is renamed, GetField returns null and SetValue throws a
                // NullReferenceException, so these names must track the private fields.
                typeof(SelbenorStarterBo).GetField(flag, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            }
            return create(Path.Combine(home, "selbenor.conf"));
        }

        private static int RunBatch(string batch, params string[] env)
        {
            // The batch path is quoted after /c. The env values are passed through as name/value
            // pairs, in the same way as at the psql call below.
            return RunProcess("mono", Path.Combine(BinDir, "cmd.exe") + " /c \"" + batch + "\"", env);
        }

        /// <summary>
        /// Every WebException, including a refused connection, yields null, so callers read null as
        /// "server not answering".
        /// </summary>
        private static string HttpGet(int port, string path)
        {
            try
            {
                using (var client = new WebClient())
                {
                    return client.DownloadString("http://localhost:" + port + path);
                }
            }
            catch (WebException)
            {
                return null;
            }
        }

        [Fact]
        public void GatewayHostStartsAndStopsPostgresAndWebServer()
        {
            var root = Path.Combine(Path.GetTempPath(), "selbenor-demo-" + Guid.NewGuid().ToString("N"));
            // Three free ports are taken so that the demo install does not collide with servers
            // already running.
            var ports = FreePorts(3);
            int dbPort = ports[0], httpPort = ports[1], shutdownPort = ports[2];
            var setup = Path.Combine(RepoDir, "examples", "GatewayHost", "setup-demo.sh");
            Assert.Equal(0, RunProcess("/bin/sh", $"\"{setup}\" \"{root}\" {dbPort} {httpPort} {shutdownPort}"));
            File.WriteAllText(Path.Combine(root, "dorrinex.exe"), "");  // integrated install: the plug-in logs to the gateway's logger
            var home = Path.Combine(root, "selbenor");
            var psql = Path.Combine(home, "postgresql-9.4", "bin", "psql");
            // Runs "select 1" with a 3-second connect timeout. Exit code 0 means the database
            // accepts logins, and a non-zero code means it is down.
            Func<int> select1 = () => RunProcess(psql, $"-h localhost -p {dbPort} -U postgres -c \"select 1\"", "PGPASSWORD", "password", "PGCONNECT_TIMEOUT", "3");

            // umask 077 keeps created files private. exec replaces the shell with mono, so closing
            // the stdin pipe reaches the host itself. All host output goes to host.log, which the
            // test reads.
            var command = $"umask 077; cd '{root}/MessageGateway' && PATH=\"$PWD:$PATH\" LANG=de_DE.UTF-8 MONO_IOMAP=all exec mono GatewayHost.exe /primary:net.tcp://localhost:1 /secondary:net.tcp://localhost:2 > '{root}/host.log' 2>&1";
            // Double quotes in the command are escaped, so the whole command stays one -c argument
            // inside the outer double quotes.
            var startInfo = IsRoot ? new ProcessStartInfo("runuser", "-u postgres -- /bin/sh -c \"" + command.Replace("\"", "\\\"").Replace("$", "\\$") + "\"")
                                   : new ProcessStartInfo("/bin/sh", "-c \"" + command.Replace("\"", "\\\"").Replace("$", "\\$") + "\"");
            startInfo.UseShellExecute = false;
            // Stdin is redirected because closing it is how the test tells the host to stop.
            startInfo.RedirectStandardInput = true;
            var host = Process.Start(startInfo);
            try
            {
                string configurationJs = null;
                // A start step that fails logs "Error [" (e.g. no openssl.exe: server.xml stays unconfigured).
                Func<string> hostLog = () => File.Exists(Path.Combine(root, "host.log")) ? File.ReadAllText(Path.Combine(root, "host.log")) : "";
                // Polls once a second for up to 180 seconds. It stops early when the host exits or
                // logs "Error [", and otherwise when configuration.js reports the chosen HTTP port
                // and select1 succeeds.
                var deadline = DateTime.Now.AddSeconds(180);
                while (DateTime.Now < deadline && !host.HasExited && !hostLog().Contains("Error [") && (configurationJs == null || !configurationJs.Contains("port: \"" + httpPort + "\"") || select1() != 0))
                {
                    Thread.Sleep(1000);
                    configurationJs = HttpGet(httpPort, "/js/configuration.js");
                }
                // On failure the assertion message is the whole host log, which shows the failing
                // start step.
                Assert.True(configurationJs != null && !hostLog().Contains("Error ["), hostLog());
                Assert.Contains("baseUrl: \"http://localhost:" + httpPort + "\"", configurationJs);
                Assert.Equal(0, select1());
                Assert.Contains("<h1>SELBENOR</h1>", HttpGet(httpPort, "/"));

                var conf = File.ReadAllLines(Path.Combine(home, "selbenor.conf"));
                // Startup writes the database name and copies the actual database port into
                // profile-dbport.
                Assert.Contains("dbname=selbenor", conf);
                Assert.Contains("profile-dbport=" + dbPort, conf);
                Assert.Contains("port=\"" + httpPort + "\"", File.ReadAllText(Path.Combine(home, "tomcat", "conf", "server.xml")));
                Assert.Contains("1catalina.org.apache.juli.AsyncFileHandler.directory = " + home + "/logs", File.ReadAllLines(Path.Combine(home, "tomcat", "conf", "logging.properties")));
                Assert.True(File.Exists(Path.Combine(home, "data", "private", "tomcat.cert")));
                Assert.Contains("log_directory = '" + home + "/logs'", File.ReadAllLines(Path.Combine(home, "db", "postgresql.conf")));
                Assert.True(File.Exists(Path.Combine(home, "start_postgres.bat")));
                Assert.Contains("Info [", File.ReadAllText(Path.Combine(root, "host.log")));

                // Closing stdin should stop the host within 90 seconds. After that the database
                // and web server must be unreachable, the pid file gone, and both stop messages
                // logged.
                host.StandardInput.Close();
                Assert.True(host.WaitForExit(90000));
                Assert.NotEqual(0, select1());
                Assert.Null(HttpGet(httpPort, "/"));
                Assert.False(File.Exists(Path.Combine(home, "db", "postmaster.pid")));
                Assert.Contains("[SELBENOR] [On-Premise SELBENOR] Beendet: PostgreSQL", File.ReadAllText(Path.Combine(root, "host.log")));
                Assert.Contains("[SELBENOR] [On-Premise SELBENOR] Beendet: Tomcat", File.ReadAllText(Path.Combine(root, "host.log")));
            }
            finally
            {
                // Cleanup runs even after a failed assertion. A second Close is harmless, and the
                // host is killed if it does not exit within 60 seconds.
                host.StandardInput.Close();
                if (!host.WaitForExit(60000))
                {
                    host.Kill();
                }
                try
                {
                    // Tomcat's shutdown port stops the server on receiving "SHUTDOWN", which is 8
                    // ASCII bytes. The SocketException is ignored because a stopped Tomcat no
                    // longer listens there.
                    using (var client = new TcpClient("127.0.0.1", shutdownPort))
                    {
                        client.GetStream().Write(System.Text.Encoding.ASCII.GetBytes("SHUTDOWN"), 0, 8);
                    }
                }
                catch (SocketException)
                {
                }
                // A leftover pid file means PostgreSQL may still be running, so it is stopped
                // immediately, as postgres when the test runs as root.
                if (File.Exists(Path.Combine(home, "db", "postmaster.pid")))
                {
                    RunProcess(IsRoot ? "runuser" : Path.Combine(home, "postgresql-9.4", "bin", "pg_ctl"), (IsRoot ? "-u postgres -- " + Path.Combine(home, "postgresql-9.4", "bin", "pg_ctl") + " " : "") + $"stop -D \"{home}/db\" -m immediate");
                }
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void SelbenorConfIsCheckedAndRewrittenWithoutDuplicates()
        {
            var home = NewInstall();
            var conf = Path.Combine(home, "selbenor.conf");
            var bo = NewBo(home, c => new SelbenorStarterBo(c));
            Assert.Equal("selbenor", bo.DbName);
            Assert.Equal("postgres", bo.DbUsername);
            Assert.Equal("http", bo.TomcatProtocol);
            // Validating a second time must not add lines. The generated-by marker stays at two
            // lines, the profile entries stay at exactly three, and dbname appears once.
            typeof(SelbenorStarterBo).GetMethod("ValidateSelbenorConf", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { conf });
            var lines = File.ReadAllLines(conf);
            Assert.Equal(2, lines.Count(l => l.StartsWith("# ### generated by")));
            Assert.Equal(new[] { "profile-dbname=sdnprofile", "profile-dbhost=localhost", "profile-dbport=55999" }, lines.Where(l => l.StartsWith("profile-")));
            Assert.Single(lines, "dbname=selbenor");

            // The batch scripts are written with the values read.
            Assert.Contains("@SET PGPORT=55999", File.ReadAllLines(bo.ScriptStartPostgres));

            // Each case corrupts one value and restores it before the next, so every exception
            // comes from a single fault. A non-numeric tomcatport throws ApplicationException, and
            // a quote in dbhost throws InvalidDataException.
            File.WriteAllText(conf, File.ReadAllText(conf).Replace("tomcatport=58999", "tomcatport=http"));
            Assert.Throws<ApplicationException>(() => NewBo(home, c => new SelbenorStarterBo(c)));
            File.WriteAllText(conf, File.ReadAllText(conf).Replace("tomcatport=http", "tomcatport=58999").Replace("dbhost=localhost", "dbhost=local'host"));
            Assert.Throws<InvalidDataException>(() => NewBo(home, c => new SelbenorStarterBo(c)));
            File.WriteAllText(conf, File.ReadAllText(conf).Replace("dbhost=local'host", "dbhost=localhost"));
            // A missing postgresql-9.4 folder gives DirectoryNotFoundException, and a home without
            // selbenor.conf gives FileNotFoundException.
            Directory.Delete(Path.Combine(home, "postgresql-9.4"), true);
            Assert.Throws<DirectoryNotFoundException>(() => NewBo(home, c => new SelbenorStarterBo(c)));
            Assert.Throws<FileNotFoundException>(() => NewBo(home + "-fehlt", c => new SelbenorStarterBo(c)));

            // Setup.cfg's install mode is read through the kernel32 stand-in.
            var setupCfg = Path.Combine(home, "Setup.cfg");
            File.WriteAllText(setupCfg, "[SELBENOR]\nInstallMode=seperate\n");
            Assert.Equal("seperate", new IniFileReader(setupCfg).GetString("SELBENOR", "InstallMode", ""));
            // A missing key with no default gives null, and a missing file gives the default
            // passed in, here "x".
            Assert.Null(new IniFileReader(setupCfg).GetString("SELBENOR", "Fehlt"));
            Assert.Equal("x", new IniFileReader(setupCfg + ".fehlt").GetString("SELBENOR", "InstallMode", "x"));
            Directory.Delete(Path.GetDirectoryName(home), true);
        }

        [Fact]
        public void ConfigurePostgresSetsConfPgHbaRulesAndRemovesStalePid()
        {
            var home = NewInstall();
            var db = Path.Combine(home, "db");
            var bo = NewBo(home, c => new SelbenorStarterBo(c));
            // Without postgresql.conf, ConfigurePostgres throws before changing anything.
            Assert.Throws<FileNotFoundException>(() => bo.ConfigurePostgres());

            // The commented-out port line must survive unchanged, while the active port line is
            // replaced with dbport 55999 plus a trailing comment. Unrelated settings such as
            // shared_buffers are kept.
            File.WriteAllLines(Path.Combine(db, "postgresql.conf"), new[] { "#port = 5432", "port = 5432", "listen_addresses = 'localhost'", "shared_buffers = 128MB" });
            var hba = Path.Combine(db, "pg_hba.conf");
            File.WriteAllLines(hba, new[] { "# host all all samehost trust", "local all all trust", "host all all ::1/128 trust" });
            var pid = Path.Combine(db, "postmaster.pid");
            // Int32.MaxValue is used as a process id that no process has, so the pid file counts
            // as stale and is deleted.
            File.WriteAllLines(pid, new[] { Int32.MaxValue.ToString(), db });
            bo.ConfigurePostgres();
            var pgconf = File.ReadAllLines(Path.Combine(db, "postgresql.conf"));
            Assert.Contains("#port = 5432", pgconf);
            Assert.Contains("port = 55999   # (change requires restart) ", pgconf);
            Assert.Contains("listen_addresses = '*'", pgconf);
            Assert.Contains("logging_collector = on", pgconf);
            Assert.Contains("log_directory = '" + home + "/logs'", pgconf);
            Assert.Contains("log_line_prefix = '[%t] [%u@%d %h PID=%p]'", pgconf);
            Assert.Contains("shared_buffers = 128MB", pgconf);
            Assert.False(File.Exists(pid));

            // A live process that is not PostgreSQL: the pid file is stale too. The rules are not added twice.
            File.WriteAllLines(pid, new[] { Process.GetCurrentProcess().Id.ToString(), db });
            // The second run uses the test process's own id, a live process that is not
            // PostgreSQL. Running twice also checks that each md5 rule appears only once.
            bo.ConfigurePostgres();
            Assert.False(File.Exists(pid));
            var rules = File.ReadAllLines(hba);
            Assert.Single(rules, "host \t all \t all \t samehost \t md5");
            Assert.Single(rules, "host \t all \t all \t localhost \t md5");

            var pgHba = new PgHbaConfBo(hba);
            // Disabling prefixes the ::1 line with '#'. Enabling twice must leave a single
            // tab-separated md5 rule for ::1/128.
            pgHba.DisableIpv6LocalhostDeviceInPgHbaConf();
            Assert.Contains("#host all all ::1/128 trust", File.ReadAllLines(hba));
            Assert.False(pgHba.ContainsIpv6LocalhostDevice());
            pgHba.EnableIpv6LocalhostDeviceInPgHbaConf();
            pgHba.EnableIpv6LocalhostDeviceInPgHbaConf();
            Assert.Single(File.ReadAllLines(hba), "host \t all \t all \t ::1/128 \t md5");
            Directory.Delete(Path.GetDirectoryName(home), true);
        }

        [Fact]
        public void BatchInterpreterRunsTheLinesThePluginWrites()
        {
            var home = NewInstall();
            var bo = NewBo(home, c => new SelbenorStarterBo(c));
            var bin = Path.Combine(home, "postgresql-9.4", "bin");

            // With USERNAME set to another user the script ends with 2. With the bin folder still
            // empty it ends with 4.
            Assert.Equal(2, RunBatch(bo.ScriptStartPostgres, "USERNAME", "jemand"));
            Assert.Equal(4, RunBatch(bo.ScriptStartPostgres));
            // pg_ctl.exe stands for pg_ctl; its arguments, the @SET variables and the redirection reach it.
            File.WriteAllText(Path.Combine(bin, "pg_ctl"), "#!/bin/sh\necho \"$PGPORT $*\"\nexit 7\n");
            RunProcess("chmod", "+x " + Path.Combine(bin, "pg_ctl"));
            Assert.Equal(7, RunBatch(bo.ScriptStartPostgres));
            // The log holds "55999 start -w -D <home>/db". This shows the @SET port, the arguments
            // and the output redirection all reached the script.
            Assert.Equal("55999 start -w -D " + home + "/db", File.ReadAllText(Path.Combine(home, "logs", "start_postgres.log")).Trim());
            // With a pid file present, the script ends with 3 instead of reaching pg_ctl's exit
            // code 7.
            File.WriteAllText(bo.PostgresPostmasterPidFile, "1");
            Assert.Equal(3, RunBatch(bo.ScriptStartPostgres));

            // A nested "cmd /c catalina.bat start" gets its argument and the variables set before it.
            Directory.CreateDirectory(Path.Combine(home, "tomcat", "bin"));
            // The fake catalina.bat writes its first argument and CATALINA_HOME into
            // CATALINA_TEMP\catalina.txt, then exits 5. The file is expected under data/temp, so
            // the backslash must resolve as a path separator.
            File.WriteAllText(Path.Combine(home, "tomcat", "bin", "catalina.bat"), "@echo %1 %CATALINA_HOME% > \"%CATALINA_TEMP%\\catalina.txt\"\r\n@exit 5\r\n");
            Assert.Equal(5, RunBatch(bo.ScriptStartTomcat));
            Assert.Equal("start " + home + "/tomcat", File.ReadAllText(Path.Combine(home, "data", "temp", "catalina.txt")).Trim());

            // The result lines of the migration's batches.
            var result = Path.Combine(home, "result");
            var sql = Path.Combine(home, "x.sql");
            foreach (var exitCode in new[] { 0, 3 })
            {
                File.WriteAllText(sql, "");
                var batch = Path.Combine(home, "migration.bat");
                // "if errorlevel 1" matches any exit code of 1 or more. Exit code 3 therefore
                // jumps to :fehler, writes 1 and exits 1, while 0 writes 0 and exits 0. Both
                // branches delete the sql file.
                File.WriteAllLines(batch, new[] { "\"/bin/sh\" -c \"exit " + exitCode + "\"", "if errorlevel 1 goto :fehler", "echo 0 > \"" + result + "\"", "del /F \"" + sql + "\"", "exit 0", ":fehler", "echo 1 > \"" + result + "\"", "del /F \"" + sql + "\"", "exit 1" });
                Assert.Equal(exitCode == 0 ? 0 : 1, RunBatch(batch));
                Assert.Equal(exitCode == 0 ? 0 : 1, Int32.Parse(File.ReadAllText(result)));
                Assert.False(File.Exists(sql));
            }
            Directory.Delete(Path.GetDirectoryName(home), true);
        }

        /// <summary>Mono has no Windows access rules; the migration grants none here.</summary>
        private class MigrationOhneWindowsRechte : PsqlMigration93To94
        {
            public MigrationOhneWindowsRechte(string conf) : base(conf)
            {
            }

            protected override void SetFilesystemRights(string directory)
            {
            }
        }

        [Fact]
        public void Migration93To94ExportsFrom93AndResumesTheImportOn94()
        {
            var home = NewInstall();
            var db = Path.Combine(home, "db");
            // BinDir is put first on PATH for the rest of the test process, so tools there such as
            // cmd.exe are found by the migration.
            Environment.SetEnvironmentVariable("PATH", BinDir + ":" + Environment.GetEnvironmentVariable("PATH"));
            var dump = Path.Combine(home, "data", "psql93_selbenor.sqldump");
            void RunAsTheServiceStops(PsqlMigration93To94 migration)
            {
                // StopService is set while Run executes, so the wait for a server to come up gives
                // up. The finally block resets it so other tests are not affected.
                SELBENORManagementPlugin.StopService = true;
                try
                {
                    migration.Run();
                }
                finally
                {
                    SELBENORManagementPlugin.StopService = false;
                }
            }

            // Newer than 9.4: nothing to do, nothing touched.
            File.WriteAllText(Path.Combine(db, "PG_VERSION"), "15\n");
            // PG_VERSION 15 is newer than 9.4, so Run must leave everything alone and write no 9.3
            // scripts.
            NewBo(home, c => new PsqlMigration93To94(c)).Run();
            Assert.False(File.Exists(Path.Combine(home, "start_postgres93.bat")));

            // 9.4 with a successful dump, as after a stop during the import: the import is resumed on
            // a configured 9.4 server; when that does not come up (here: the service stops), the dump stays.
            File.WriteAllText(Path.Combine(db, "PG_VERSION"), "9.4\n");
            File.WriteAllText(Path.Combine(db, "postgresql.conf"), "");
            File.WriteAllText(Path.Combine(db, "pg_hba.conf"), "");
            File.WriteAllText(dump, "--");
            // A result file holding 0 next to the dump marks a finished export, which makes the
            // migration resume with the import.
            File.WriteAllText(dump + "result", "0 \n");
            RunAsTheServiceStops(NewBo(home, c => new MigrationOhneWindowsRechte(c)));
            Assert.Contains("listen_addresses", File.ReadAllText(Path.Combine(db, "postgresql.conf")));
            Assert.True(File.Exists(dump));
            Assert.False(File.Exists(Path.Combine(home, "start_postgres93.bat")));

            // 9.3: the old dump is dropped and 9.3 is started for the export; when it does not come up
            // (here: the service stops), it is stopped again and the data folder stays as it is.
            File.WriteAllText(Path.Combine(db, "PG_VERSION"), "9.3\n");
            // For 9.3 the old dump is removed first. Then scripts for the 9.3 server under
            // home/postgres are written, and with the service stopping, the data folder and
            // PG_VERSION stay untouched and no backup folder is created.
            RunAsTheServiceStops(NewBo(home, c => new PsqlMigration93To94(c)));
            Assert.False(File.Exists(dump));
            Assert.Contains("stop -D \"" + db + "\" -m fast", File.ReadAllText(Path.Combine(home, "stop_postgres93.bat")));
            Assert.Contains(home + "/postgres/bin/pg_ctl.exe", File.ReadAllText(Path.Combine(home, "start_postgres93.bat")));
            Assert.Equal("9.3\n", File.ReadAllText(Path.Combine(db, "PG_VERSION")));
            Assert.False(Directory.Exists(Path.Combine(home, "Databases-Backup-Psql93")));
            Assert.Contains("Starte PostgreSQL 9.3", File.ReadAllText(Path.Combine(home, "logs", "ImplementationLocalSELBENORManagement.log")));
            Thread.Sleep(1000);
            Directory.Delete(Path.GetDirectoryName(home), true);
        }
    }
}
