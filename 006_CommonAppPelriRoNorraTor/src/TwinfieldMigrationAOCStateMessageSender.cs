/*
 * Tells the portal that a Twinfield migration has started. Start reloads the client through the
 * given connection, serializes a MigrationState with State 2 into a temporary XML file and sends
 * it as a 'TwinfieldMigration' message to the client's own portal organization. A missing client,
 * an inactive portal, a failed send or a file error is logged through the scheduler action. A
 * missing scheduler action or connection throws.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using RConnect.Definitions;

namespace Common.App.PelriRo.NorraTor
{
  /// <summary>
  /// The data contract name and namespace set the root element and XML namespace written to the
  /// message file.
  /// </summary>
  [DataContract(Name = "MigrationState", Namespace = "http://contracts.dorrinex.de/MessageGateway")]
  public class MigrationState
  {
    [DataMember]
    public int State { get; set; }
  }

  public class TwinfieldMigrationAOCStateMessageSender
  {
    #region public methods
    public static void Start(SchedulerAction schedulerAction, IBOLibrary connection, IMandant srcMandant)
    {
      try
      {
        // Both must be non-null; srcMandant is not checked, so a null srcMandant ends up as the
        // wrapped exception below.
        if (schedulerAction != null && connection != null)
        {
          if (connection.GetPortalInformation().IsPortalActivated())
          {
            IMandant mandant = connection.GetMandant(srcMandant.MandantNr, srcMandant.IsKanzlei());
            if (mandant != null)
            {
              string sender = mandant.GetPortalOrganizationId().ToString();

              // GetTempFileName creates an empty file on disk, which the serializer then
              // overwrites.
              string uploadFile = Path.GetTempFileName();
              try
              {
                {
                  // Create Migration State message
                  MigrationState state = new MigrationState { State = 2 };
                  DataContractSerializer dataContractSerializer = new DataContractSerializer(typeof(MigrationState));

                  // Disposing the writer flushes and closes the file before it is passed to
                  // SendFile.
                  using (XmlTextWriter writer = new XmlTextWriter(uploadFile, Encoding.UTF8))
                    dataContractSerializer.WriteObject(writer, state);
                }

                // Create Portal Message
                PortalSendFileMessageDescription desc = new PortalSendFileMessageDescription
                {
                  Filename = uploadFile,
                  MessageType = "TwinfieldMigration",
                  ReceiverNetworkMemberId = sender,
                  BaseQueue = "ImmediateOut",
                  Description = "Twinfield migration started",
                  ContentDate = DateTime.Now
                };

                // Send Portal Message
                int error = connection.GetPortalNachrichtenVerwaltung().SendFile(desc);
                // A non-zero code is only logged, and the temporary file is deleted in either
                // case.
                if (error != 0)
                  schedulerAction.LogError($"Fehler beim Senden der Portalnachricht {desc.MessageType}. Fehlercode {error}.");

                if (File.Exists(uploadFile))
                  File.Delete(uploadFile);
              }
              catch (Exception ex)
              {
                // Exceptions here are logged and not rethrown, so Start returns normally.
                schedulerAction.LogError("TwinfieldMigrationContent konnte nicht in " + uploadFile + " geschrieben werden.", ex);
              }
            }
            else
            {
              schedulerAction.LogError($"TwinfieldMigration-Message konnte nicht versendet werden, da der Mandant {srcMandant.MandantNr} nicht geladen werden konnte.");
            }
          }
          else
          {
            schedulerAction.LogError("TwinfieldMigration-Message: Fehler beim Senden der Portalnachricht. Portal ist nicht aktiv.");
          }
        }
        else
        {
          throw new ApplicationException("TwinfieldMigration-Message: BoLibrary oder SchedulerAction nicht vorhanden.");
        }
      }
      catch (Exception ex)
      {
        // Every exception is rewrapped here, including the one thrown above for a missing
        // argument, and the message carries the full exception text.
        throw new ApplicationException($"TwinfieldMigration-Message: Unbekannter Fehler beim Senden der Portalnachricht. Fehlercode {ex}.");
      }
    }
    #endregion
  }
}
