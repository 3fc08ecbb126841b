/*
 * Runs a scheduled export of one Mandant's accounting data and uploads the results as single files
 * or zip archives through the base class's UploadFile. ExecuteCore reads its settings from the
 * "ExportBeschreibung" action property, which holds "key=value" entries and bare keywords, through
 * GetExportDescription and the GetValueFromExportDS/IsExport helpers. It checks IsUploadAllowed,
 * resolves the Mandant, and decides whether a complete copy is forced, partly via the indicator
 * and status files handled by CheckForceComplete and WriteCheckedCompleteCopyStatus. It then runs
 * one branch chosen by keyword: the FinanzReport and/or ZBR export for "all", the ZBR master-data
 * export, the migration export, or separate files per keyword. Each exporting branch first assigns
 * a new ExportToolExport to the shared _exportToolExport, and the Do… methods and WriteBWAs depend
 * on that instance.
 */
using System;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Dorrinex.Configuration;
using Dorrinex.Diagnostics;
using Dorrinex.Sys.Win32;
using Common.Business.Global.PortalTileHelper;
using Common.Foundation.Global.ConnectSELBENOR;
using Common.Foundation.SELBENORFileUpload;
using RConnect.Definitions;
using RConnect.Definitions.Fibu;
using SELBENOR.Deployment.RConnectToZip;
using Common.Business.PelriRo.ExportTool;
using Dorrinex.Framework.Base;
using System.Linq;

namespace Common.App.PelriRo.NorraTor
{
  /// <summary>
  /// Zusammenfassung für SchedulerAction.
  /// </summary>
  public class SchedulerAction : Common.Foundation.SELBENORFileUpload.SchedulerAction
  {
    /// <summary>
    /// Name der Aktion, der in der Datenbank hinterlegt werden muss.
    /// </summary>
    private const string _actionName = "PelriRo -NorraTor";

    /// <summary>
    /// Shared export engine for the current run. ExecuteCore assigns a fresh instance right before
    /// each export branch, built from the same description array. The Do… methods, WriteBWAs and
    /// the later IsExportSuccessful… and LastSync… reads all use the instance assigned last. It is
    /// null until the first assignment, so those methods must not run before ExecuteCore reaches a
    /// branch.
    /// </summary>
    private ExportToolExport _exportToolExport;
    /// <summary>
    /// Cached Mandant number, filled lazily by GetMandantNr from the "Mandant=" entry. Zero doubles
    /// as "not yet read", so a missing or unparsable entry leaves it at 0 and every later call
    /// parses the description again.
    /// </summary>
    private uint _mandantNr;

    /// <summary>
    /// Marks the action for portal transfer and installs a PelriroSchedulerActionParameter as
    /// Paramater. PelriroParameter casts Paramater back to that type, and the master-data ZBR
    /// export writes its onboarding flags through it.
    /// </summary>
    public SchedulerAction()
      : base()
    {
      SendDataOverPortal = true;
      Paramater = new PelriroSchedulerActionParameter();
    }

