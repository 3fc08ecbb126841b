// Stand-in for Common.Business.Global.PortalTileHelper, the product's portal tile and taxonomy
// upload helpers: they write a plain tile (JSON) or taxonomy (XML) file from the client's data that
// the RConnect stand-in serves and send it through the library's portal messages.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using Dorrinex.Framework.Base;
using Newtonsoft.Json.Linq;
using RConnect.Definitions;
using RConnect.Definitions.Fibu;

namespace Common.Business.Global.PortalTileHelper
{
  /// <summary>
  /// Die Kachel Finanz-Reports eines Mandanten: Zeilen der BWA (Rahmen bwaRahmenID, 0 = Standard-BWA
  /// 10) zum Stichtag.
  /// </summary>
  public class UpdatePortalTile
  {
    public string buchungszustand = "3";

    public string kumulierungskreise;

    public int bwaRahmenID = 10;

    /// <summary>
    /// Sendet die Kachel (immediately: über die Warteschlange ImmediateOut, sonst Out) und vermerkt
    /// sie im Postkorb; false, wenn der Mandant, seine Buchhaltung, das Wirtschaftsjahr des
    /// Stichtags oder der BWA-Rahmen fehlen.
    /// </summary>
    public bool UpdateTile(int mandantNr, int periode, DateTime bis, string buchungskreise, bool isDorrinex, bool isKanzlei, bool immediately, IBOLibrary library)
    {
      using (IMandant mandant = library.GetMandant((uint)mandantNr, isKanzlei))
      {
        IFibuProject fibu = mandant?.GetProject(ProjektSachgebiet.Finanzbuchhaltung) as IFibuProject;
        IWirtschaftsjahr wj = fibu?.GetWJ(bis);
        if (wj == null)
        {
          return false;
        }
        int periodeNr = periode > 0 ? periode : (bis.Year - wj.Beginn.Year) * 12 + bis.Month - wj.Beginn.Month + 1;
        using (IBwaInfo info = wj.LoadInfo(new BwaInfoParameter { BwaRahmen = bwaRahmenID > 0 ? bwaRahmenID : 10, Periode = periodeNr, MitNullwert = false }))
        {
          if (info == null)
          {
            return false;
          }
          var tile = new JObject(
            new JProperty("mandant", mandantNr),
            new JProperty("stichtag", bis.ToString("yyyy-MM-dd")),
            new JProperty("periode", periodeNr),
            new JProperty("buchungskreise", buchungskreise ?? ""),
            new JProperty("buchungszustand", buchungszustand),
            new JProperty("kumulierungskreise", kumulierungskreise),
            new JProperty("bwaRahmen", bwaRahmenID),
            new JProperty("zeilen", new JArray(info.GetBwaPositionen(info.GetAuswertungsart("2") ?? new Auswertungsart("2")).Select(p =>
              new JObject(new JProperty("zeile", p.Position), new JProperty("bezeichnung", p.Bezeichnung),
                new JProperty("aktuell", p.Wert(0)), new JProperty("vorjahr", p.Wert(2)))))));
          string file = Path.Combine(Tools.GetTempFolder(), string.Format("finanzreports_tile_{0}.json", mandantNr));
          File.WriteAllText(file, tile.ToString());
          string description = string.Format("Kachel Finanz-Reports, Mandant <Nr.: {0}, Name: {1}>", mandantNr, mandant.GetKurzbezeichnung());
          int code = PortalUpload.Send(library, mandant, file, "tile", immediately ? "ImmediateOut" : "Out", description, bis,
            new XElement("userdata", new XElement("DataKey", "finanzreports"), new XElement("CreatedBy", isDorrinex ? "DORRINEX" : "AKTE")).ToString());
          File.Delete(file);
          return code == 0;
        }
      }
    }
  }

  public static class TaxonomieCloonyUploadActionHelper
  {
    /// <summary>
    /// Lädt das Taxonomie-Dokument (datei; ohne Datei eines mit Mandant, Stichtag und Taxonomie)
    /// über das Portal hoch. resultCode ist der Rückgabewert des Versands ("0" = Erfolg), fileId
    /// und fileHash (SHA-256) bezeichnen das Dokument.
    /// </summary>
    public static void TaxonomieCloonyUpload(IBOLibrary library, uint mandantNr, bool isKanzlei, DateTime bis, string taxonomie, string beschreibung,
      ref string resultCode, ref string resultMessage, ref string fileId, ref string fileHash, string datei)
    {
      using (IMandant mandant = library.GetMandant(mandantNr, isKanzlei))
      {
        if (mandant == null)
        {
          throw new ArgumentException(string.Format("Mandant {0} nicht vorhanden.", mandantNr));
        }
        string file = datei;
        if (string.IsNullOrEmpty(file))
        {
          file = Path.Combine(Tools.GetTempFolder(), string.Format("taxonomie_{0}.xml", mandantNr));
          new XElement("taxonomie", new XAttribute("name", taxonomie), new XAttribute("mandant", mandantNr),
            new XAttribute("organisation", mandant.GetPortalOrganizationId()?.ToString() ?? ""), new XAttribute("stichtag", bis)).Save(file);
        }
        fileId = Guid.NewGuid().ToString();
        using (var sha = SHA256.Create())
        {
          fileHash = string.Concat(sha.ComputeHash(File.ReadAllBytes(file)).Select(b => b.ToString("x2")));
        }
        int code = PortalUpload.Send(library, mandant, file, "taxonomy", "Out", beschreibung, bis,
          new XElement("userdata", new XElement("Taxonomy", taxonomie), new XElement("FileId", fileId), new XElement("FileHash", fileHash)).ToString());
        resultCode = code.ToString(CultureInfo.InvariantCulture);
        resultMessage = code == 0 ? "OK" : string.Format("Fehler {0} beim Versand von {1}", code, beschreibung);
        if (file != datei)
        {
          File.Delete(file);
        }
      }
    }
  }

  internal static class PortalUpload
  {
    /// <summary>Sendet die Datei an die Organisation des Mandanten und vermerkt sie im Postkorb.</summary>
    internal static int Send(IBOLibrary library, IMandant mandant, string file, string typ, string queue, string description, DateTime datum, string userData)
    {
      var desc = new PortalSendFileMessageDescription
      {
        BaseQueue = queue,
        Description = description,
        Filename = file,
        MessageType = typ,
        ReceiverNetworkMemberId = mandant.GetPortalOrganizationId()?.ToString(),
        UserDataXml = userData,
        ContentDate = datum
      };
      using (IPortalNachrichtenVerwaltung portal = library.GetPortalNachrichtenVerwaltung())
      {
        int code = portal.SendFile(desc);
        if (code == 0)
        {
          using (IPostkorb postkorb = library.GetPostkorb())
          {
            postkorb.CreateEntry(new Postkorbeintrag
            {
              Art = Postkorbeintrag.Richtung.AOUT,
              Betreff = description,
              ClientId = mandant.MandantNr.ToString(CultureInfo.InvariantCulture),
              Erstellung = DateTime.Now,
              Typ = typ,
              Sachgebiet = ProjektSachgebiet.Finanzreports,
              UserData = desc
            });
          }
        }
        return code;
      }
    }
  }
}
