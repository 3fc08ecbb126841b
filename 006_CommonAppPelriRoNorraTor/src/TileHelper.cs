/*
 * Produces finance-report tile files as JSON and sends them to the portal. CreateTileFileForAoc
 * writes the file, and SendTileMessageToAoc then sends an existing file as a 'tile' message and
 * records it in the Postkorb, so the file must be written first. The private builders either fill
 * Tile objects (CreateDummyData, CreateBwaData) or patch a JSON template (CreateDummyDataV2). Each
 * of them serializes with camel-case names and camel-case enum strings and overwrites the target
 * file with UTF-16 little-endian text without a byte order mark.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using RConnect.Definitions;
using RConnect.Definitions.Fibu;
using System.Xml.Linq;
using System.Text;
using System.Globalization;
using Dorrinex.Diagnostics;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Linq;

namespace Common.App.PelriRo.NorraTor
{
  internal static class TileHelper
  {
    /// <summary>
    /// Writes the tile file from the fixed template in CreateDummyDataV2 and returns whether the
    /// file exists afterward; a write failure surfaces as an exception from the writer, not as
    /// false.
    /// </summary>
    internal static bool CreateTileFileForAoc(IFibuProject fibuProject, DateTime bis, int periodeNr, string filename)
    {
      Static.Trace.TraceInformation("TileHelper.CreateTileFileForAoc(). filename={0}", filename);
      CreateDummyDataV2(filename);

      return File.Exists(filename);
    }

    /// <summary>
    /// Builds a fixed sample tile through the Tile model: the Finanzreports heading part plus one
    /// reports part holding two groups of two rows each.
    /// </summary>
    private static void CreateDummyData(string filename)
    {
      Static.Trace.TraceInformation("TileHelper.CreateDummyData().");

      Tile tile = Tile.CreateFinanzReportsTile("März 2016", "gebucht bis");

      TileDataReports betriebsleistung = tile.AddTileDataReports("Betriebsleistung");
      betriebsleistung.AddRow("Aktuell", "2.684.346 €", 100, Tile.Colors.Blue);
      betriebsleistung.AddRow("Vorjahr", "1.384.346 €", 50, Tile.Colors.Lightgrey);

      TileDataReports gewinnverlust = tile.AddTileDataReports("Vorläufiger Gewinn/Verlust");
      gewinnverlust.AddRow("Aktuell", "4.346 €", 8, Tile.Colors.Red);
      gewinnverlust.AddRow("Vorjahr", "164.346 €", 100, Tile.Colors.Lightgrey);

      // The camel-case resolver turns Parts into 'parts' and Gradient into 'gradient', and the
      // enum converter writes colors as names such as 'blue' and 'lightgrey' instead of numbers.
      JsonSerializerSettings settings = new JsonSerializerSettings() { ContractResolver = new CamelCasePropertyNamesContractResolver() };
      settings.Converters.Add(new StringEnumConverter { CamelCaseText = true });
      string json = JsonConvert.SerializeObject(tile, settings);
      // Passing false overwrites any existing file instead of appending to it.
      using (StreamWriter sw = new StreamWriter(filename, false, Ucs2LeNoBom))
      {
        sw.Write(json);
      }
    }

    private static void CreateDummyDataV2(string filename)
    {
      // The template uses single quotes, which the Json.NET parser accepts; the <n> markers are
      // plain text placeholders filled in below before parsing.
      var json = new StringBuilder(@"
			{
				'parts': [{
					'type': 'report-info',
					'gradient': true,
					'data': {
						'headline': 'Finanz-Reports'
					}
				},
				{
					'type': 'report-amount',
					'data': {
						'amount': '<0>',
						'prediction': '<1>',
						'info': '<2>',
						'sum': '<3>'
					}
				}]
			}
			");
      // Replacement works on the raw text, so a value containing a single quote would break the
      // parse that follows.
      json.Replace("<0>", "17,6 %");
      json.Replace("<1>", "success");
      json.Replace("<2>", "Topleistung");
      json.Replace("<3>", "150.000 €");

      // Parsing and then reserializing turns the single-quoted template into standard
      // double-quoted JSON; the camel-case resolver does not rename JObject keys, so the
      // template's own key spelling is written as it stands.
      JObject jOfinanzReportsV2 = JObject.Parse(json.ToString());
      JsonSerializerSettings settings = new JsonSerializerSettings() { ContractResolver = new CamelCasePropertyNamesContractResolver() };
      settings.Converters.Add(new StringEnumConverter { CamelCaseText = true });
      string json2 = JsonConvert.SerializeObject(jOfinanzReportsV2, settings);
      using (StreamWriter sw = new StreamWriter(filename, false, Ucs2LeNoBom))
      {
        sw.Write(json2);
      }
    }

    /// <summary>
    /// Builds the tile from live BWA figures. The subtitle is the month and year of bis in the
    /// current culture, and one report group is added for each listed row position that the
    /// evaluation contains, in list order. If the fiscal year, the info or the evaluation can't be
    /// loaded, or a row is absent, that data is skipped and the file still gets the heading part.
    /// </summary>
    private static void CreateBwaData(IFibuProject fibuProject, DateTime bis, int periodeNr, string filename)
    {
      Static.Trace.TraceInformation("TileHelper.CreateBwaData().");

      //Tile Text 'gebucht bis'
      Tile tile = Tile.CreateFinanzReportsTile(bis.ToString("MMMM yyyy"), "");

      using (IWirtschaftsjahr wirtschaftsJahr = fibuProject.GetWJ(bis))
      {
        if (wirtschaftsJahr != null)
        {
          using (IBwaInfo bwaInfo = wirtschaftsJahr.LoadInfo(new BwaInfoParameter
          {
            BwaRahmen = 10,
            Periode = periodeNr,
            MitNullwert = true
          }))
          {
            if (bwaInfo != null)
            {
              Auswertungsart aus = bwaInfo.GetAuswertungsart("2");
              if (aus != null)
              {
                //Zeilennr. für: Betriebsleistung, vorläufiger Gewinn/Verlust, Liquid.
                List<IBwaPosition> data = bwaInfo.GetBwaPositionen(aus);
                uint[] arr = { 2995, 4990, 6997 };
                for (int i = 0; i < arr.Length; i++)
                {
                  uint zeile = arr[i];
                  // A position missing from data adds no group; each matching position is disposed
                  // once its group has been added.
                  using (IBwaPosition row = data.FirstOrDefault(pos => pos.Position == zeile))
                  {
                    if (row != null)
                    {
                      string bezeichnung = row.Bezeichnung;
                      // The absolute values are used so a loss is drawn as a positive bar. The
                      // displayed amount keeps its sign.
                      decimal aktuell = Math.Abs(row.Wert(0));
                      decimal vorjahr = Math.Abs(row.Wert(2));
                      int prozentAktuell = 0;
                      int prozentVorjahr = 0;

                      Tile.Colors colorAktuell = Tile.Colors.Blue;
                      Tile.Colors colorVorjahr = Tile.Colors.Lightgrey;

                      // When both values are zero, both bars stay at 0 and no division happens.
                      // Otherwise the larger absolute value gets 100 and the other gets its share:
                      // aktuell 200 and vorjahr 50 give 100 and 25.
                      if (aktuell != 0 || vorjahr != 0)
                      {
                        if (aktuell > vorjahr)
                        {
                          prozentAktuell = 100;
                          // Convert.ToInt32 rounds to the nearest integer and sends halves to the
                          // even number, so 1 against 8 (12.5) gives 12.
                          prozentVorjahr = Convert.ToInt32((vorjahr / aktuell) * 100);
                        }
                        else if (aktuell < vorjahr)
                        {
                          prozentAktuell = Convert.ToInt32((aktuell / vorjahr) * 100);
                          prozentVorjahr = 100;
                        }
                        else
                        {
                          prozentAktuell = 100;
                          prozentVorjahr = 100;
                        }
                      }

                      TileDataReports bereich = tile.AddTileDataReports(bezeichnung);
                      // Amounts use the current culture's currency format.
                      bereich.AddRow("Aktuell", row.Wert(0).ToString("C"), prozentAktuell, colorAktuell);
                      bereich.AddRow("Vorjahr", row.Wert(2).ToString("C"), prozentVorjahr, colorVorjahr);
                    }
                  }
                }
              }
            }
          }
        }
      }

      JsonSerializerSettings settings = new JsonSerializerSettings() { ContractResolver = new CamelCasePropertyNamesContractResolver() };
      settings.Converters.Add(new StringEnumConverter { CamelCaseText = true });
      string json = JsonConvert.SerializeObject(tile, settings);
      using (StreamWriter sw = new StreamWriter(filename, false, Ucs2LeNoBom))
      {
        sw.Write(json);
      }
    }

    /// <summary>
    /// Sends an existing tile file to the client's portal organization and records it in the
    /// Postkorb. Returns false without sending when the file is missing and true after a successful
    /// send and entry, and throws on any other failure. mandant must be non-null because the trace
    /// reads it before any check.
    /// </summary>
    internal static bool SendTileMessageToAoc(IBOLibrary library, IMandant mandant, DateTime von, DateTime bis, string filename)
    {
      Static.Trace.TraceInformation("TileHelper.SendTileMessageToAoc(). mandant={0}, filename={1}", mandant.MandantNr, filename);

      bool bRes = false;
      if (File.Exists(filename))
      {
        // Portalnachricht senden
        using (IPostkorb postkorb = library.GetPostkorb())
        {
          using (IPortalNachrichtenVerwaltung portalVerwaltung = library.GetPortalNachrichtenVerwaltung())
          {
            // The null checks run inside both using blocks, so whichever service was obtained is
            // still disposed when the other is missing.
            if (postkorb == null)
              throw new Exception("Fehler beim Laden des Postkorbs!");

            if (portalVerwaltung == null)
              throw new Exception("Fehler beim Laden der Portalverwaltung!");

            string description = "Kachel Finanz-Reports";
            description += string.Format(", Mandant <Nr.: {0}, Name: {1}>", mandant.MandantNr, mandant.GetKurzbezeichnung());

            // Both the receiver id and TileOrgId in the user data come from the mandant's portal
            // organization id.
            PortalSendFileMessageDescription infodesc = new PortalSendFileMessageDescription
            {
              BaseQueue = "ImmediateOut",
              Description = description,
              Filename = filename,
              MessageType = "tile",
              ReceiverNetworkMemberId = mandant.GetPortalOrganizationId().ToString(),
              UserDataXml = CreateTileUserDataXml(mandant.GetPortalOrganizationId().ToString(), von, bis),
              ContentDate = DateTime.Now
            };

            // Only a return of 0 counts as success; any other code throws below, so a failed send
            // is never recorded in the Postkorb.
            if (portalVerwaltung.SendFile(infodesc) == 0)
            {
              bRes = true;

              // Nachricht im Postkorb vermerken.
              Postkorbeintrag eintrag = new Postkorbeintrag
              {
                Art = Postkorbeintrag.Richtung.AOUT,
                Betreff = infodesc.Description,
                ClientId = mandant.MandantNr.ToString(CultureInfo.InvariantCulture),
                Erstellung = DateTime.Now,
                Typ = "tile",
                Sachgebiet = RConnect.Definitions.ProjektSachgebiet.Finanzreports,
                UserData = infodesc
              };

              // bRes is already true here, but if creating the entry fails the message has been
              // sent and the thrown exception, which carries only the inner message text, means
              // the caller never receives true.
              try
              {
                postkorb.CreateEntry(eintrag);

              }
              catch (Exception ex)
              {
                throw new Exception(string.Format("Fehler beim Erzeugen des Postkorbeintrags für: {0}.\nGrund: {1}.", infodesc.Description, ex.Message));
              }
            }
            else
            {
              throw new Exception(string.Format("Fehler beim Versenden von: {0}", infodesc.Description));
            }

          }
        }
      }
      return bRes;
    }

    /// <summary>
    /// Returns the user data block as an XML string; XElement writes von and bis as XML date-time
    /// text, and TileMemberId is written empty.
    /// </summary>
    private static string CreateTileUserDataXml(string orgId, DateTime von, DateTime bis)
    {
      Static.Trace.TraceInformation("TileHelper.CreateTileUserDataXml().");
      XElement userData = new XElement("userdata");
      userData.Add(new XElement("DataKey", "finanzreports"));
      userData.Add(new XElement("TileOrgId", orgId));
      userData.Add(new XElement("TileMemberId", ""));
      userData.Add(new XElement("CreatedBy", "DORRINEX"));
      userData.Add(new XElement("ContentDateFrom", von));
      userData.Add(new XElement("ContentDateTo", bis));
      return userData.ToString();
    }

    /// <summary>
    /// Little-endian UTF-16 with no byte order mark, shared by the tile writers here.
    /// </summary>
    private static readonly Encoding Ucs2LeNoBom = new UnicodeEncoding(false, false);
  }
}
