/*
 * Migrates a local PostgreSQL 9.3 data directory to 9.4 by exporting it with the 9.3 tools and
 * replaying the dump into a freshly built 9.4 cluster. Run reads the PG_VERSION file in DbDatapath
 * to pick a path: step 1 starts the 9.3 server through generated batch files, renames the selbenor
 * database to sdnbackup, dumps it with pg_dump and stops 9.3 again. Step 2 requires that dump,
 * moves the 9.3 data directory to a numbered backup folder, starts 9.4, imports the dump with psql
 * and runs an embedded update script. Every external command runs in a batch file that records 0
 * or 1 in a result file, which the code polls until it appears or
 * SELBENORManagementPlugin.StopService turns true. A pgpass file is written before each psql or
 * pg_dump batch and removed again with DeletePgpassConf.
 */
using System;
using Dorrinex.ServiceFoundation.IO;
using Dorrinex.WorkerService.MessageGateway.ImplementationLocalSELBENORManagement.Properties;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace Dorrinex.WorkerService.MessageGateway.ImplementationLocalSELBENORManagement
{
    /// <summary>
    /// Relies on members of the base class SelbenorStarterBo for paths, logging, batch creation and
    /// server start and stop; this class only orders those calls and adds the 9.3-specific batches.
    /// </summary>
    internal class PsqlMigration93To94 : SelbenorStarterBo
    {
        /// <summary>
        /// Dump written by pg_dump in step 1 and read by psql in step 2; it is deleted only after a
        /// successful import, so a later Run can still find it.
        /// </summary>
        private readonly string Psql93SqlDumpFile;
        /// <summary>
        /// Holds "0" or "1" as written by the export batch's echo; SuccessfulPsql93SqlDumpExist
        /// parses it, and int.Parse accepts the trailing space and line break that echo adds.
        /// </summary>
        private readonly string Psql93SqlDumpResultFile;
        /// <summary>
        /// Location of the 9.3 binaries (pg_ctl, psql, pg_dump); the 9.4 binaries are taken from
        /// PostgresHome instead.
        /// </summary>
        private readonly string Postgres93Home;
        /// <summary>
        /// Folder for the SQL scripts that are written from Resources just before a psql batch runs
        /// them.
        /// </summary>
        private readonly string DataMigrationTmpFolder;
        /// <summary>
        /// Prepended to every log message of this class so the migration lines can be told apart.
        /// </summary>
        private readonly string LogPrefix = "Datenmigration PSQL 9.3 nach PSQL 9.4: ";



        /// <summary>
        /// Der Konstruktor aus der Basisklasse wird verwendet.
        /// </summary>
        /// <param name="selbenorConfFilePath"></param>
        /// <param name="logInfo"></param>
        /// <param name="logSelbenorConfParameters"></param>
        public PsqlMigration93To94(string selbenorConfFilePath, Action<string> logInfo = null, bool logSelbenorConfParameters = false)
            : base(selbenorConfFilePath, logInfo, logSelbenorConfParameters)
        {
            // Erstellen PostgreSQL-Verzeichnisse unter ApplicationData, falls nicht existent
            var applicationDataPostgresql = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "postgresql");
            // The postgresql folder under the roaming application data is created up front, before
            // any batch file is generated.
            if (!Directory.Exists(applicationDataPostgresql))
            {
                Directory.CreateDirectory(applicationDataPostgresql);
            }

            // Both dump paths have fixed names in SelbenorDatapath, so a dump left by an earlier,
            // interrupted run is found again by Run.
            Psql93SqlDumpFile = System.IO.Path.Combine(SelbenorDatapath, "psql93_selbenor.sqldump");
            Psql93SqlDumpResultFile = System.IO.Path.Combine(SelbenorDatapath, "psql93_selbenor.sqldumpresult");

            // The 9.3 installation is expected in the postgres subfolder of the application home.
            Postgres93Home = System.IO.Path.Combine(SelbenorApplicationHome, "postgres");

            // Erstellen Temp-Verzeichnis unter Users\<UserName>\AppData\Local, falls nicht existent
            var localApplicationDataTemp = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Temp", "DorrinexSelbenor");
            // The temp folder sits under LocalApplicationData\Temp\DorrinexSelbenor and is created
            // here so the later File.WriteAllText calls have a target.
            if (!Directory.Exists(localApplicationDataTemp))
            {
                Directory.CreateDirectory(localApplicationDataTemp);
            }
            DataMigrationTmpFolder = localApplicationDataTemp;
        }


        /// <summary>
        /// With PG_VERSION "9.3", step 1 exports and then the second check runs step 2, because
        /// step 1 leaves the data directory in place. With "9.4", step 1 takes its skip branch and
        /// calls step 2 itself only if a successful dump is left over, which resumes an import that
        /// failed before. With any other version nothing happens. PG_VERSION must exist; reading it
        /// throws otherwise.
        /// </summary>
        public void Run()
        {
            if (IsPg93Database() || IsPg94Database())
            {
                MigrationStep1ExportPsql93();
            }

            if (IsPg93Database() && SuccessfulPsql93SqlDumpExist())
            {
                MigrationStep2ImportPsql93ToPsql94();
            }
        }


        /// <summary>
        /// A dump counts as successful only when both files exist and the result file parses to 0;
        /// for "1 " this returns false, and a non-numeric content makes int.Parse throw.
        /// </summary>
        private bool SuccessfulPsql93SqlDumpExist()
        {
            if (!File.Exists(Psql93SqlDumpFile))
            {
                return false;
            }
            if (!File.Exists(Psql93SqlDumpResultFile))
            {
                return false;
            }

            return int.Parse(File.ReadAllText(Psql93SqlDumpResultFile)) == 0;
        }

        /// <summary>
        /// Compares only the start of PG_VERSION, so a file holding "9.3" followed by a line break
        /// matches.
        /// </summary>
        private bool IsPg93Database()
        {
            return File.ReadAllText(Path.Combine(DbDatapath, "PG_VERSION"), Encoding.ASCII).StartsWith("9.3");
        }

        private bool IsPg94Database()
        {
            return File.ReadAllText(Path.Combine(DbDatapath, "PG_VERSION"), Encoding.ASCII).StartsWith("9.4");
        }

        /// <summary>
        /// Exports the 9.3 data: stop and start batches for 9.3, rename selbenor to sdnbackup,
        /// pg_dump of sdnbackup, then stop 9.3. Every failure before the stop batch runs ends with
        /// 9.3 stopped again, and the outcome is only the pair of dump files that
        /// SuccessfulPsql93SqlDumpExist judges.
        /// </summary>
        private void MigrationStep1ExportPsql93()
        {
            // Only a 9.3 directory is exported; a 9.4 directory with a leftover successful dump
            // goes straight to the import instead.
            if (!IsPg93Database())
            {
                // Skip weil alte Datenbank keine 9.3
                if (IsPg94Database() && SuccessfulPsql93SqlDumpExist())
                {
                    // existierenden Datadump verwenden - Step 2 ausführen
                    MigrationStep2ImportPsql93ToPsql94();
                }
                return;
            }

            // From here on the data directory is known to be 9.3.
            Log(LogPrefix + String.Format("Die PostgreSQL DB in '{0}' liegt in Version 9.3 vor. Die Daten werden nun nach 9.4 migriert.", DbDatapath));

            SetFilesystemRights();

            // cleanup irgendwelcher evtl. alter sqldump-Dateien
            if (File.Exists(Psql93SqlDumpFile))
            {
                // Leftover dump files are removed so that the polling below only sees files
                // written by this run's pg_dump.
                File.Delete(Psql93SqlDumpFile);
            }
            if (File.Exists(Psql93SqlDumpResultFile))
            {
                File.Delete(Psql93SqlDumpResultFile);
            }


            // Postgres 9.3 wird gestartet

            var pg93StopBat = Path.Combine(SelbenorApplicationHome, "stop_postgres93.bat");
            {
                // This batch holds "pg_ctl stop -m fast" for the 9.3 server. It is reused on every
                // abort path and to shut down 9.3 after the export.
                var batchLines = CreateBatchHeaderLines(pg93StopBat);

                // Every entry of GetPostgresEnv is set in the stop batch, PGLOCALEDIR included,
                // while the start, rename and export batches leave PGLOCALEDIR out.
                GetPostgresEnv().ForEach(kvp =>
                {
                    batchLines.Add(String.Format(@"@SET {0}={1}", kvp.Key, kvp.Value));
                });

                var pg_ctl = Path.Combine(Postgres93Home, "bin", "pg_ctl.exe");
                // -m fast asks pg_ctl for a fast shutdown of the server on DbDatapath.
                var pg_ctlArgs = @"stop -D """ + DbDatapath + @""" -m fast";

                batchLines.Add(String.Format(@"""{0}"" {1}", pg_ctl, pg_ctlArgs));

                CreateBatch(pg93StopBat, batchLines);
            }

            // The start batch path is kept outside the block so it can be deleted once 9.3 has
            // stopped.
            var pg93StartBat = Path.Combine(SelbenorApplicationHome, "start_postgres93.bat");
            {
                Log(LogPrefix + "Starte PostgreSQL 9.3.");

                // Batch: PostgreSQL 9.3 starten
                var batchLines = CreateBatchHeaderLines(pg93StartBat);
                // The check lines from the base helpers come before the SET lines and the pg_ctl
                // call, so the batch runs them first.
                batchLines.AddRange(CreateBatchLinesUserContextCheck());
                batchLines.AddRange(CreateBatchLinesPsqlRunningCheck(DbDatapath));
                batchLines.AddRange(CreateBatchLinesPgCtlExistCheck(Postgres93Home));

                // The filter compares keys ignoring case, so a key spelled "PgLocaleDir" is left
                // out as well.
                GetPostgresEnv().Where(kvp => !kvp.Key.Equals("PGLOCALEDIR", StringComparison.InvariantCultureIgnoreCase)).ToList().ForEach(kvp =>
                {
                    batchLines.Add(String.Format(@"@SET {0}={1}", kvp.Key, kvp.Value));
                });

                // The start log is cleared first so WriteFileContentToLog later shows only the
                // output of this start.
                var logfile = RemoveFileIfExists(Path.Combine(SelbenorLogDir, "start_postgres93.log"));

                var pg_ctl = Path.Combine(Postgres93Home, "bin", "pg_ctl.exe");
                // -w lets pg_ctl wait for the server, and both stdout and stderr go to the start
                // log.
                var pg_ctlArgs = @"start -w -D """ + DbDatapath + @""" > """ + logfile + @""" 2>&1";

                batchLines.Add(String.Format(@"""{0}"" {1}", pg_ctl, pg_ctlArgs));

                CreateBatch(pg93StartBat, batchLines);

                // The loop below does not depend on the batch having finished; it polls
                // IsPostgresRunning instead.
                StartBatch(pg93StartBat);

                //Warten bis PG-ServerStatus geprüft werden kann oder zu viel Zeit vergangen ist (30 sec)
                //beim Erstaufbau dauert die Initialisierung des PSQl-Servers etwa 20 sec + kann schon mal
                //dauern bis der Virenscanner die main.postgres.exe frei gibt. Am Updateserver ist es auch
                //schon passiert, dass der Start von postgres nicht möglich war!
                var elapsedWaitingForStart = new TimeSpan();
                var pg93Running = false;
                // Each pass sleeps 2 s and adds 2 s: after pass 15 the total is 30 s, which is not
                // over the limit, and pass 16 reaches 32 s and aborts before checking, so the
                // server gets 15 checks.
                do
                {
                    var pollInterval = TimeSpan.FromSeconds(2);
                    Thread.Sleep(pollInterval); // warten bis Postgres gestartet ist
                    elapsedWaitingForStart = elapsedWaitingForStart.Add(pollInterval);

                    if (elapsedWaitingForStart.TotalSeconds > 30)
                    {
                        // Abbruch. Postgres DB startet nicht
                        Log(LogPrefix + "Abbruch der Datenmigration. PostgreSQL 9.3 scheint nicht zu starten.");

                        // On abort the pg_ctl output is copied into the log, or only its path if
                        // it is longer than 1024 bytes.
                        Static.TryExecute(() => WriteFileContentToLog(logfile));

                        StartBatch(pg93StopBat);
                        Thread.Sleep(TimeSpan.FromSeconds(10)); // warten bis Postgres gestoppt ist
                        return;
                    }

                    // After the server reports running, another 10 s pass before pg93Running is
                    // set and the rename starts.
                    if (IsPostgresRunning() == true)
                    {
                        Thread.Sleep(TimeSpan.FromSeconds(10)); // warten bis Postgres gestartet ist
                        pg93Running = true;
                        break;
                    }

                } while (!SELBENORManagementPlugin.StopService);

                // Reached when StopService ended the loop; 9.3 is stopped and the stop batch is
                // left on disk.
                if (!pg93Running)
                {
                    StartBatch(pg93StopBat);
                    return;
                }
            }

            // PostgreSQL ist gestartet.

            // Datenbank selbenor in PG 9.3 umbenennen in sdnbackup, damit im PG 9.4 die selbenor-Datenbank angelegt werden kann
            var renameDbOk = false;
            {
                // The rename frees the name selbenor, so the 9.4 cluster can get its own selbenor
                // database.
                Log(LogPrefix + "Umbenennung DB von 'selbenor' nach 'sdnbackup' im PostgreSQL 9.3.");

                // RemoveFileIfExists clears a leftover file, and the path it returns is what the
                // batch is built with.
                var batFileName = RemoveFileIfExists(Path.Combine(SelbenorApplicationHome, "psql93_renamedb.bat"));
                var batlines = CreateBatchHeaderLines(batFileName);
                batlines.AddRange(CreateBatchLinesUserContextCheck());
                GetPostgresEnv().Where(kvp => !kvp.Key.Equals("PGLOCALEDIR", StringComparison.InvariantCultureIgnoreCase)).ToList().ForEach(kvp =>
                {
                    batlines.Add(String.Format(@"@SET {0}={1}", kvp.Key, kvp.Value));
                });

                var logfile = RemoveFileIfExists(System.IO.Path.Combine(SelbenorLogDir, "psql93_renamedb.log"));
                var resultFile = RemoveFileIfExists(System.IO.Path.Combine(SelbenorDatapath, "psql93_renamedb.sqldumpresult"));
                var sql_renamedb = RemoveFileIfExists(Path.Combine(DataMigrationTmpFolder, "selbenor_renamedb_selbenor_to_sdnbackup.sql"));
                // The rename SQL comes from the embedded resources and is written to the temp
                // folder just for this batch.
                File.WriteAllText(sql_renamedb, Resources.selbenor_renamedb_selbenor_to_sdnbackup);

                var psql_exe = Path.Combine(Postgres93Home, "bin", "psql.exe");

                // -w stops psql from prompting for a password, so it needs the pgpass entry
                // written below; the script runs while connected to database postgres as user
                // postgres.
                var psql_args = @"-w -h localhost -p " + DbPort + @" -f """ + sql_renamedb + @""" postgres postgres > """ + logfile + @""" 2>&1";

                batlines.Add(String.Format(@"""{0}"" {1}", psql_exe, psql_args));
                // Nonzero exit codes jump to :fehler; both branches write the result file and
                // delete the SQL script, so the polling loop sees the outcome either way.
                batlines.Add(String.Format(@"if errorlevel 1 goto :fehler"));
                batlines.Add(String.Format(@"echo 0 > """ + resultFile + @""""));
                batlines.Add(String.Format(@"del /F """ + sql_renamedb + @""""));
                batlines.Add(String.Format(@"exit 0"));
                batlines.Add(String.Format(@":fehler"));
                batlines.Add(String.Format(@"echo 1 > """ + resultFile + @""""));
                batlines.Add(String.Format(@"del /F """ + sql_renamedb + @""""));
                batlines.Add(String.Format(@"exit 1"));

                CreateBatch(batFileName, batlines);

                // The pgpass entry has to be in place before the batch starts, because psql reads
                // it when it connects.
                WritePgpassConf12015();
                StartBatch(batFileName);

                // There is no timeout here: the loop ends only on the result file or on
                // StopService, and in the latter case renameDbOk stays false.
                do
                {
                    Thread.Sleep(TimeSpan.FromSeconds(5));
                    if (File.Exists(resultFile))
                    {
                        // Only "0" counts as success; "1" logs the failure together with the psql
                        // output.
                        renameDbOk = int.Parse(File.ReadAllText(resultFile)) == 0;
                        if (!renameDbOk)
                        {
                            Log(LogPrefix + "Umbenennung DB von 'selbenor' nach 'sdnbackup' im PostgreSQL 9.3 ist fehlgeschlagen.");

                            Static.TryExecute(() => WriteFileContentToLog(logfile));
                        }
                        else
                        {
                            Log(LogPrefix + "Umbenennung DB von 'selbenor' nach 'sdnbackup' im PostgreSQL 9.3. erfolgreich abgeschlossen.");
                        }
                        break;
                    }


                } while (!SELBENORManagementPlugin.StopService);

                // The batch, the result file and the script are removed on both outcomes; the
                // batch may already have deleted the script.
                if (File.Exists(batFileName))
                {
                    File.Delete(batFileName);
                }
                if (File.Exists(resultFile))
                {
                    File.Delete(resultFile);
                }
                if (File.Exists(sql_renamedb))
                {
                    File.Delete(sql_renamedb);
                }
            }

            // Export der Daten im sqldump-Format
            var pg93ExportOk = false;
            // Without a renamed database there is nothing to dump as sdnbackup, so the export is
            // skipped and only the stop below runs.
            if (renameDbOk)
            {
                Log(LogPrefix + "Exportiere Daten vom PostgreSQL 9.3.");

                var batFileName = Path.Combine(SelbenorApplicationHome, "pg_dump93.bat");
                // Batch: pg_dump93 erzeugt die sqldump Datei vom PostgreSQL 9.3
                var batchLines = CreateBatchHeaderLines(batFileName);
                batchLines.AddRange(CreateBatchLinesUserContextCheck());

                GetPostgresEnv().Where(kvp => !kvp.Key.Equals("PGLOCALEDIR", StringComparison.InvariantCultureIgnoreCase)).ToList().ForEach(kvp =>
                {
                    batchLines.Add(String.Format(@"@SET {0}={1}", kvp.Key, kvp.Value));
                });

                // This log is not cleared first, but the batch's > redirect replaces its content
                // anyway.
                var logfile = Path.Combine(SelbenorLogDir, "pg_dump93.log");

                var pg_dump_exe = Path.Combine(Postgres93Home, "bin", "pg_dump.exe");
                // --clean and -C put DROP and CREATE DATABASE statements into the dump, and the
                // data is read from sdnbackup; -w again depends on the pgpass entry.
                var pg_dump_exe_args = @"-w --clean -C -h localhost -p " + DbPort + @" -d sdnbackup -f """ + Psql93SqlDumpFile + @""" > """ + logfile + @""" 2>&1";

                batchLines.Add(String.Format(@"""{0}"" {1}", pg_dump_exe, pg_dump_exe_args));
                batchLines.Add(String.Format(@"if errorlevel 1 goto :fehler"));
                batchLines.Add(String.Format(@"echo 0 > """ + Psql93SqlDumpResultFile + @""""));
                batchLines.Add(String.Format(@"exit 0"));
                batchLines.Add(String.Format(@":fehler"));
                batchLines.Add(String.Format(@"echo 1 > """ + Psql93SqlDumpResultFile + @""""));
                batchLines.Add(String.Format(@"exit 1"));

                CreateBatch(batFileName, batchLines);
                WritePgpassConf12015();

                StartBatch(batFileName);

                do
                {
                    Thread.Sleep(TimeSpan.FromSeconds(5));
                    if (File.Exists(Psql93SqlDumpFile))
                    {
                        // Progress is logged every 5 s in whole megabytes; 157286400 bytes are
                        // logged as 150 MB.
                        Log(LogPrefix + "Datenexport PostgreSQL 9.3 laeuft noch. Daten geschrieben: " + new FileInfo(Psql93SqlDumpFile).Length / 1024 / 1024 + " MB");
                    }

                    if (File.Exists(Psql93SqlDumpResultFile))
                    {
                        // When the result arrives without a dump file, the size is logged as 0.
                        var dumpLength = File.Exists(Psql93SqlDumpFile) ? new FileInfo(Psql93SqlDumpFile).Length : 0;
                        Log(LogPrefix + "Datenexport PostgreSQL 9.3 abgeschlossen. Daten geschrieben: " + dumpLength / 1024 / 1024 + " MB (" + dumpLength + " Bytes)");
                        break;
                    }
                } while (!SELBENORManagementPlugin.StopService);

                // Success is decided by the two files, not by how the loop ended, so a stop by
                // StopService without a result file counts as failure.
                pg93ExportOk = SuccessfulPsql93SqlDumpExist();

                if (!pg93ExportOk)
                {
                    Static.TryExecute(() => WriteFileContentToLog(logfile));
                }

                if (File.Exists(batFileName))
                {
                    File.Delete(batFileName);
                }
            }

            // The pgpass file is removed before 9.3 is stopped; the rename and export were its
            // only users in this step.
            DeletePgpassConf();

            // Stop 9.3

            Log(LogPrefix + "Stoppe PostgreSQL 9.3.");

            // Stopping runs the same stop batch used on the abort paths, and the state is checked
            // every 10 s with no timeout.
            StartBatch(pg93StopBat);
            var pg93Stopped = false;
            do
            {
                Thread.Sleep(TimeSpan.FromSeconds(10));

                if (IsPostgresRunning() == false)
                {
                    pg93Stopped = true;
                    break;
                }

            } while (!SELBENORManagementPlugin.StopService);

            if (!pg93Stopped)
            {
                // If StopService ended the wait, the start and stop batches stay on disk and no
                // final message is written.
                return;
            }

            if (File.Exists(pg93StopBat))
            {
                File.Delete(pg93StopBat);
            }

            if (File.Exists(pg93StartBat))
            {
                File.Delete(pg93StartBat);
            }

            // The final message reports the state of the dump files, which step 2 checks again
            // before using them.
            Log(LogPrefix + String.Format("Datenexport PostgreSQL 9.3 beendet. ({0})", SuccessfulPsql93SqlDumpExist() ? "erfolgreich" : "fehlgeschlagen"));
        }



        /// <summary>
        /// Imports the dump into 9.4. This needs a successful dump; the 9.3 directory is moved
        /// aside and a new cluster is created and configured in DbDatapath. The server is then
        /// started, the dump is replayed and the update script runs. A failed import does not stop
        /// the update script from running.
        /// </summary>
        private void MigrationStep2ImportPsql93ToPsql94()
        {
            if (!SuccessfulPsql93SqlDumpExist())
            {
                // Without a usable dump this throws to the caller instead of creating an empty 9.4
                // cluster.
                Log(LogPrefix + "Es existiert kein SQL Dump der PostgreSQL 9.3 Datenbank. Abbruch.");
                throw new ApplicationException("Es existiert kein SQL Dump der PostgreSQL 9.3 Datenbank.");
            }

            // Altes Datenverzeichnis von PG 9.3 umbenennen, falls noch nicht geschehen.
            if (IsPg93Database())
            {
                // Prüfen ob DB im Datenverzeichnis tatsächlich 9.3 ist
                if (IsPg93Database())
                {
                    // Alte PG 9.3 Datenbank sichern unter Databases-Backup-Psql93
                    Func<string, string> computeBackupDbDataPath = dir =>
                        {
                            // Searches for a free name: if "…\Databases-Backup-Psql93" exists,
                            // "…\Databases-Backup-Psql93 - Kopie Nr 1" is tried next, then Nr 2,
                            // and so on, so no earlier backup is overwritten.
                            var nr = 0;
                            var backupDirName = dir;
                            while (Directory.Exists(backupDirName))
                            {
                                backupDirName = String.Format("{0} - Kopie Nr {1}", dir, ++nr);
                            }
                            return backupDirName;
                        };
                    // The backup sits next to the data directory, in its parent folder.
                    var backupDirBase = System.IO.Path.Combine(new DirectoryInfo(DbDatapath).Parent.FullName, "Databases-Backup-Psql93");
                    var sicherung = computeBackupDbDataPath(backupDirBase);
                    Log(LogPrefix + String.Format("Eine Sicherung der alten PostgreSQL 9.3 Datenbank wird angelegt im Verzeichnis '{0}'", sicherung));
                    // After the move, DbDatapath no longer exists. The later PG_VERSION checks and
                    // CreateSelbenorDbIfNotExist rely on this to build a fresh 9.4 cluster.
                    Directory.Move(DbDatapath, sicherung);
                    // Rights are set on the moved directory so the backup stays accessible where
                    // it now is.
                    Log(LogPrefix + String.Format("Eine Sicherung der alten PostgreSQL 9.3 Datenbank ist nun im Verzeichnis '{0}'", sicherung));

                    SetFilesystemRights(sicherung);
                }
            }

            // leeres selbenor-Datenbank zum Datenimport erstellen, falls noch nicht vorhanden
            CreateSelbenorDbIfNotExist();

            // The new cluster is configured before it is started.
            ConfigurePostgres();

            // The new data directory gets its rights after it has been created.
            SetFilesystemRights(DbDatapath);


            // Unlike the 9.3 start there is no time limit: the loop polls every 2 s until the
            // server runs or StopService is set.
            StartPostgres();
            var pg94Running = false;
            do
            {
                Thread.Sleep(TimeSpan.FromSeconds(2)); // warten bis Postgres gestartet ist
                if (IsPostgresRunning() == true)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(10)); // warten bis Postgres gestartet ist
                    pg94Running = true;
                    break;
                }
            } while (!SELBENORManagementPlugin.StopService);

            // When StopService ended the wait, the server is stopped and neither the import nor
            // the update script runs.
            if (!pg94Running)
            {
                StopPostgres();
                return;
            }


            // Datenimport
            {
                Log(LogPrefix + "Daten von PostgreSQL 9.3 importieren in PostgreSQL 9.4.");

                // This result file is kept in the log directory rather than beside the dump.
                var resultFile = RemoveFileIfExists(Path.Combine(SelbenorLogDir, "psql94.result"));

                var batFileName = Path.Combine(SelbenorApplicationHome, "import_postgres94.bat");
                // Batch: import_postgres94 erstellt die Daten im PostgreSQL 9.4 aus den sqldump Daten des PostgreSQL 9.3
                var batchLines = CreateBatchHeaderLines(batFileName);
                batchLines.AddRange(CreateBatchLinesUserContextCheck());
                // This batch sets every entry of GetPostgresEnv, PGLOCALEDIR included.
                GetPostgresEnv().ForEach(kvp =>
                {
                    batchLines.Add(String.Format(@"@SET {0}={1}", kvp.Key, kvp.Value));
                });

                var logfile = Path.Combine(SelbenorLogDir, "import_postgres94.log");

                // The import uses the 9.4 psql from PostgresHome against the "selbenor" database. The
                // dump's own CREATE DATABASE statements then decide the target database.
                var psql_exe = Path.Combine(PostgresHome, "bin", "psql.exe");
                var psql_args = @"-w -h localhost -p " + DbPort + @" -f """ + Psql93SqlDumpFile + @""" selbenor postgres > """ + logfile + @""" 2>&1";

                batchLines.Add(String.Format(@"""{0}"" {1}", psql_exe, psql_args));

                batchLines.Add(String.Format(@"if errorlevel 1 goto :fehler"));
                batchLines.Add(String.Format(@"echo 0 > """ + resultFile + @""""));
                batchLines.Add(String.Format(@"exit 0"));
                batchLines.Add(String.Format(@":fehler"));
                batchLines.Add(String.Format(@"echo 1 > """ + resultFile + @""""));
                batchLines.Add(String.Format(@"exit 1"));

                CreateBatch(batFileName, batchLines);
                // The 9.4 batches use WritePgpassConf22015, whose entry differs from the one used
                // against 9.3 in step 1.
                WritePgpassConf22015();
                StartBatch(batFileName);

                do
                {
                    Thread.Sleep(TimeSpan.FromSeconds(5));

                    if (File.Exists(resultFile))
                    {
                        // The pgpass file is removed as soon as the import has reported a result.
                        DeletePgpassConf();
                        break;
                    }
                } while (!SELBENORManagementPlugin.StopService);

                // The result file has to exist here; if StopService ends the loop before the batch
                // writes it, ReadAllText throws.
                var nResult = int.Parse(File.ReadAllText(resultFile));

                Log(LogPrefix + String.Format("Datenimport in PostgreSQL 9.4 beendet. ({0})", nResult == 0 ? "erfolgreich" : "fehlgeschlagen"));

                if (nResult != 0)
                {
                    Static.TryExecute(() => WriteFileContentToLog(logfile));
                }

                if (File.Exists(batFileName))
                {
                    File.Delete(batFileName);
                }

                // The dump is deleted only after a successful import; on failure it stays, so a
                // later Run sees a 9.4 directory with a usable dump and retries step 2.
                if (File.Exists(Psql93SqlDumpFile) && nResult == 0)
                {
                    File.Delete(Psql93SqlDumpFile); // löschen des exportierten Daten, da nicht mehr benötigt und evtl. 100 MB belegt
                    if (File.Exists(Psql93SqlDumpResultFile))
                    {
                        File.Delete(Psql93SqlDumpResultFile);
                    }
                }
            }

            {
                // The update script runs against selbenor whatever the import result was.
                Log(LogPrefix + "DBUpdate Skript ausführen");

                var batFileName = RemoveFileIfExists(Path.Combine(SelbenorApplicationHome, "psql94_dbupdate.bat"));

                // Batch: psql94_dbupdate führt das DbUpdate Skript auf die selbenor-Datenbank im PostgreSQL 9.4 aus
                var batchLines = CreateBatchHeaderLines(batFileName);
                batchLines.AddRange(CreateBatchLinesUserContextCheck());
                GetPostgresEnv().Where(kvp => !kvp.Key.Equals("PGLOCALEDIR", StringComparison.InvariantCultureIgnoreCase)).ToList().ForEach(kvp =>
                {
                    batchLines.Add(String.Format(@"@SET {0}={1}", kvp.Key, kvp.Value));
                });

                var logfile = RemoveFileIfExists(Path.Combine(SelbenorLogDir, "psql94_dbupdate.log"));
                var resultFile = RemoveFileIfExists(Path.Combine(SelbenorDatapath, "psql94_dbupdate.sqldumpresult"));
                var sql_dbupdate = RemoveFileIfExists(Path.Combine(DataMigrationTmpFolder, "selbenor_dbupdate_12015_to_22015.sql"));
                // The update SQL comes from the embedded resources and, like the rename script, is
                // deleted by the batch on both branches.
                File.WriteAllText(sql_dbupdate, Resources.selbenor_dbupdate_12015_to_22015);

                var psql_exe = Path.Combine(PostgresHome, "bin", "psql.exe");

                var psql_args = @"-w -h localhost -p " + DbPort + @" -f """ + sql_dbupdate + @""" selbenor postgres > """ + logfile + @""" 2>&1";

                batchLines.Add(String.Format(@"""{0}"" {1}", psql_exe, psql_args));
                batchLines.Add(String.Format(@"if errorlevel 1 goto :fehler"));
                batchLines.Add(String.Format(@"echo 0 > """ + resultFile + @""""));
                batchLines.Add(String.Format(@"del /F """ + sql_dbupdate + @""""));
                batchLines.Add(String.Format(@"exit 0"));
                batchLines.Add(String.Format(@":fehler"));
                batchLines.Add(String.Format(@"echo 1 > """ + resultFile + @""""));
                batchLines.Add(String.Format(@"del /F """ + sql_dbupdate + @""""));
                batchLines.Add(String.Format(@"exit 1"));

                CreateBatch(batFileName, batchLines);
                // The pgpass entry is written again because it was removed after the import.
                WritePgpassConf22015();
                StartBatch(batFileName);

                // As with the rename, only the result file or StopService ends this loop; the
                // outcome is logged but does not change what follows.
                do
                {
                    Thread.Sleep(TimeSpan.FromSeconds(5));

                    if (File.Exists(resultFile))
                    {
                        var nResult = int.Parse(File.ReadAllText(resultFile));

                        if (nResult == 0)
                        {
                            Log(LogPrefix + "DBUpdate Skript ausführen erfolgreich abgeschlossen.");
                        }
                        else
                        {
                            Log(LogPrefix + "DBUpdate Skript ausführen fehlgeschlagen.");

                            Static.TryExecute(() => WriteFileContentToLog(logfile));
                        }

                        break;
                    }
                } while (!SELBENORManagementPlugin.StopService);

                // The batch, the result file and the script are removed whether the update
                // succeeded or not.
                if (File.Exists(batFileName))
                {
                    File.Delete(batFileName);
                }

                if (File.Exists(resultFile))
                {
                    File.Delete(resultFile);
                }

                if (File.Exists(sql_dbupdate))
                {
                    File.Delete(sql_dbupdate);
                }
            }

            // The pgpass file is removed at the end of step 2 in case the update loop ended
            // without doing so.
            DeletePgpassConf();
        }

        /// <summary>
        /// Overwrites the pgpass file with one line: host localhost, port DbPort, any database (*),
        /// user postgres, plus the password used for the 9.3 server.
        /// </summary>
        private void WritePgpassConf12015()
        {
            System.IO.File.WriteAllText(PgpassDotConf, string.Format("localhost:{0}:*:postgres:{1}", DbPort, "password"), Encoding.ASCII);
        }

        /// <summary>
        /// Same format as WritePgpassConf12015 with the password used for the 9.4 server.
        /// </summary>
        private void WritePgpassConf22015()
        {
            System.IO.File.WriteAllText(PgpassDotConf, string.Format("localhost:{0}:*:postgres:{1}", DbPort, "<POSTGRES_PASSWORD>"), Encoding.ASCII);
        }


        /// <summary>
        /// Copies a tool's output into the service log: nothing for a missing file, only the path
        /// when the file exceeds 1024 bytes, otherwise its trimmed text.
        /// </summary>
        private void WriteFileContentToLog(string logfile)
        {
            if (!System.IO.File.Exists(logfile))
                return;

            if (new System.IO.FileInfo(logfile).Length > 1024)
            {
                Log(LogPrefix + "Details siehe '" + logfile + "'");
            }
            else
            {
                Log(LogPrefix + (System.IO.File.ReadAllText(logfile) ?? "").Trim());
            }
        }


    }
}
