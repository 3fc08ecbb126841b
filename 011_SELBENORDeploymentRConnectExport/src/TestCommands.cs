/*
 * Packages one content file named on the command line into a message file and uploads it to the
 * evaluation server over a connection that the instance holds. DoFileUpload drives the sequence:
 * it checks that the file exists, builds a MessageDescription from Program.Arguments, has
 * SELBENORMessageCreator produce the message file, connects if needed, and then uploads the
 * produced file under the description's message id. ConnectSELBENOR runs Authorize and then
 * CreateSession. Each failure along this path is written to Static.TraceEvent instead of being
 * thrown, and DoFileUpload returns nothing, so the trace is the only record of the outcome.
 */
using System;
using System.IO;
using Common.Aspects.StaticTrace;
using Common.Foundation.Global.ConnectSELBENOR;
using Common.Foundation;

namespace SELBENOR.Deployment.RConnectExport
{
	class TestCommands
	{
        /// <summary>
        /// Created once per instance and reused, so later uploads on the same instance skip
        /// connecting while IsConnected stays true.
        /// </summary>
        private Connection SELBENORConnection { get; set; }

		public TestCommands()
		{
            SELBENORConnection = new Connection();
        }

        /// <summary>
        /// Erzuegt eine MessageDescription aus den Parametern der Kommandozeile.
        /// </summary>
        /// <returns>Instanz einer MessageDescription.</returns>
        private static MessageDescription CreateMessageDescription()
        {
            // Every value except the timestamp and id is read from Program.Arguments, so the
            // arguments must be parsed before this is called.
            MessageDescription msgDesc = null;

            msgDesc = new MessageDescription();
            // DateTime.Now gives local time, not UTC.
            msgDesc.createdOn = DateTime.Now;
            msgDesc.domain = Program.Arguments.Domain;
            msgDesc.domainNamespace = Program.Arguments.DomainNamespace;
            // A new Guid on each call; DoFileUpload parses this string back with Guid.Parse for
            // the upload, so it must stay in a format Guid.Parse accepts.
            msgDesc.messageId = Guid.NewGuid().ToString();
            msgDesc.messageType = Program.Arguments.ImportService; // PostProcessing, UserSchoolYearData
            msgDesc.format = "";

            // Mandant: TenantDescription
            msgDesc.tenantDescription = new TenantDescription();
            msgDesc.tenantDescription.kundennummer = Program.Arguments.Tenant;
            msgDesc.tenantDescription.name = Program.Arguments.TenantName;
            msgDesc.tenantDescription.legacyPlatform = "DORRINEX"; // DORRINEX, SELBENOR2
            msgDesc.databaseId = Program.Arguments.DatabaseId; // Guid vom inst_Dorrinex.Mandant

            // Without SendToClient, organizationDescription is not assigned here and the message
            // carries only the tenant data.
            if(Program.Arguments.SendToClient)
            {
                // Mandant: OrganizationDescription
                msgDesc.organizationDescription = new OrganizationDescription();
                msgDesc.organizationDescription.organizationType = "Mandant";
                msgDesc.organizationDescription.name = Program.Arguments.ClientName;
                msgDesc.organizationDescription.clientNumber = Program.Arguments.ClientNo;
                msgDesc.organizationDescription.organizationId = Program.Arguments.ClientId; // Guid vom CUST_CFG.Mandant
            }

            return msgDesc;
        }

        /// <summary>
        /// Returns true only when Authorize and then CreateSession both succeed; CreateSession is
        /// not tried if authorization fails.
        /// </summary>
        public bool ConnectSELBENOR()
        {
            try
            {
                // Starts empty and is filled through ref by whichever call fails, and that text is
                // then traced as the error.
                string error = "";

                if (SELBENORConnection.Authorize(ref error))
                {
                    if (SELBENORConnection.CreateSession(ref error))
                    {
                        // Verbindung erfolgreich hergestellt
                        return true;
                    }
                    else
                    {
                        Static.TraceEvent(System.Diagnostics.TraceEventType.Error, error);
                    }
                }
                else
                {
                    Static.TraceEvent(System.Diagnostics.TraceEventType.Error, error);
                }
            }
            catch (Exception ex)
            {
                // An exception from either call lands here and also leads to a false result.
                Static.TraceEvent(System.Diagnostics.TraceEventType.Error, "Fehler bei der Verbindung zu dem Auswertungsserver", ex);
            }

            // Verbindung eventuell fehlgeschlagen
            return false;
        }

