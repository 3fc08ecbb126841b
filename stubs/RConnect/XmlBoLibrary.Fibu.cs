// Stand-in for the product's data library RConnect: the Fibu, portal, inbox and job members of the
// library and the client, over the stand-in's XML data file (see Fibu.cs and Portal.cs).
using System.Collections.Generic;
using System.Linq;
using RConnect.Definitions;
using RConnect.Definitions.Fibu;

namespace RConnect.Definitions
{
    public partial interface IBOLibrary
    {
        IGlobalDataFactory GetGlobalDataFactory();

        IPostkorb GetPostkorb();

        IPortalNachrichtenVerwaltung GetPortalNachrichtenVerwaltung();

        IPortalInformation GetPortalInformation();
    }

    public partial interface IMandant
    {
        /// <summary>
        /// Das Projekt des Sachgebiets; null, wenn der Mandant keines hat.
        /// </summary>
        IProject GetProject(ProjektSachgebiet sachgebiet);

        IEnumerable<Auswertungskreis> LoadAuswertungskreise();
    }

    public class Buchungskreis
    {
        public int Nummer { get; set; }
    }

    public class Auswertungskreis
    {
        public int AuswertungskreisID { get; set; }

        public List<Buchungskreis> Buchungskreise { get; set; }
    }
}

namespace RConnect.Xml
{
    internal partial class XmlBoLibrary
    {
        private PortalDaten Portal
        {
            get { return new PortalDaten(_db, _dataFile, Speichern); }
        }

        public IGlobalDataFactory GetGlobalDataFactory()
        {
            return Portal;
        }

        public IPostkorb GetPostkorb()
        {
            return Portal;
        }

        public IPortalNachrichtenVerwaltung GetPortalNachrichtenVerwaltung()
        {
            return Portal;
        }

        public IPortalInformation GetPortalInformation()
        {
            return Portal;
        }
    }

    internal partial class XmlMandant
    {
        /// <summary>
        /// Die Finanzbuchhaltung steht im Element &lt;fibu&gt; des Mandanten.
        /// </summary>
        public IProject GetProject(ProjektSachgebiet sachgebiet)
        {
            var fibu = _element.Element("fibu");
            return sachgebiet == ProjektSachgebiet.Finanzbuchhaltung && fibu != null ? new FibuProject(fibu, _library.Speichern) : null;
        }

        /// <summary>
        /// &lt;auswertungskreis id&gt;&lt;buchungskreis nr/&gt;&lt;/auswertungskreis&gt;
        /// </summary>
        public IEnumerable<Auswertungskreis> LoadAuswertungskreise()
        {
            return _element.Elements("auswertungskreis").Select(a => new Auswertungskreis
            {
                AuswertungskreisID = (int)a.Attribute("id"),
                Buchungskreise = a.Elements("buchungskreis").Select(b => new Buchungskreis { Nummer = (int)b.Attribute("nr") }).ToList()
            }).ToList();
        }
    }
}
