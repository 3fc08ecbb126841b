using System;
using System.IO;
using Common.Aspects.StaticTrace;
using Common.Foundation.Global.ConnectSELBENOR;
using Common.Foundation;

namespace SELBENOR.Deployment.RConnectExport
{
	/// <summary>
	/// Holds one connection, which DoFileUpload reuses if it is already connected and opens
	/// otherwise.
	/// </summary>
	class TestCommands
	{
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
            MessageDescription p_msgDesc = null;

            p_msgDesc = new MessageDescription();
            p_msgDesc.createdOn = DateTime.Now;
            p_msgDesc.domain = Program.Arguments.Domain;
            p_msgDesc.domainNamespace = Program.Arguments.DomainNamespace;
            // A fresh Guid per call, so every upload gets a new message id even for the same
            // content file.
            p_msgDesc.messageId = Guid.NewGuid().ToString();
            p_msgDesc.messageType = Program.Arguments.ImportService; // PostProcessing, UserSchoolYearData
            p_msgDesc.format = "";

            // Mandant: TenantDescription
            p_msgDesc.tenantDescription = new TenantDescription();
            p_msgDesc.tenantDescription.kundennummer = Program.Arguments.Tenant;
            p_msgDesc.tenantDescription.name = Program.Arguments.TenantName;
            p_msgDesc.tenantDescription.legacyPlatform = "DORRINEX"; // DORRINEX, SELBENOR2
            p_msgDesc.databaseId = Program.Arguments.DatabaseId; // Guid vom inst_Dorrinex.Mandant

            // Organization details are attached only when the client flag is set; otherwise
            // organizationDescription stays null.
            if(Program.Arguments.SendToClient)
            {
                // Mandant: OrganizationDescription
                p_msgDesc.organizationDescription = new OrganizationDescription();
                p_msgDesc.organizationDescription.organizationType = "Mandant";
                p_msgDesc.organizationDescription.name = Program.Arguments.ClientName;
                p_msgDesc.organizationDescription.clientNumber = Program.Arguments.ClientNo;
                p_msgDesc.organizationDescription.organizationId = Program.Arguments.ClientId; // Guid vom CUST_CFG.Mandant
            }

            return p_msgDesc;
        }

        public bool ConnectSELBENOR()
        {
            try
            {
                string error = "";

                // Authorization must succeed before a session is created; each failure logs the
                // error text filled in by the failing call.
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
                // Exceptions are logged and swallowed, so callers only ever see false.
                Static.TraceEvent(System.Diagnostics.TraceEventType.Error, "Fehler bei der Verbindung zu dem Auswertungsserver", ex);
            }

            // Verbindung eventuell fehlgeschlagen
            return false;
        }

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
            // A missing content file ends the upload here with only a log entry; no message or
            // connection is created.
            if (!File.Exists(Program.Arguments.ContentFile))
            {
                szError = String.Format("Die Datei <{0}> existiert nicht.", Program.Arguments.ContentFile);
                Static.TraceEvent(System.Diagnostics.TraceEventType.Error, szError);

                return;
            }

            try
            {
                MessageDescription m_msgDesc = CreateMessageDescription();
                if (m_msgDesc != null)
                {
                    string szMessage = "";
                    string argOutputFile = "";

                    Static.TraceEvent(System.Diagnostics.TraceEventType.Information, "Try to create message file...");

                    // 1. Wir erzeugen eine verschlüsselte Datei
                    if (SELBENORMessageCreator.CreateMessageFile(Program.Arguments.ContentFile, m_msgDesc, ref argOutputFile, ref szMessage))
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
                            // The message id generated in CreateMessageDescription is parsed back
                            // to a Guid here, so it must stay a Guid string; a different id format
                            // would throw and land in the catch below.
                            if (!SELBENORConnection.DoMessageUpload(argOutputFile, Guid.Parse(m_msgDesc.messageId), ref szMessage))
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
                        szError = String.Format("Fehler beim Hochladen der Datei <{0}>.\nGrund: {1}", Program.Arguments.ContentFile, szMessage);
                        Static.TraceEvent(System.Diagnostics.TraceEventType.Error, szError);
                    }
                }
                else
                {
                    // This text is not passed through String.Format, so the placeholder is logged
                    // literally.
                    szError = "Fehler beim Hochladen der Datei <{0}>.\nGrund: Es wurde keine MessageDescription übergeben.";
                    Static.TraceEvent(System.Diagnostics.TraceEventType.Error, szError);
                }
            }
            catch (Exception ex)
            {
                // The exception itself is not passed to the trace, only the file, domain and
                // import service.
                szError = String.Format("Fehler beim Hochladen der Datei <{0}> für die Domain={1} mit dem Import-Service={2}", Program.Arguments.ContentFile, Program.Arguments.Domain, Program.Arguments.ImportService);
                Static.TraceEvent(System.Diagnostics.TraceEventType.Error, szError);
            }
        }
    }
}