        /// <summary>
        /// Reads the connection's own state, so it can differ from an earlier ConnectSELBENOR
        /// result if the connection changes later.
        /// </summary>
        public bool IsSELBENORConnected
        {
            get
            {
                return SELBENORConnection.IsConnected;
            }
        }

        public void DoFileUpload()
		{
            string szError;

            Static.TraceEvent(System.Diagnostics.TraceEventType.Information, String.Format("Try to upload File: Filename={0}", Program.Arguments.ContentFile));
            // Checked before any message file or connection is made, so a missing input file costs
            // no server round trip.
            if (!File.Exists(Program.Arguments.ContentFile))
            {
                szError = String.Format("Die Datei <{0}> existiert nicht.", Program.Arguments.ContentFile);
                Static.TraceEvent(System.Diagnostics.TraceEventType.Error, szError);

                return;
            }

            try
            {
                MessageDescription msgDesc = CreateMessageDescription();
                if (msgDesc != null)
                {
                    string szMessage = "";
                    // Filled through ref with the path of the created message file; that file, not
                    // the original content file, is what gets uploaded.
                    string argOutputFile = "";

                    Static.TraceEvent(System.Diagnostics.TraceEventType.Information, "Try to create message file...");

                    // 1. Wir erzeugen eine verschlüsselte Datei
                    if (SELBENORMessageCreator.CreateMessageFile(Program.Arguments.ContentFile, msgDesc, ref argOutputFile, ref szMessage))
                    {
                        // 2. Nachricht versenden, da sonst die Datei wahrscheinlich wieder gelöscht wird	
                        if (!IsSELBENORConnected)
                        {
                            // A failed connect only logs; the IsSELBENORConnected check that follows
                            // then skips the upload, so no exception signals this failure to the
                            // caller.
                            if (!ConnectSELBENOR())
                            {
                                szError = String.Format("Fehler beim Hochladen der Datei <{0}>.\nGrund: Es konnte keine Verbindung zu dem Auswertungsserver hergestellt werden.", Program.Arguments.ContentFile);
                                Static.TraceEvent(System.Diagnostics.TraceEventType.Error, szError);
                                Static.TraceEvent(System.Diagnostics.TraceEventType.Error, szMessage);
                            }
                        }
                        
                        // Checked again rather than using an else branch, so that both an existing
                        // connection and one just opened by ConnectSELBENOR reach the upload.
                        if (IsSELBENORConnected)
                        {
                            // The upload is keyed by the same Guid written into the description,
                            // which ties the uploaded file to its description. On failure
                            // szMessage holds the reason reported by the connection.
                            if (!SELBENORConnection.DoMessageUpload(argOutputFile, Guid.Parse(msgDesc.messageId), ref szMessage))
                            {
                                szError = String.Format("Fehler beim Hochladen der Datei <{0}>.\nGrund: {1}", Program.Arguments.ContentFile, szMessage);
                                Static.TraceEvent(System.Diagnostics.TraceEventType.Error, szError);
                            }
                            else
                            {
                                Static.TraceEvent(System.Diagnostics.TraceEventType.Information, String.Format("Die Datei <{0}> konnte erfolgreich hochgeladen werden...", Program.Arguments.ContentFile));
                            }
                        }
                    }
                    else
                    {
                        // Message creation failed, so no connection is tried; szMessage carries
                        // the reason from SELBENORMessageCreator.
                        szError = String.Format("Fehler beim Hochladen der Datei <{0}>.\nGrund: {1}", Program.Arguments.ContentFile, szMessage);
                        Static.TraceEvent(System.Diagnostics.TraceEventType.Error, szError);
                    }
                }
                else
                {
                    szError = "Fehler beim Hochladen der Datei <{0}>.\nGrund: Es wurde keine MessageDescription übergeben.";
                    Static.TraceEvent(System.Diagnostics.TraceEventType.Error, szError);
                }
            }
            catch (Exception ex)
            {
                // The traced text names the file, domain and import service, which identify which
                // run failed.
                szError = String.Format("Fehler beim Hochladen der Datei <{0}> für die Domain={1} mit dem Import-Service={2}", Program.Arguments.ContentFile, Program.Arguments.Domain, Program.Arguments.ImportService);
                Static.TraceEvent(System.Diagnostics.TraceEventType.Error, szError);
            }
        }
    }
}