    /// <summary>
    /// Override of the base class's ExecuteCore. It gates on IsUploadAllowed, gathers file names,
    /// dates and flags, and then runs the branch of the first matching keyword, in the order all,
    /// masterdata, migration, otherwise the per-file keywords. Under "all" both the FinanzReport
    /// and the ZBR export can run one after the other. Keyword checks compare whole entries
    /// case-insensitively, so "ALL" matches but "all=true" does not.
    /// </summary>
    protected override void ExecuteCore(IBOLibrary library)
    {
      int selbenorVersion;
      // selbenorVersion is filled by IsUploadAllowed and only used in the refusal message of the
      // else branch; when the check is bypassed or finds no version it stays -1.
      if (this.IsUploadAllowed(out selbenorVersion))
      {
        bool isKanzleiMandant = false;
        string value;
        // The key includes the '=', so only entries starting with "Kanzleimandant=" match, not
        // longer keys sharing the prefix. bool.TryParse accepts "true" or "false" in any casing
        // and yields false for anything else, so "Kanzleimandant=1" reads as false.
        if (this.GetValueFromExportDS("Kanzleimandant=", out value))
        {
          bool.TryParse(value, out isKanzleiMandant);
        }

        // GetMandantNr returns 0 when there is no usable "Mandant=" entry, and the lookup then
        // runs with Mandant 0.
        IMandant sourceMandant = library.GetMandant(this.GetMandantNr(), isKanzleiMandant);

        string firmenDatenFileName;
        // The string lookup matches the key as a case-insensitive prefix and returns the text
        // between the first and second '=', e.g. "firmenDatenFileName=out.csv" gives "out.csv". A
        // missing entry, an entry without '=' or an empty value all fall through to the generated
        // default name.
        this.GetValueFromExportDS("firmenDatenFileName", out firmenDatenFileName);
        if (string.IsNullOrEmpty(firmenDatenFileName))
        {
          // Generated name with an empty first argument and the "firmendaten" pattern; all five
          // data files use this same fallback, so a description may name any subset of them.
          firmenDatenFileName = ExportTool.GetFileNameWithPatternAndExtension("", "firmendaten", "csv");
        }

        string kontenStammFileName;
        // The description key is "kontoStammFileName", spelled differently from the variable; an
        // entry written as "kontenStammFileName=" does not match this prefix lookup and the
        // default name is used.
        this.GetValueFromExportDS("kontoStammFileName", out kontenStammFileName);
        if (string.IsNullOrEmpty(kontenStammFileName))
        {
          kontenStammFileName = ExportTool.GetFileNameWithPatternAndExtension("", "kontenstamm", "csv");
        }

        string kostenStellenStammFileName;
        this.GetValueFromExportDS("kostenStellenStammFileName", out kostenStellenStammFileName);
        if (string.IsNullOrEmpty(kostenStellenStammFileName))
        {
          kostenStellenStammFileName = ExportTool.GetFileNameWithPatternAndExtension("", "kostenstellenstamm", "csv");
        }

        string buchungenFileName;
        this.GetValueFromExportDS("buchungenFileName", out buchungenFileName);
        if (string.IsNullOrEmpty(buchungenFileName))
        {
          buchungenFileName = ExportTool.GetFileNameWithPatternAndExtension("", "buchungen", "csv");
        }

        string opOffenFileName;
        // Key "OPsOffenFileName"; like the other keys it is matched case-insensitively, so
        // "opsoffenfilename=x.csv" works too.
        this.GetValueFromExportDS("OPsOffenFileName", out opOffenFileName);
        if (string.IsNullOrEmpty(opOffenFileName))
        {
          opOffenFileName = ExportTool.GetFileNameWithPatternAndExtension("", "opsoffen", "csv");
        }

        string portalInfoFileName = ExportTool.GetFileNameWithPatternAndExtension("", "finanzreports_tile", "json");

        DateTime vonDate;
        // A missing "von" entry gives the DateTime overload's fixed fallback date. A present but
        // unparsable value gives DateTime.MinValue, because DateTime.TryParse overwrites the
        // preset value on failure. Parsing follows the current culture.
        this.GetValueFromExportDS("von", out vonDate);

        // Das Datum bis wird als Stichtag verwendet fÃ¼r Saldo, historische Monate und den auszugebenden WJ-Beginn.
        DateTime bisDate;
        // bisDate later serves as the FinanzReport message's content date and the tile reference
        // date, and together with vonDate decides whether previous-year BWAs are written.
        this.GetValueFromExportDS("bis", out bisDate);

        // Set either by a bare "forcedCompleteCopy" entry or, below, by the indicator-file check;
        // the file check is skipped when the entry is already present.
        bool forcedCompleteCopy = this.IsExport("forcedCompleteCopy");
        bool checkedCompleteCopyFromFile = false;

        if (!forcedCompleteCopy)
        {
          // prÃ¼fe ob bis jetzt ein FCC an Abacus stattgefunden hat
          string rootPath = library.RootPath;
          // The indicator file is looked up in the application's base directory when the library
          // reports no root path or the source is Implementierung.Abacus; for that source the
          // library root is not used here.
          if (string.IsNullOrEmpty(rootPath) || library.SourceType == Implementierung.Abacus)
          {
            rootPath = AppDomain.CurrentDomain.BaseDirectory;
          }

          // The out flag is set only when the per-Mandant status file is still absent and the
          // indicator file lists the Mandant's portal organization id; otherwise
          // forcedCompleteCopy stays false in this branch.
          CheckForceComplete(rootPath, sourceMandant, out checkedCompleteCopyFromFile);

          // setze forcedCompleteCopy auf true falls wir gefunden haben, dass wir schon einen FCC geschickt haben (durch RE oder durch FR)
          if (checkedCompleteCopyFromFile)
          {
            forcedCompleteCopy = true;
          }
        }

        // The two previous-year flags are read exclusively: KomplettAusgabeMitVorjahr only for a
        // forced complete copy, ForcedBWAAusgabeImVorjahr only for a normal run. At most one of
        // them is true when DoExportAndUploadToFinanzReport evaluates them.
        bool komplettAusgabeMitVorjahr = false;
        bool forcedBwaAusgabeImVorjahr = false;
        if (forcedCompleteCopy)
        {
          komplettAusgabeMitVorjahr = this.IsExport("KomplettAusgabeMitVorjahr");
        }
        else
        {
          forcedBwaAusgabeImVorjahr = this.IsExport("ForcedBWAAusgabeImVorjahr");
        }

        // Description list handed to ExportToolExport: "ExportOnly" first, then every entry of the
        // action property in order, then "forcedCompleteCopy" when the file check forced it, so
        // the engine sees forced mode although the property lacks that entry. Example: entries
        // {"all", "Mandant=5"} plus a positive file check give {"ExportOnly", "all", "Mandant=5",
        // "forcedCompleteCopy"}.
        List<string> exportDescriptions = new List<string>();
        exportDescriptions.AddRange(new string[] { "ExportOnly" });
        foreach (var item in GetExportDescription())
        {
          exportDescriptions.Add(item);
        }

        if (checkedCompleteCopyFromFile)
        {
          exportDescriptions.Add("forcedCompleteCopy");
        }

        // When present, the written data files stay on disk after the branch instead of being
        // deleted.
        bool keepTempFiles = IsExport("keepTempFiles");

        // Fallunterscheidung wegen unterschiedlicher Targets
        if (this.IsExport("all"))
        {
          var bTargetFR = (this.IsExport("selbenorTargetFinanzReport"));
          var bTargetZBR = (this.IsExport("selbenorTargetZBR"));
          // should have target FinanzReport
          if (bTargetFR)
          {
            // Each branch copies the list into a new array and builds its own ExportToolExport, so
            // a ZBR run after an FR run does not reuse the FR instance's state.
            string[] descriptions = new string[exportDescriptions.Count];
            exportDescriptions.CopyTo(descriptions);
            _exportToolExport = new ExportToolExport(sourceMandant, descriptions);
            Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.ExecuteCore Parameter: All FinanzReport");

            this.DoExportAndUploadToFinanzReport(
              library,
              sourceMandant,
              kontenStammFileName,
              kostenStellenStammFileName,
              buchungenFileName,
              opOffenFileName,
              firmenDatenFileName,
              forcedCompleteCopy,
              komplettAusgabeMitVorjahr,
              vonDate,
              bisDate,
              forcedBwaAusgabeImVorjahr,
              isKanzleiMandant,
              keepTempFiles);
          }

          // should have target ZBR
          if (bTargetZBR)
          {
            string[] descriptions = new string[exportDescriptions.Count];
            exportDescriptions.CopyTo(descriptions);
            _exportToolExport = new ExportToolExport(sourceMandant, descriptions);
            Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.ExecuteCore Parameter: All ZBR");

            this.DoExportAndUploadToZBR(
              sourceMandant,
              kontenStammFileName,
              buchungenFileName,
              firmenDatenFileName,
              keepTempFiles);
          }

          // should have no target: default "alle alten Â´Ã¤lteren Aktionen absetzen"
          if (!bTargetFR && !bTargetZBR)
          {
            string[] descriptions = new string[exportDescriptions.Count];
            exportDescriptions.CopyTo(descriptions);
            _exportToolExport = new ExportToolExport(sourceMandant, descriptions);
            Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.ExecuteCore Parameter: All FinanzReport");

            this.DoExportAndUploadToFinanzReport(
              library,
              sourceMandant,
              kontenStammFileName,
              kostenStellenStammFileName,
              buchungenFileName,
              opOffenFileName,
              firmenDatenFileName,
              forcedCompleteCopy,
              komplettAusgabeMitVorjahr,
              vonDate,
              bisDate,
              forcedBwaAusgabeImVorjahr,
              isKanzleiMandant,
              keepTempFiles);
          }
        }
        else if (this.IsExport("masterdata"))
        {
          // Master data is exported only for the ZBR target; without selbenorTargetZBR this branch
          // just traces, and no ExportToolExport is created.
          if (this.IsExport("selbenorTargetZBR"))
          {
            string[] descriptions = new string[exportDescriptions.Count];
            exportDescriptions.CopyTo(descriptions);
            _exportToolExport = new ExportToolExport(sourceMandant, descriptions);
            Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.ExecuteCore Parameter: Master Data ZBR");

            this.DoExportAndUploadMasterDataToZBR(
              sourceMandant,
              kontenStammFileName,
              firmenDatenFileName,
              keepTempFiles);
          }
          else
          {
            Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.ExecuteCore Parameter: Master Data no selbenorTarget");
          }
        }
        else if (this.IsExport("twinfieldMigration"))
        {
          string[] descriptions = new string[exportDescriptions.Count];
          exportDescriptions.CopyTo(descriptions);
          // The migration export receives only the bis date and the Konten, Buchungen and
          // Firmendaten file names; the von date and the complete-copy flags are not passed on.
          _exportToolExport = new ExportToolExport(sourceMandant, descriptions);

          this.DoExportAndUploadForTwinfieldMigration(
              library,
              sourceMandant,
              kontenStammFileName,
              buchungenFileName,
              firmenDatenFileName,
              bisDate,
              keepTempFiles);
        }
        else
        {
          // Fallback mode. Each keyword below is checked independently, so one run can write and
          // upload several separate files, each with its own message description. A failure is
          // logged per file and does not stop the others.
          string[] descriptions = new string[exportDescriptions.Count];
          exportDescriptions.CopyTo(descriptions);
          _exportToolExport = new ExportToolExport(sourceMandant, descriptions);

          if (this.IsExport("grusu"))
          {
            Cursor.Current = Cursors.WaitCursor;

            // Path.GetTempFileName creates an empty, uniquely named .tmp file, which
            // WriteGruppensummen then fills; unlike the other data files this name is not taken
            // from the description.
            string tempFile = Path.GetTempFileName();
            _exportToolExport.WriteGruppensummen(tempFile, false);

            // CreateMessageDescription can yield null. Here and in the other upload paths the
            // upload is then skipped without a log entry, leaving only the written file.
            MessageDescription msgDesc = CreateMessageDescription(
                                                 sourceMandant.MandantNr,
                                                 sourceMandant.IsKanzlei(),
                                                 "GruppensummenImport",
                                                 "",
                                                 "BusinessFactSchemaDomain",
                                                 "selbenor.domain.bfschema.base");

            if (null != msgDesc)
            {
              if (!this.UploadFile(tempFile, msgDesc))
              {
                LogError(string.Format("Fehler in {0} beim Upload der Datei '{1}' zum Auswertungsserver!", this.GetType().FullName, tempFile));
              }
            }

            Cursor.Current = Cursors.Default;
          }

          if (this.IsExport("bwa"))
          {
            // false means no additional previous-year BWAs. The returned list holds the files
            // written for the current period and may be empty, in which case nothing is uploaded.
            IList<string> tempFiles = WriteBWAs(sourceMandant, false);
            MessageDescription msgDesc = CreateMessageDescription(
                                                sourceMandant.MandantNr,
                                                sourceMandant.IsKanzlei(),
                                                "PelriroAccountingFileImport",
                                                "ConstBWAImport",
                                                "BusinessFactDomain",
                                                "selbenor.domain.bf.base");

            if (null != msgDesc)
            {
              if (tempFiles.Count > 0)
              {
                foreach (string temp in tempFiles)
                {
                  // Each BWA file is uploaded separately with the same message description; a
                  // failed upload is logged and the loop continues with the next file.
                  if (!this.UploadFile(temp, msgDesc))
                  {
                    LogError(string.Format("Fehler in {0} beim Upload der Datei '{1}' zum Auswertungsserver!", this.GetType().FullName, temp));
                  }
                }
              }
            }
          }

          if (this.IsExport("firmendaten"))
          {
            // Written with false as second argument, as in the FinanzReport and migration exports;
            // the ZBR exports pass true.
            _exportToolExport.WriteFirmenDatenMandant(firmenDatenFileName, false);
            MessageDescription msgDesc = CreateMessageDescription(
                                  sourceMandant.MandantNr,
                                  sourceMandant.IsKanzlei(),
                                  "PelriroFileImport",
                                  "FirmenImport",
                                  "BusinessFactDomain",
                                  "selbenor.domain.bf.base");

            if (null != msgDesc)
            {
              if (!this.UploadFile(firmenDatenFileName, msgDesc))
              {
                LogError(string.Format("Fehler in {0} beim Upload der Datei '{1}' zum Auswertungsserver!", this.GetType().FullName, firmenDatenFileName));
              }
            }
          }

          if (this.IsExport("kontenstamm"))
          {
            _exportToolExport.WriteKontenStammdaten(kontenStammFileName);
            MessageDescription msgDesc = CreateMessageDescription(
                                 sourceMandant.MandantNr,
                                 sourceMandant.IsKanzlei(),
                                 "PelriroFileImport",
                                 "KontenStammImport",
                                 "BusinessFactDomain",
                                 "selbenor.domain.bf.base");

            if (null != msgDesc)
            {
              if (!this.UploadFile(kontenStammFileName, msgDesc))
              {
                LogError(string.Format("Fehler in {0} beim Upload der Datei '{1}' zum Auswertungsserver!", this.GetType().FullName, kontenStammFileName));
              }
            }
          }

          if (this.IsExport("kostenstellenstamm"))
          {
            // WriteKostenStellenStammdaten reports success, and the file is uploaded only when it
            // was written successfully. The other writers in this block return nothing, and their
            // files are uploaded unconditionally.
            bool kostenStellenStammSuccess = _exportToolExport.WriteKostenStellenStammdaten(kostenStellenStammFileName);
            MessageDescription msgDesc = CreateMessageDescription(
                                 sourceMandant.MandantNr,
                                 sourceMandant.IsKanzlei(),
                                 "PelriroFileImport",
                                 "KostenStellenStammImport",
                                 "BusinessFactDomain",
                                 "selbenor.domain.bf.base");

            if (null != msgDesc && kostenStellenStammSuccess)
            {
              if (!this.UploadFile(kostenStellenStammFileName, msgDesc))
              {
                LogError(string.Format("Fehler in {0} beim Upload der Datei '{1}' zum Auswertungsserver!", this.GetType().FullName, kostenStellenStammFileName));
              }
            }
          }
        }
      }
      else
      {
        // The source-type name shown to the user comes from the Library property rather than the
        // library parameter.
        string applicationName = Library.SourceType.ToString();
        // The message prints the application version as the constant 1, the value IsUploadAllowed
        // requires, next to the version found, which is -1 when none could be read.
        LogError(
          "Fehler beim Upload der Finanz-Reports-Daten:\nDer Upload zum Auswertungsserver ist nicht gestattet, da die Versionen von " + applicationName + " und den Finanz-Reports nicht kompatibel sind.\n" +
          string.Format("{0}-Version: {1}\nFinanz-Reports-Version: {2}\n", applicationName, 1, selbenorVersion) +
          "Bitte installieren Sie die aktuelle " + applicationName + "-DVD bzw. die aktuellen Service Releases.");
      }
    }

    /// <summary>
    /// Full FinanzReport export. Under an action-journal lock on SynchronizationTopic.FRAccounts it
    /// writes the data files and optional BWAs, zips and uploads them. Only after a successful or
    /// skipped upload does it mark the exported journal entries as synchronized and delete them. It
    /// then updates the portal tile and runs the Cloony taxonomy upload. Exceptions inside the
    /// locked section are logged and not passed to the caller.
    /// </summary>
    private void DoExportAndUploadToFinanzReport(IBOLibrary library, IMandant srcMandant, string kontenStammFileName, string kostenStellenStammFileName, string buchungenFileName, string opOffenFileName, string firmenDatenFileName, bool forcedCompleteCopy,
      bool komplettAusgabeMitVorjahr, DateTime vonDate, DateTime bisDate, bool forcedBwaAusgabeImVorjahr, bool isKanzleiMandant, bool keepTempFiles)
    {
      // Collects every file that goes into the zip; the same list drives the cleanup at the end
      // unless keepTempFiles is set.
      ArrayList tempFiles = new ArrayList();

      Cursor.Current = Cursors.WaitCursor;
      // A null project is traced as missing access. An abstract project or a null action-journal
      // manager silently skips the whole export.
      var projekt = srcMandant.GetProject(ProjektSachgebiet.Finanzbuchhaltung);

      if (null != projekt)
      {
        if (!projekt.IsAbstract)
        {
          var fibuProjekt = projekt as IFibuProject;
          var fibuActionJournalManager = fibuProjekt.GetFibuActionJournalManager();
          if (null != fibuActionJournalManager)
          {
            // prÃ¼fe die Exclusivsperre
            bool unlockForSynchronizationRequired = false;
            // Lock handshake: the lock is taken only when the topic is not already locked, and a
            // return value of 0 counts as success. Only a lock taken here is released in the
            // finally block, so a lock held beforehand stays in place after this run.
            if (!fibuActionJournalManager.IsLockedForSynchronization(SynchronizationTopic.FRAccounts))
            {
              // sperren, falls nicht exklusiv gesperrt
              if (0 == fibuActionJournalManager.LockForSynchronization(SynchronizationTopic.FRAccounts))
              {
                unlockForSynchronizationRequired = true;
              }
            }

            // falls exklusiv gesperrt (und sei es durch uns gesperrt) => Synchronisation durchfÃ¼hren
            if (fibuActionJournalManager.IsLockedForSynchronization(SynchronizationTopic.FRAccounts))
            {
              try
              {
                // Grundannahmen der Schnittstelle prÃ¼fen auf KompatibilitÃ¤t mit CompleteCopy
                if (this._exportToolExport.AnalyzeDataForCompleteCopy())
                {
                  // Stammdaten (KontenStamm und umbenannten Konten-RÃ¼ckÃ¼bersetzungs-Stamm + ggf. KostenstellenStamm) und Buchungen ausgeben
                  _exportToolExport.WriteKontenStammdaten(kontenStammFileName);
                  tempFiles.Add(kontenStammFileName);

                  // Kostenstellen data is optional here and added to the zip only when its writer
                  // reports success.
                  if (this.IsExport("kostenstellenstamm"))
                  {
                    bool kostenStellensstammSuccess = _exportToolExport.WriteKostenStellenStammdaten(kostenStellenStammFileName);
                    if (kostenStellensstammSuccess)
                    {
                      tempFiles.Add(kostenStellenStammFileName);
                    }
                  }

                  _exportToolExport.WriteBuchungen(buchungenFileName);
                  tempFiles.Add(buchungenFileName);
                  _exportToolExport.WriteOPDatenOffen(opOffenFileName);
                  tempFiles.Add(opOffenFileName);
                  _exportToolExport.WriteFirmenDatenMandant(firmenDatenFileName, false);
                  tempFiles.Add(firmenDatenFileName);

                  if (this.IsExport("bwa"))
                  {
                    // Die Auswertungen des vorherigen Jahres nur unter diesen Voraussetzungen exportieren:
                    bool additionalBwaExportInPrevWj = false;
                    // Previous-year BWAs: for a forced complete copy only
                    // KomplettAusgabeMitVorjahr counts. Otherwise they are written when a
                    // recognized complete copy spans two fiscal years or when changes in the
                    // previous fiscal year were recognized; in all other cases
                    // ForcedBWAAusgabeImVorjahr decides.
                    if (forcedCompleteCopy)
                    {
                      if (komplettAusgabeMitVorjahr)
                      {
                        additionalBwaExportInPrevWj = true;
                      }
                    }
                    else
                    {
                      if (_exportToolExport.WasCompleteCopyRecognized())
                      {
                        // bei CC ist der selektierte Zeitraum ausschlaggebend, der im Bereich eines WJ liegen muss.
                        using (IWirtschaftsjahr vonWj = fibuProjekt.GetWJ(vonDate))
                        {
                          // Example: von in one fiscal year and bis in the next give two different
                          // Beginn dates, so the previous year is written too. If either lookup
                          // yields null, the flag stays false. The using blocks dispose both
                          // fiscal-year objects.
                          if (null != vonWj)
                          {
                            using (IWirtschaftsjahr bisWj = fibuProjekt.GetWJ(bisDate))
                            {
                              if (null != bisWj)
                              {
                                // 'von' und 'bis'-WJBeginn muss unterschiedlich sein fÃ¼r Ausgabe des letzten WJ
                                if (!vonWj.Beginn.Equals(bisWj.Beginn))
                                {
                                  additionalBwaExportInPrevWj = true;
                                }
                              }
                            }
                          }
                        }
                      }
                      else if (_exportToolExport.WhereChangesInPrevWjRecognized())
                      {
                        additionalBwaExportInPrevWj = true;
                      }
                      else
                      {
                        // Kein CC, keine BetrÃ¤ge im Vorjahr => Erweiterter Export abschalten (Ãberschreibt ggf. IsWhereValuesExistUntil...)
                        additionalBwaExportInPrevWj = forcedBwaAusgabeImVorjahr;
                      }
                    }
                    // The returned names are appended to the zip list. WriteBWAs reads the BWA
                    // config file, fiscal-year start, period and Auswertungskreis from the
                    // description itself.
                    var bwas = this.WriteBWAs(srcMandant, additionalBwaExportInPrevWj) as List<string>;

                    tempFiles.AddRange(bwas);
                  }
                }
                else
                {
                  Static.Trace.TraceInformation("AnalyzeDataForCompleteCopy() schlug fehl!");
                }

                // Upload/PortalInfo nur bei erfolgreichem Export
                if (this._exportToolExport.IsExportSuccessful())
                {
                  // upload
                  string temp = Path.Combine(Tools.GetTempFolder(), string.Format("SELBENOR_upload_{0}.zip", DateTime.Now.ToString("yyyyMMdd_HHmmss")));
                  ZipTool.ZipFiles(tempFiles, temp, "zip4sdn", "");


                  MessageDescription msgDesc = CreateMessageDescription(
                  srcMandant.MandantNr,
                  srcMandant.IsKanzlei(),
                  "PelriroFileImport",
                  "All",
                  "BusinessFactDomain",
                  "selbenor.domain.bf.base");
                  if (null != msgDesc)
                  {
                    // The description text tells whether a complete or a changes-only export was
                    // sent. Both the description and ContentDate use bisDate as the reporting
                    // date.
                    msgDesc.SetDescription(forcedCompleteCopy ? "Finanzreport (vollständig)" : "Finanzreport (nur geänderte Daten)", bisDate);
                    msgDesc.ContentDate = bisDate;

                    // ausgabe ja, aber kein all zu finanzreporte. quasi als Vorsorge für irgendwelche ZBR
                    bool uploadskip = this.IsExport("skipUpload");
                    if (uploadskip)
                    {
                      LogWarning("Finanzreport: Ausgabe erfolgte; Upload in Finanzreport wurde übersprungen; Synchronisierungsstati wurden gesetzt.");
                    }

                    // in den SELBENOR laden
                    if (uploadskip || this.UploadFile(temp, msgDesc))
                    {
                      // The journal manager calls return 0 on success; any other value leads to an
                      // abort of the finalization.
                      int syncResultKonten = 0;
                      int syncResultNeuanlage = 0;
                      int syncResultAenderung = 0;
                      int syncResultBuchungen = 0;
                      int syncResultDeleteKonten = 0;

                      // fÃ¼r das Konten-Satztypen die Synchronisation der ActionJournal-Daten durchfÃ¼hen
                      if (_exportToolExport.LastSyncSuccessKonten && _exportToolExport.LastSyncSuccessBuchungen && 0 == fibuActionJournalManager.BeginFinalizeSynchronization())
                      {
                        try
                        {
                          // Konto, Neuanlage and Aenderung entries are marked with the Konten
                          // variant and date range, Buchung entries with the Buchungen variant and
                          // range. The last two arguments are taken from the current time.
                          syncResultKonten = fibuActionJournalManager.SetSyncStatus(SynchronizationTopic.FRAccounts, _exportToolExport.LastSyncVarianteKonto, ActionJournalCriteria.ObjectType.Konto, _exportToolExport.LastVonKontenDate, _exportToolExport.LastBisKontenDate, DateTime.Now, (DateTime.Now.Millisecond * 1000000));
                          syncResultNeuanlage = fibuActionJournalManager.SetSyncStatus(SynchronizationTopic.FRAccounts, _exportToolExport.LastSyncVarianteKonto, ActionJournalCriteria.ObjectType.Neuanlage, _exportToolExport.LastVonKontenDate, _exportToolExport.LastBisKontenDate, DateTime.Now, (DateTime.Now.Millisecond * 1000000));
                          syncResultAenderung = fibuActionJournalManager.SetSyncStatus(SynchronizationTopic.FRAccounts, _exportToolExport.LastSyncVarianteKonto, ActionJournalCriteria.ObjectType.Aenderung, _exportToolExport.LastVonKontenDate, _exportToolExport.LastBisKontenDate, DateTime.Now, (DateTime.Now.Millisecond * 1000000));
                          syncResultBuchungen = fibuActionJournalManager.SetSyncStatus(SynchronizationTopic.FRAccounts, _exportToolExport.LastSyncVarianteBuchungen, ActionJournalCriteria.ObjectType.Buchung, _exportToolExport.LastVonBuchungsDate, _exportToolExport.LastBisBuchungsDate, DateTime.Now, (DateTime.Now.Millisecond * 1000000));
                          // Entries are deleted only after all four status updates returned 0. The
                          // finalization is committed only when all four deletes returned 0 as
                          // well; any non-zero result aborts it.
                          if (0 == syncResultKonten && 0 == syncResultNeuanlage && 0 == syncResultAenderung && 0 == syncResultBuchungen)
                          {
                            // The delete results reuse the Neuanlage, Aenderung and Buchungen
                            // result variables, so the check below sees only delete results.
                            syncResultDeleteKonten = fibuActionJournalManager.DeleteSynchronizedActionJournalEntries(SynchronizationTopic.FRAccounts, ActionJournalCriteria.ObjectType.Konto);

                            syncResultNeuanlage = fibuActionJournalManager.DeleteSynchronizedActionJournalEntries(SynchronizationTopic.FRAccounts, ActionJournalCriteria.ObjectType.Neuanlage);
                            syncResultAenderung = fibuActionJournalManager.DeleteSynchronizedActionJournalEntries(SynchronizationTopic.FRAccounts, ActionJournalCriteria.ObjectType.Aenderung);

                            syncResultBuchungen = fibuActionJournalManager.DeleteSynchronizedActionJournalEntries(SynchronizationTopic.FRAccounts, ActionJournalCriteria.ObjectType.Buchung);
                            if (0 == syncResultDeleteKonten && 0 == syncResultNeuanlage && 0 == syncResultAenderung && 0 == syncResultBuchungen)
                            {
                              fibuActionJournalManager.CommitFinalizeSynchronization();
                              // After a committed complete copy of Buchungen the status file is
                              // written, which stops CheckForceComplete from forcing another
                              // complete copy through the indicator file in later runs.
                              if (_exportToolExport.LastSyncVarianteBuchungen == SynchronizationVariant.CompleteCopy)
                              {
                                WriteCheckedCompleteCopyStatus(srcMandant);
                              }
                            }
                            else
                            {
                              fibuActionJournalManager.AbortFinalizeSynchronization();
                            }
                          }
                          else
                          {
                            fibuActionJournalManager.AbortFinalizeSynchronization();
                          }
                        }
                        catch (Exception ex)
                        {
                          // Fehler
                          fibuActionJournalManager.AbortFinalizeSynchronization();
                          throw ex;
                        }
                      }

                      // Portal-Tile fÃ¼r die Finanzreports pflegen
                      try
                      {
                        int akteBuPeriode;
                        // A missing or unparsable AktBuPeriode gives 0 through the int overload.
                        this.GetValueFromExportDS("AktBuPeriode", out akteBuPeriode);
                        string akteBuKreise = String.Empty;

                        int idBwaRahmen;
                        this.GetValueFromExportDS("AuswertungsKreisNr", out idBwaRahmen);

                        // wir mÃ¼ssen mit den Auswertungskreisen IDs arbeiten und deren Buchungskreise als Tile-Kreise Ã¼bergeben
                        if (idBwaRahmen > 0)
                        {
                          // The Auswertungskreis with the configured ID supplies its Buchungskreis
                          // numbers, joined by '|': numbers 1, 4 and 7 give "1|4|7|", and TrimEnd
                          // makes that "1|4|7". No match, or an ID of 0 or less, leaves the string
                          // empty.
                          var ak = srcMandant.LoadAuswertungskreise().FirstOrDefault(a => a.AuswertungskreisID == idBwaRahmen);
                          if (null != ak)
                          {
                            var sb = new StringBuilder();
                            foreach (var bk in ak.Buchungskreise)
                            {
                              sb.AppendFormat("{0}{1}", bk.Nummer, '|');
                            }

                            akteBuKreise = sb.ToString().TrimEnd('|');
                          }
                        }

                        // Tiles sofort updaten?
                        int akteTI;
                        // Any non-zero TileImmediately value means an immediate update; a missing
                        // or unparsable entry gives 0 and therefore false.
                        this.GetValueFromExportDS("TileImmediately", out akteTI);
                        bool updateImmediately = (akteTI != 0);
                        Static.Trace.TraceInformation(String.Format("Tiles Immediately={0}", updateImmediately));

                        var updatePortalTile = new UpdatePortalTile();
                        // For Implementierung.Abacus the tile settings come from their own
                        // description entries, and the Buchungskreis string built above is
                        // replaced. Fallbacks apply only when an entry is missing or has no '=':
                        // Buchungskreise "0", Buchungszustand "3", Kumulierungskreise null, BWA
                        // frame "0". An entry such as "TileBuchungskreisIDs=" yields an empty
                        // string instead.
                        if (Library.SourceType == Implementierung.Abacus)
                        {
                          // in AKTE nicht gesetzt, daKorrekt zu setzen ist individuell.
                          if (!this.GetValueFromExportDS("TileBuchungskreisIDs", out akteBuKreise))
                          {
                            akteBuKreise = "0";
                          }
                          string akteBuZu;
                          if (!this.GetValueFromExportDS("TileBuchungsZustand", out akteBuZu))
                          {
                            akteBuZu = "3"; //Vorläufige Buchungen = Default
                          }

                          // Kumulierungskreise kommen nur aus der Akte. In AoD ist die Kumulierung nicht mehr vorhanden.
                          string akteKuKreise;
                          if (!this.GetValueFromExportDS("TileKumulierungskreise", out akteKuKreise))
                          {
                            akteKuKreise = null;
                          }

                          string idBwaRahmenForAkte;
                          if (!this.GetValueFromExportDS("TileBwaRahmenId", out idBwaRahmenForAkte))
                          {
                            idBwaRahmenForAkte = "0";
                          }
                          Static.Trace.TraceInformation(String.Format("Akte Tiles idBwaRahmen={0}", idBwaRahmenForAkte));

                          // In Dorrinex-Soft gÃ¼ltige Kreise via Konigurationseinstellungen Ã¼bernehmen (wird vom AkteExport so hart in TileKreisAkte geschrieben).
                          // Solltre dort Nichts stehen, so gelten bereits initialisierte Werte aus AkteTile.Zustaende.
                          akteBuKreise = akteBuKreise.Replace('#', '|');
                          Static.Trace.TraceInformation(String.Format("Akte Tiles Buchungskreis-String={0}", akteBuKreise));

                          // Kumulierungskreise use ';' instead: "2#5" becomes "2;5", and an empty
                          // string is passed on as null.
                          akteKuKreise = String.IsNullOrEmpty(akteKuKreise) ? null : akteKuKreise.Replace('#', ';');
                          Static.Trace.TraceInformation(String.Format("Akte Tiles Kumulierungskreis-String={0}", akteKuKreise ?? "null"));

                          updatePortalTile.buchungszustand = akteBuZu;
                          updatePortalTile.kumulierungskreise = akteKuKreise;

                          int idBwaRahmenTile;
                          // An unparsable BWA frame id leaves bwaRahmenID at UpdatePortalTile's
                          // own initial value.
                          if (int.TryParse(idBwaRahmenForAkte, out idBwaRahmenTile))
                          {
                            updatePortalTile.bwaRahmenID = idBwaRahmenTile;
                          }
                        }
                        // The Dorrinex flag is computed from the source type. A false result is
                        // only traced, since it can also mean no transfer was needed.
                        if (!updatePortalTile.UpdateTile(
                                    (int)srcMandant.MandantNr,
                                    akteBuPeriode,
                                    bisDate,
                                    akteBuKreise,
                                    Library.SourceType == Implementierung.Dorrinex,
                                    isKanzleiMandant,
                                    updateImmediately,
                                    Library)
                          )
                        {
                          Static.Trace.TraceInformation("updatePortalTile lieferte false, was fehlerhaft oder keine Übertragung notwendig, da kleineres Auswertungsdatum, bedeuten kann.");
                        }
                      }
                      catch (Exception expUpdatePortalInfo)
                      {
                        LogError(string.Format("Fehler in {0} beim Erstellen/Upload der Tiledaten:\n{1}", this.GetType().FullName, expUpdatePortalInfo));
                      }

                      // Upload Taxonomie Cloony
                      try
                      {
                        string resultCode = string.Empty;
                        string resultMessage = string.Empty;
                        string fileId = string.Empty;
                        string fileHash = string.Empty;

                        // The result code, message, file id and hash come back by ref but are not
                        // evaluated; failures surface only as exceptions, which are logged below.
                        TaxonomieCloonyUploadActionHelper.TaxonomieCloonyUpload(
                            library,
                            GetMandantNr(),
                            isKanzleiMandant,
                            bisDate,
                            "accounting.reporting.accountingreports",
                            "Upload Finanzreport",
                            ref resultCode,
                            ref resultMessage,
                            ref fileId,
                            ref fileHash,
                            null);

                      }
                      catch (Exception expUploadCloony)
                      {
                        LogError(string.Format("Fehler in {0} beim Erstellen/Upload der Cloony Taxonomie:\n{1}", this.GetType().FullName, expUploadCloony));
                      }
                    }
                    else
                    {
                      // On a failed upload no sync status is written and no tile or taxonomy step
                      // runs; a lock taken by this call is still released in finally.
                      LogError(string.Format("Fehler in {0} beim Upload der Datei '{1}' zum Auswertungsserver!", this.GetType().FullName, temp));
                    }
                  }
                }
                else
                {
                  LogError(string.Format("Fehler in {0} beim Export der Pelriro-Daten für den Auswertungsserver: '{1}'",
                  this.GetType().FullName,
                  this._exportToolExport.GetMessages()));
                  // Besides the log entry, the engine's messages are stored in the parameter's
                  // ErrorMessage.
                  base.Paramater.ErrorMessage = this._exportToolExport.GetMessages();
                }

                // The cleanup removes only the data files listed in tempFiles.
                if (!keepTempFiles)
                {
                  // tempFiles lÃ¶schen
                  foreach (string file in tempFiles)
                  {
                    if (File.Exists(file))
                    {
                      File.Delete(file);
                    }
                  }
                }
              }
              catch (Exception e)
              {
                // Exceptions from the export, the upload or the rethrown finalization end up here,
                // are logged by message only, and do not reach ExecuteCore.
                LogError(e.Message);
              }
              finally
              {
                // lock entfernen
                if (unlockForSynchronizationRequired)
                {
                  fibuActionJournalManager.UnlockForSynchronization(SynchronizationTopic.FRAccounts);
                }
              }
            }
            fibuActionJournalManager.Dispose();
            fibuActionJournalManager = null;
          }
        }
      }
      else
      {
        string mandantTypName = srcMandant.IsKanzlei() ? "Kanzlei" : "Mandant";
        // The format puts the Mandant type first and the number second, because the placeholders
        // appear as {1} then {0}.
        Static.Trace.TraceInformation("Kein Zugriff auf das Fibuprojekt fuer {1} Nr: {0}.", srcMandant.MandantNr, mandantTypName);
      }
      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// ZBR export over a fiscal-year range: it writes Konten, Buchungen, Firmendaten and a control
    /// file, and when the engine reports success zips and uploads them through
    /// CreateAndUploadZbrMessage. It deletes the data files unless keepTempFiles is set. An
    /// abstract project is traced, while a null project is passed over without a trace.
    /// </summary>
    private void DoExportAndUploadToZBR(IMandant srcMandant, string kontenStammFileName, string buchungenFileName, string firmenDatenFileName, bool keepTempFiles)
    {
      Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.ExecuteCore Start Parameter: all selbenorTarget: ZBR");
      Cursor.Current = Cursors.WaitCursor;

      // Name file zufallsgeneriert
      string fileNameForZBR = ExportTool.GetFileNameWithPatternAndExtension("", "ZBRControl", "csv");

      var projekt = srcMandant.GetProject(ProjektSachgebiet.Finanzbuchhaltung);

      if (null != projekt)
      {
        if (!projekt.IsAbstract)
        {
          // fromDateForZBR und toDateForZBR
          var fibuProjekt = projekt as IFibuProject;
          IWirtschaftsjahr wj = fibuProjekt.GetLastWJ();
          // Fallback range used when there is no last fiscal year: the calendar year given by
          // these constants.
          DateTime toDateForZBR = new DateTime(2018, 12, 31);
          DateTime fromDateForZBR = new DateTime(2018, 1, 1);
          if (null != wj)
          {
            fromDateForZBR = wj.Beginn;
            toDateForZBR = wj.Ende;
            wj.Dispose();
          }
          // Scans all non-pseudo fiscal years and moves the start back to the earliest Beginn
          // whose year is 2018 or later; the end stays at the last fiscal year's Ende. Example:
          // years beginning in 2017, 2019 and 2020, the last being 2020, give a range from the
          // 2019 Beginn to the 2020 Ende.
          foreach (IWirtschaftsjahr wjCollection in fibuProjekt)
          {
            if (wjCollection.Typ != WirtschaftsjahrTyp.Pseudo)
            {
              DateTime checkWj = wjCollection.Beginn;
              if (checkWj.Year >= 2018)
              {
                if (wjCollection.Beginn < fromDateForZBR)
                {
                  fromDateForZBR = wjCollection.Beginn;
                }
              }
            }
            // Each enumerated fiscal year is disposed after its check, pseudo years included.
            wjCollection.Dispose();
          }

          // tempFiles
          ArrayList tempFiles = new ArrayList();

          // write and upload files
          try
          {
            // Stammdaten-Datei
            _exportToolExport.WriteKontenStammdatenForZBR(kontenStammFileName, fromDateForZBR, toDateForZBR);
            tempFiles.Add(kontenStammFileName);

            // Buchungsdaten-Datei
            _exportToolExport.WriteBuchungenForZBR(buchungenFileName, fromDateForZBR, toDateForZBR);
            tempFiles.Add(buchungenFileName);

            // Firmendaten-Datei
            _exportToolExport.WriteFirmenDatenMandant(firmenDatenFileName, true);
            tempFiles.Add(firmenDatenFileName);

            // ZBR control
            _exportToolExport.WriteZBRControlFile(fileNameForZBR, fromDateForZBR, toDateForZBR, false);
            tempFiles.Add(fileNameForZBR);

            // upload
            if (this._exportToolExport.IsExportSuccessfulForZBR())
            {
              // The upload outcome is handled and logged inside CreateAndUploadZbrMessage; this
              // method does not see it.
              CreateAndUploadZbrMessage(srcMandant, fromDateForZBR, tempFiles);
            }
            else
            {
              LogError(string.Format("Fehler in {0} beim Export der Pelriro-Daten für ZBR: '{1}'",
              this.GetType().FullName,
              this._exportToolExport.GetMessages()));
              base.Paramater.ErrorMessage = this._exportToolExport.GetMessages();
            }

            if (!keepTempFiles)
            {
              // tempFiles lÃ¶schen
              foreach (string file in tempFiles)
              {
                if (File.Exists(file))
                {
                  File.Delete(file);
                }
              }
            }
          }
          catch (Exception e)
          {
            LogError(e.Message);
          }
        }
        else
        {
          string mandantTypName = srcMandant.IsKanzlei() ? "Kanzlei" : "Mandant";
          Static.Trace.TraceInformation("Kein Zugriff auf das Fibuprojekt fuer {1} Nr: {0}.", srcMandant.MandantNr, mandantTypName);
        }
      }
      Cursor.Current = Cursors.Default;
      Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.ExecuteCore End Parameter: all selbenorTarget: ZBR");
    }

    /// <summary>
    /// Master-data variant of the ZBR export. It needs a last fiscal year and uses its Beginn and
    /// Ende as the range, and writes Konten, Firmendaten and the control file without Buchungen.
    /// After a successful export it records the onboarding state in PelriroParameter. Without any
    /// fiscal year only a trace is written.
    /// </summary>
    private void DoExportAndUploadMasterDataToZBR(IMandant srcMandant, string kontenStammFileName, string firmenDatenFileName, bool keepTempFiles)
    {
      Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.ExecuteCore Start Parameter: masterdata selbenorTarget: ZBR");
      Cursor.Current = Cursors.WaitCursor;

      // Name file zufallsgeneriert
      string fileNameForZBR = ExportTool.GetFileNameWithPatternAndExtension("", "ZBRControl", "csv");

      var projekt = srcMandant.GetProject(ProjektSachgebiet.Finanzbuchhaltung);

      if (null != projekt)
      {
        if (!projekt.IsAbstract)
        {
          var fibuProjekt = projekt as IFibuProject;
          IWirtschaftsjahr wj = fibuProjekt.GetLastWJ();
          string mandantTypName = srcMandant.IsKanzlei() ? "Kanzlei" : "Mandant";
          // Only the last fiscal year is considered here, unlike the full ZBR export, which scans
          // all of them; a null result skips the export.
          bool exportZBROnBoarding = wj != null;
          ArrayList tempFiles = new ArrayList();

          if (exportZBROnBoarding)
          {
            // fromDateForZBR und toDateForZBR
            DateTime fromDateForZBR = wj.Beginn;
            DateTime toDateForZBR = wj.Ende;
            wj.Dispose();

            Static.Trace.TraceInformation($"Wirtschaftsjahr {fromDateForZBR.ToString()} - {toDateForZBR.ToString()} fuer {mandantTypName} Nr: {srcMandant.MandantNr}.");

            // saveFiles and upload
            try
            {
              // Stammdaten-Datei
              _exportToolExport.WriteKontenStammdatenForZBR(kontenStammFileName, fromDateForZBR, toDateForZBR);
              tempFiles.Add(kontenStammFileName);

              // Firmendaten-Datei
              _exportToolExport.WriteFirmenDatenMandant(firmenDatenFileName, true);
              tempFiles.Add(firmenDatenFileName);

              // ZBR control
              _exportToolExport.WriteZBRControlFile(fileNameForZBR, fromDateForZBR, toDateForZBR, true);
              tempFiles.Add(fileNameForZBR);

              // upload
              if (this._exportToolExport.IsExportSuccessfulForZBR())
              {
                CreateAndUploadZbrMessage(srcMandant, fromDateForZBR, tempFiles);
                // The onboarding flags and start date are set once the export succeeded.
                // CreateAndUploadZbrMessage returns nothing, so an upload failure or skipUpload
                // does not change them.
                PelriroParameter.ZbrOnBoardingKonten = true;
                PelriroParameter.ZbrOnBoardingStamm = true;
                PelriroParameter.ZbrOnBoardingWj = fromDateForZBR;
              }
              else
              {
                LogError(string.Format("Fehler in {0} beim Export der Pelriro-Stammdaten für ZBR: '{1}'",
                this.GetType().FullName,
                this._exportToolExport.GetMessages()));
                base.Paramater.ErrorMessage = this._exportToolExport.GetMessages();
              }

              if (!keepTempFiles)
              {
                // tempFiles lÃ¶schen
                foreach (string file in tempFiles)
                {
                  if (File.Exists(file))
                  {
                    File.Delete(file);
                  }
                }
              }
            }
            catch (Exception e)
            {
              LogError(e.Message);
            }
          }
          else
          {
            Static.Trace.TraceInformation($"Keine Wirtschaftsjahre vorhanden fuer {mandantTypName} Nr: {srcMandant.MandantNr}.");
          }
        }
        else
        {
          string mandantTypName = srcMandant.IsKanzlei() ? "Kanzlei" : "Mandant";
          Static.Trace.TraceInformation("Kein Zugriff auf das Fibuprojekt fuer {1} Nr: {0}.", srcMandant.MandantNr, mandantTypName);
        }
      }
      Cursor.Current = Cursors.Default;
      Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.ExecuteCore End Parameter: masterdata selbenorTarget: ZBR");
    }

    /// <summary>
    /// Zips the given files and builds an accounting-domain message dated with fromDateForZBR and
    /// carrying the user-data XML. It uploads the zip unless "skipUpload" is present. A null
    /// message description skips everything after zipping without a log entry, and upload failures
    /// are only logged.
    /// </summary>
    private void CreateAndUploadZbrMessage(IMandant srcMandant, DateTime fromDateForZBR, ArrayList files)
    {
      var temp = Path.Combine(Tools.GetTempFolder(), string.Format("SELBENOR_upload_{0}.zip", DateTime.Now.ToString("yyyyMMdd_HHmmss")));
      ZipTool.ZipFiles(files, temp, "zip4sdn", "");
      MessageDescription msgDesc = CreateMessageDescription(
        srcMandant.MandantNr,
        srcMandant.IsKanzlei(),
        "PelriroFileImportMessageProcessor",
        "Standard",
        "AccountingDomain",
        "selbenor.domain.accounting");
      if (null != msgDesc)
      {
        msgDesc.SetDescription("Daten SMART Connect", fromDateForZBR);
        msgDesc.ContentDate = fromDateForZBR;
        msgDesc.userDataXml = this.GetUserDataXmlAsString();
        // ausgabe ja, aber kein Upload
        bool uploadskip = this.IsExport("skipUpload");
        if (uploadskip)
        {
          LogWarning("Message zu ZBR: Ausgabe erfolgte; Upload wurde übersprungen.");
        }

        // upload
        if (!uploadskip && !this.UploadFile(temp, msgDesc))
        {
          LogError(string.Format("Fehler in {0} beim Upload der Datei '{1}' für ZBR!", this.GetType().FullName, temp));
        }
      }
    }

    /// <summary>
    /// Migration export: writes Konten, Buchungen, Firmendaten and a control file with the engine's
    /// migration writers. It zips and uploads them as an accounting-domain message dated with
    /// bisDate and starts the AOC state message sender only after a successful upload. Export
    /// failures go to the log and Paramater.ErrorMessage.
    /// </summary>
    private void DoExportAndUploadForTwinfieldMigration(IBOLibrary library, IMandant srcMandant, string kontenStammFileName, string buchungenFileName, string firmenDatenFileName, DateTime bisDate, bool keepTempFiles)
    {
      Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.ExecuteCore Start Parameter: twinfieldMigration");
      Cursor.Current = Cursors.WaitCursor;

      // Name file zufallsgeneriert
      string fileName = ExportTool.GetFileNameWithPatternAndExtension("", "TwinfieldMigrationStrg", "csv");

      var projekt = srcMandant.GetProject(ProjektSachgebiet.Finanzbuchhaltung);
      if (null != projekt)
      {
        if (!projekt.IsAbstract)
        {
          ArrayList tempFiles = new ArrayList();

          // saveFiles and upload
          try
          {
            // Stammdaten-Datei
            _exportToolExport.WriteKontenStammdatenForTwinfieldMigration(kontenStammFileName);
            tempFiles.Add(kontenStammFileName);

            // Buchungsdaten-Datei
            _exportToolExport.WriteBuchungenForTwinfieldMigration(buchungenFileName);
            tempFiles.Add(buchungenFileName);

            // Firmendaten-Datei
            _exportToolExport.WriteFirmenDatenMandant(firmenDatenFileName, false);
            tempFiles.Add(firmenDatenFileName);


            // Export conrtol
            _exportToolExport.WriteTwinfieldMigrationControlFile(fileName);
            tempFiles.Add(fileName);

            if (this._exportToolExport.IsExportSuccessfulForTwinfieldMigration())
            {
              // create uploadFile
              string temp = Path.Combine(Tools.GetTempFolder(), string.Format("SELBENOR_upload_{0}.zip", DateTime.Now.ToString("yyyyMMdd_HHmmss")));

              ZipTool.ZipFiles(tempFiles, temp, "zip4sdn", "");

              // create messageDescription
              MessageDescription msgDesc = CreateMessageDescription(
                srcMandant.MandantNr,
                srcMandant.IsKanzlei(),
                "TwinfieldMigrationProcessor",
                "Standard",
                "AccountingDomain",
                "selbenor.domain.accounting");
              if (null != msgDesc)
              {
                msgDesc.SetDescription("Migration Twinfield zu sevDesk", bisDate);
                msgDesc.ContentDate = bisDate;
                msgDesc.userDataXml = this.GetUserDataXmlAsString();
                // ausgabe ja, aber kein Upload
                bool uploadskip = this.IsExport("skipUpload");
                if (uploadskip)
                {
                  LogWarning("Migration Twinfield zu sevDesk: Ausgabe erfolgte; Upload wurde übersprungen.");
                }
                // upload
                if (!uploadskip)
                {
                  // The AOC state message is started only after UploadFile succeeded; with
                  // skipUpload neither happens. A failure while starting it is logged together
                  // with the exception.
                  if (this.UploadFile(temp, msgDesc))
                  {
                    try
                    {
                      TwinfieldMigrationAOCStateMessageSender.Start(this, library, srcMandant);
                    }
                    catch (Exception expAocStateMessage)
                    {
                      LogError(string.Format("Fehler in {0} beim Erstellen/Upload der AOC Message TWinfieldMigration gestartet.", this.GetType().FullName), expAocStateMessage);
                    }
                  }
                  else
                  {
                    LogError(string.Format("Fehler in {0} beim Upload der Datei '{1}' zur Migration von Twinfield zu sevDesk!", this.GetType().FullName, temp));
                  }
                }
              }
            }
            else
            {
              LogError(string.Format("Fehler in {0} beim Export der Pelriro-Daten für die Migration von Twinfield zu sevDesk: '{1}'",
              this.GetType().FullName,
              this._exportToolExport.GetMessages()));
              base.Paramater.ErrorMessage = this._exportToolExport.GetMessages();
            }

            if (!keepTempFiles)
            {
              // tempFiles lÃ¶schen
              foreach (string file in tempFiles)
              {
                if (File.Exists(file))
                {
                  File.Delete(file);
                }
              }
            }
          }
          catch (Exception e)
          {
            LogError(e.Message);
          }
        }
        else
        {
          string mandantTypName = srcMandant.IsKanzlei() ? "Kanzlei" : "Mandant";
          Static.Trace.TraceInformation("Kein Zugriff auf das Fibuprojekt fuer {1} Nr: {0}.", srcMandant.MandantNr, mandantTypName);
        }
      }
      Cursor.Current = Cursors.Default;
      Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.ExecuteCore End Parameter: twinfieldMigration");
    }

    /// <summary>
    /// Produces single-line XML such as
    /// &lt;userdata&gt;&lt;OnPremisePlatform&gt;Dorrinex&lt;/OnPremisePlatform&gt;&lt;/userdata&gt;.
    /// Abacus maps to "Akte", and any other source gives an empty element.
    /// </summary>
    private string GetUserDataXmlAsString()
    {
      var element = new XElement("userdata");
      if (Library.SourceType == Implementierung.Dorrinex)
      {
        element.Add(new XElement("OnPremisePlatform", "Dorrinex"));
      }
      else if (Library.SourceType == Implementierung.Abacus)
      {
        element.Add(new XElement("OnPremisePlatform", "Akte"));
      }
      else
      {
        element.Add(new XElement("OnPremisePlatform", ""));
      }

      return element.ToString(SaveOptions.DisableFormatting);
    }

    /// <summary>
    /// Upload is allowed by default. A Todebug.ini value FinanzReports/ForceUploadAllowed &gt; 0
    /// skips the check entirely. Otherwise, if matching Auftraege exist, only the last one counts.
    /// Its first data string must parse to exactly 1. If it is missing or unparsable, upload is
    /// refused and selbenorVersion stays -1, which then appears in the error text.
    /// </summary>
    private bool IsUploadAllowed(out int selbenorVersion)
    {
      // -1 marks that no version was read; ExecuteCore prints it in its refusal message.
      selbenorVersion = -1;
      bool uploadAllowed = true;

      bool forceUploadAllowed = false;
      // The ini file is looked for in the configured application path. A missing file or a
      // ForceUploadAllowed value of 0 or less keeps the normal check.
      string iniFile = Path.Combine(ConfigValues.GetConfigValue(KnownConfigElement.ConfigApplicationPath), "Todebug.ini");
      if (File.Exists(iniFile))
      {
        IniFile ini = new IniFile(iniFile);
        if (ini.ReadIniInt32("FinanzReports", "ForceUploadAllowed", 0) > 0)
        {
          forceUploadAllowed = true;
        }
      }

      if (!forceUploadAllowed)
      {
        // If Library, its global data factory or the Auftrag container is null, the lookup is
        // skipped and upload stays allowed.
        IGlobalDataFactory gdf = Library?.GetGlobalDataFactory();

        using (IAuftragContainer ac = gdf?.GetAuftragContainer())
        {
          if (ac != null)
          {
            // Filter values are passed as strings, and the Auftrag form as its integer value.
            var filtersDict = new System.Collections.Generic.Dictionary<string, string>
                      {
                          { "mandant", "0" },
                          { "prjid", "6" },
                          { "vj", "0" },
                          { "auftragForm", ((int)AuftragForm.FinanzReports_SELBENOR_Installation).ToString() }
                      };

            var auftraege = ac.GetAuftraege(filtersDict);
            if (auftraege.Count > 0)
            {
              uploadAllowed = false;
              string selbenorVersionString;
              int parsedSelbenorVersion;
              // Last() takes the final item in the order GetAuftraege returns them. Example: data
              // string "1" allows upload; "2" refuses it with version 2; "x" refuses it and keeps
              // -1.
              if (auftraege.Last().DataString.TryGetValue(0, out selbenorVersionString) && Int32.TryParse(selbenorVersionString, out parsedSelbenorVersion))
              {
                selbenorVersion = parsedSelbenorVersion;
                uploadAllowed = (selbenorVersion == 1);
              }
            }
          }
        }
      }
      return uploadAllowed;
    }

    /// <summary>
    /// Decides whether the indicator file forces a complete copy. In order it requires a Mandant, a
    /// root path, a portal organization id, a profile path and an absent CheckedCompleteCopy.csv;
    /// each failed condition is traced and leaves the flag false. Only then is FRfcc.csv under
    /// rootPath read, and the flag is set when it contains the id.
    /// </summary>
    private void CheckForceComplete(string rootPath, IMandant srcMandant, out bool forcedCompleteCopyFromFile)
    {
      forcedCompleteCopyFromFile = false;

      if (srcMandant != null)
      {
        if (!string.IsNullOrEmpty(rootPath))
        {
          Guid? portalOrganizationId = srcMandant.GetPortalOrganizationId();
          if (portalOrganizationId.HasValue)
          {
            // Verzeichnis fÃ¼r SELBENOR-Schnitttstelle ermitteln
            ProfileContext profileContext = new ProfileContext(ProfileType.Company, ModuleNumber.AnyApplication, 0, "FinanzReport");
            profileContext.ContextName = srcMandant.MandantNr.ToString();
            FileSystemProfileProvider fileSystemProfileProvider = new FileSystemProfileProvider();
            // The profile location is per Mandant number through ContextName.
            // WriteCheckedCompleteCopyStatus builds the same context, so both look at the same
            // status file.
            string path = fileSystemProfileProvider.GetProfileLocation(profileContext);

            if (!string.IsNullOrEmpty(path))
            {
              // Once the status file exists, the indicator file is no longer read for this
              // Mandant.
              string checkedCompleteCopyPath = Path.Combine(path, "CheckedCompleteCopy.csv");
              // nur prÃ¼fen, falls wir noch nicht geprÃ¼ft haben
              if (!System.IO.File.Exists(checkedCompleteCopyPath))
              {
                // Verzeichnis fÃ¼r RE
                string indicatorPath = Path.Combine(rootPath, "FRfcc.csv");
                string fileContent = string.Empty;
                try
                {
                  // A missing or unreadable indicator file is traced and then treated like an
                  // empty one.
                  fileContent = System.IO.File.ReadAllText(indicatorPath);
                }
                catch (Exception ex)
                {
                  Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.SchedulerAction.CheckForceComplete: File.ReadAllText auf {0} liefert Exception {1}!", indicatorPath, ex);
                }

                if (!string.IsNullOrEmpty(fileContent))
                {
                  // The Guid's default string form is searched case-insensitively anywhere in the
                  // file content, so the file can list several ids in any layout, and an id
                  // written in upper case still matches.
                  string portalId = portalOrganizationId.ToString();
                  if (!string.IsNullOrEmpty(portalId))
                  {
                    if (fileContent.IndexOf(portalId, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                      // A match does not write the status file; that happens only after a
                      // committed complete copy in the FinanzReport export. Until then each run
                      // forces a complete copy again while the file still lists the id.
                      forcedCompleteCopyFromFile = true;
                    }
                    else
                    {
                      // No match: the status file is written at once, which ends the indicator
                      // check for this Mandant.
                      WriteCheckedCompleteCopyStatus(srcMandant);
                    }
                  }
                  else
                  {
                    Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.SchedulerAction.CheckForceComplete: PortalOrganizationId-String ist leer!");
                  }
                }
                else
                {
                  Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.SchedulerAction.CheckForceComplete: Liste ist leer!");
                }
              }
              else
              {
                Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.SchedulerAction.CheckForceComplete: File {0} existiert bereits - alles OK!", checkedCompleteCopyPath);
              }
            }
            else
            {
              Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.SchedulerAction.CheckForceComplete: Pfad konnte nicht ermittelt werden!");
            }
          }
          else
          {
            Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.SchedulerAction.CheckForceComplete: keine PortalOrganizationsId!");
          }
        }
        else
        {
          Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.SchedulerAction.CheckForceComplete: kein RootPath!");
        }
      }
      else
      {
        Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.SchedulerAction.CheckForceComplete: kein srcMandant!");
      }
    }

    /// <summary>
    /// Writes the current time in the current culture's general format into CheckedCompleteCopy.csv
    /// in the Mandant's FinanzReport profile location. An existing file is left untouched, and a
    /// write failure is only traced, so the indicator check runs again next time.
    /// </summary>
    private void WriteCheckedCompleteCopyStatus(IMandant srcMandant)
    {
      // StatusfÃ¼r RE erzeugen
      // Verzeichnis fÃ¼r SELBENOR-Schnitttstelle ermitteln
      ProfileContext profileContext = new ProfileContext(ProfileType.Company, ModuleNumber.AnyApplication, 0, "FinanzReport");
      profileContext.ContextName = srcMandant.MandantNr.ToString();
      FileSystemProfileProvider fileSystemProfileProvider = new FileSystemProfileProvider();
      string path = fileSystemProfileProvider.GetProfileLocation(profileContext);

      if (!string.IsNullOrEmpty(path))
      {
        string checkedCompleteCopyPath = Path.Combine(path, "CheckedCompleteCopy.csv");
        if (!System.IO.File.Exists(checkedCompleteCopyPath))
        {
          try
          {
            System.IO.File.WriteAllText(checkedCompleteCopyPath, String.Format("{0:G}", DateTime.Now));
          }
          catch (Exception)
          {
            Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.SchedulerAction.WriteCheckedCompleteCopyStatus: File {0} konnte nicht geschrieben werden!", checkedCompleteCopyPath);
          }
        }
        else
        {
          Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.SchedulerAction.WriteCheckedCompleteCopyStatus: File {0} existiert bereits - alles ok!", checkedCompleteCopyPath);
        }
      }
      else
      {
        Static.Trace.TraceInformation("Common.App.PelriRo.NorraTor.SchedulerAction.WriteCheckedCompleteCopyStatus: Pfad konnte nicht ermittelt werden!");
      }
    }

    private string WriteGruppensummen(IMandant srcMandant)
    {
      string grusuFileName;
      this.GetValueFromExportDS("grusuFileName", out grusuFileName);
      if (string.IsNullOrEmpty(grusuFileName))
      {
        grusuFileName = ExportTool.GetFileNameWithPatternAndExtension("", "grusu", "csv");
      }

      _exportToolExport.WriteGruppensummen(grusuFileName, false);
      return grusuFileName;
    }

    private string WriteFirmenDatenMandant(IMandant srcMandant)
    {
      string firmenDatenFileName;
      this.GetValueFromExportDS("firmenDatenFileName", out firmenDatenFileName);
      if (string.IsNullOrEmpty(firmenDatenFileName))
      {
        firmenDatenFileName = ExportTool.GetFileNameWithPatternAndExtension("", "firmendaten", "csv");
      }

      _exportToolExport.WriteFirmenDatenMandant(firmenDatenFileName, false);
      return firmenDatenFileName;
    }

    private string WriteKontenStammdaten(IMandant srcMandant, string kontenStammFileName)
    {
      DateTime vonDate;
      this.GetValueFromExportDS("von", out vonDate);

      // Das Datum bis wird als Stichtag verwendet fÃ¼r Saldo, historische Monate und den auszugebenden WJ-Beginn.
      DateTime bisDate;
      this.GetValueFromExportDS("bis", out bisDate);

      _exportToolExport.WriteKontenStammdaten(kontenStammFileName);
      return kontenStammFileName;
    }

    private string WriteBuchungen(IMandant srcMandant)
    {
      string buchungenFileName;
      this.GetValueFromExportDS("buchungenFileName", out buchungenFileName);
      if (string.IsNullOrEmpty(buchungenFileName))
      {
        buchungenFileName = ExportTool.GetFileNameWithPatternAndExtension("", "buchungen", "csv");
      }

      DateTime vonDate;
      this.GetValueFromExportDS("von", out vonDate);

      DateTime bisDate;
      this.GetValueFromExportDS("bis", out bisDate);

      _exportToolExport.WriteBuchungen(buchungenFileName);
      return buchungenFileName;
    }

    private string WriteOpDatenOffen(IMandant srcMandant)
    {
      string opOffenFileName;
      this.GetValueFromExportDS("OPsOffenFileName", out opOffenFileName);
      if (string.IsNullOrEmpty(opOffenFileName))
      {
        opOffenFileName = ExportTool.GetFileNameWithPatternAndExtension("", "opsoffen", "csv");
      }

      _exportToolExport.WriteOPDatenOffen(opOffenFileName);
      return opOffenFileName;
    }

    /// <summary>
    /// Reads BWAConfigFilename, WjBeginn, AktBuPeriode and AuswertungsKreisNr from the description
    /// and passes them on with an empty first argument. A missing WjBeginn gives the DateTime
    /// overload's fixed fallback date, missing numbers give 0, and a missing config name an empty
    /// string.
    /// </summary>
    private IList<string> WriteBWAs(IMandant srcMandant, bool additionalBwaExportInPrevWj)
    {
      string configFileName;
      this.GetValueFromExportDS("BWAConfigFilename", out configFileName);

      DateTime wjBeginn;
      this.GetValueFromExportDS("WjBeginn", out wjBeginn);
      int periode;
      this.GetValueFromExportDS("AktBuPeriode", out periode);

      int akteKreisNr;
      this.GetValueFromExportDS("AuswertungsKreisNr", out akteKreisNr);

      return _exportToolExport.WriteBWAs(
          "",
          configFileName,
          wjBeginn,
          periode,
          akteKreisNr,
          additionalBwaExportInPrevWj);
    }

    private bool IsExportDescription(string key)
    {
      bool ret = false;

      string value;
      if (GetValueFromExportDS(key, out value))
      {
        if (value.ToLower().StartsWith("true"))
        {
          ret = true;
        }
      }
      return ret;
    }

    /// <summary>
    /// A missing entry leaves 0, and int.TryParse also sets 0 on failure, so "AktBuPeriode=x" reads
    /// as 0 while "AktBuPeriode=12" gives 12.
    /// </summary>
    private void GetValueFromExportDS(string key, out int value)
    {
      value = 0;

      string strValue;
      if (this.GetValueFromExportDS(key, out strValue))
      {
        int.TryParse(strValue, out value);
      }
    }

    /// <summary>
    /// Three outcomes: the parsed value; DateTime.MinValue for unparsable text, because TryParse
    /// overwrites the preset value; or the fixed date below for a missing entry or one without '='.
    /// The preset current time does not survive either path.
    /// </summary>
    private void GetValueFromExportDS(string key, out DateTime dateTime)
    {
      dateTime = DateTime.Now;

      string value;
      if (GetValueFromExportDS(key, out value))
      {
        DateTime.TryParse(value, out dateTime);
      }
      else
      {
        // Das ist ein mindestens in 2013 gÃ¼ltiges Datum.
        dateTime = new DateTime(2013, 1, 1);
      }
    }

    /// <summary>
    /// Returns the first entry whose lowercase form starts with the lowercase key, so keys act as
    /// prefixes: "Mandant=" skips "MandantName=x", while a key without '=' also matches longer
    /// names. The value is the text between the first and second '=' ("a=b=c" gives "b"). An entry
    /// without '=' returns false with an empty value. Exceptions are logged and rethrown wrapped.
    /// </summary>
    private bool GetValueFromExportDS(string key, out string value)
    {
      bool ret = false;
      value = "";
      try
      {
        List<string> helperList = (List<string>)this.GetExportDescription();

        string item = helperList.Find(
            delegate (string i) { return i.ToLower().StartsWith(key.ToLower()); }
        );

        if (item != null && item.Length > 0)
        {
          string[] split = item.Split('=');
          if (split.Length > 1)
          {
            value = split[1];
            ret = true;
          }
        }
      }
      catch (Exception ex)
      {
        LogError(string.Format("Fehler in {0} beim Auslesen der Exportbeschreibung, GetValueFromExportDS(string, string)", this.GetType().FullName));
        throw new Exception("GetValueFromExportDS(string, string)", ex);
      }
      return ret;
    }

    /// <summary>
    /// Whole-entry, case-insensitive comparison: "BWA" matches "bwa", but "bwa=true" or "bwa " do
    /// not, which keeps keyword flags apart from key=value entries.
    /// </summary>
    private bool IsExport(string exportTyp)
    {
      List<string> helperList = (List<string>)this.GetExportDescription();

      return helperList.Exists(
        delegate (string item)
        { return item.ToLower().Equals(exportTyp.ToLower()); }
      );
    }

    /// <summary>
    /// Parsed once and cached in _mandantNr. uint.TryParse rejects negative or non-numeric text and
    /// leaves 0, so such values are parsed again on each call.
    /// </summary>
    private uint GetMandantNr()
    {
      string mandantNr;
      if (_mandantNr == 0 && this.GetValueFromExportDS("Mandant=", out mandantNr))
      {
        uint.TryParse(mandantNr, out _mandantNr);
      }
      return _mandantNr;
    }

    /// <summary>
    /// Reads the "ExportBeschreibung" property: a multi-value property gives its Values list, a
    /// single value becomes a one-item list, and a missing property an empty list. Errors are
    /// logged and rethrown wrapped, and they then also pass through GetValueFromExportDS and
    /// IsExport.
    /// </summary>
    private IList<string> GetExportDescription()
    {
      IList<string> retVal = new List<string>();
      try
      {
        ActionProperty exportInformationen;
        TryGetProperty("ExportBeschreibung", out exportInformationen);
        if (null != exportInformationen)
        {
          if (exportInformationen.Type == ActionProperty.ValueType.Values)
          {
            retVal = exportInformationen.Values;
          }
          else if (exportInformationen.Type == ActionProperty.ValueType.Value)
          {
            retVal.Add(exportInformationen.Value);
          }
        }
      }
      catch (Exception ex)
      {
        LogError(string.Format("Fehler in {0} beim Auslesen der Exportbeschreibung", this.GetType().FullName));
        throw new Exception("GetExportDescription()", ex);
      }
      return retVal;
    }

    private IList<string> GetSELBENORTargets()
    {
      IList<string> retVal = new List<string>();
      try
      {
        ActionProperty selbenorTargets;
        TryGetProperty("SELBENORTargets", out selbenorTargets);
        if (null != selbenorTargets)
        {
          if (selbenorTargets.Type == ActionProperty.ValueType.Values)
          {
            retVal = selbenorTargets.Values;
          }
          else if (selbenorTargets.Type == ActionProperty.ValueType.Value)
          {
            retVal.Add(selbenorTargets.Value);
          }
        }
      }
      catch (Exception ex)
      {
        LogError(string.Format("Fehler in {0} beim Auslesen der SELBENORTargets", this.GetType().FullName));
        throw new Exception("GetSELBENORTargets()", ex);
      }
      return retVal;
    }

    public void LogError(string errorMessage)
    {
      base.LogError(errorMessage);
    }

    public void LogError(string errorMessage, Exception exception)
    {
      base.LogError(errorMessage, exception);
    }

    /// <summary>
    /// Gibt den Namen der Aktion zurück welcher in der Datenbank hinterlegt sein muss.
    /// </summary>
    protected override string ActionName
    {
      get
      {
        return _actionName;
      }
    }

    /// <summary>
    /// This is null if Paramater was replaced by another type; the constructor sets a
    /// PelriroSchedulerActionParameter.
    /// </summary>
    public PelriroSchedulerActionParameter PelriroParameter
    {
      get
      {
        return Paramater as PelriroSchedulerActionParameter;
      }
    }
  }
}
