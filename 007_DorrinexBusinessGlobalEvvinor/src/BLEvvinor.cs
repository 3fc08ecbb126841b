/*
 * Wraps two SOAP clients: an online server that answers filtered series queries inside a session,
 * and a branch search service. PerformFilterAbfrage, PerformPatternAbfrage, PerformBetweenAbfrage
 * and PerformMultiFilterAbfrage store their inputs, call OpenSession, let one of the *Abfrage
 * methods build OnlineQuery with a filter on the SpaltenName column, fetch the result through
 * QueryEvvinorData, and then call CloseSession. Each fetched DataSet is registered with the
 * application under a fresh Guid. Callers read that Guid back through GetEvvinorDataSetGuid or
 * GetBranchenDataSetGuid and look the DataSet up from the application's named objects. The
 * *Abfrage methods use the SessionId stored by OpenSession, so they must run after it.
 */
using System;
using System.Collections.Generic;

using System.Data;
using Dorrinex.Business.Global.Evvinor.EvvinorOnlineServer;
using Dorrinex.Business.Global.PortalApi.Model;
using Dorrinex.Framework.Base;
using System.Diagnostics;


namespace Dorrinex.Business.Global.Evvinor
{
    public class BLEvvinor
    {
        /// <summary>
        /// Caps how many values the multi-value filters send. It is also the default row limit
        /// through _maxAnzahlZeilen.
        /// </summary>
        private const int _MAX_FILTER = 20;
        /// <summary>
        /// Stays Guid.Empty until the first registration, which is why GetEvvinorDataSetGuid
        /// returns an empty string before any query has run.
        /// </summary>
        private Guid _evvinorDataGuid = Guid.Empty;
        private Guid _branchenDataGuid = Guid.Empty;
        private OnlineServerWebService _evvinorWebService;
        private EvvinorBranchenService.SearchWebserviceSoap _evvinorBranchenService;
        private DataSet _evvinorData;
        private DataSet _branchenData;
        /// <summary>
        /// Set by SetMultiFilterDataSet and read only by PerformMultiFilterAbfrage.
        /// </summary>
        private DataSet _multiFilterData;
        /// <summary>
        /// Written by OpenSession and passed to every later server call, including CloseSession.
        /// </summary>
        private Guid _sessionId;
        private Query _onlineQuery;
        /// <summary>
        /// Uses the same two-part, pipe-separated form that SetProject builds. It is sent with
        /// every series query.
        /// </summary>
        private string _project = "12345|67890";
        /// <summary>
        /// Name of the query column whose filter every *Abfrage method sets. If the query has no
        /// such column, OnlineServerHelper.SearchQueryFilter throws.
        /// </summary>
        private string _spaltenName = "SeriesName";
        private string _catalogName = "EvvinorOnline";
        private string _tableName = "PGERSEC";
        private string _userName = "dorrinex";
        private string _passWort = "<PASSWORD>";
        private string _pattern = "";
        /// <summary>
        /// Applied as MaxResult by the pattern, between and multi-pattern queries.
        /// </summary>
        private int _maxAnzahlZeilen = _MAX_FILTER;
        private List<string> _multiFilter = new List<string>();
        private List<string> _multiPattern = new List<string>();
        private string _upperVal = "";
        private string _lowerVal = "";

        public BLEvvinor()
        {
            // Both clients are created here, so the null checks in the methods below pass for
            // every instance built through this constructor.
            this._evvinorWebService = new Dorrinex.Business.Global.Evvinor.EvvinorOnlineServer.OnlineServerWebService();
            this._evvinorBranchenService = new Dorrinex.Business.Global.Evvinor.EvvinorBranchenService.SearchWebserviceSoapClient();
        }

        public DataSet EvvinorDataSet
        {
            get
            {
                // Every read sends a new request with the current OnlineQuery and registers the
                // result under a new Guid, so two reads mean two server calls and two
                // registrations. If OnlineQuery is null, only an error is traced and the previous
                // result (or null) is returned.
                this.QueryEvvinorData();
                return this._evvinorData;
            }
        }

        public DataSet BranchenDataSet
        {
            get
            {
                // Stays null until PerformBranchenSuche has run.
                return this._branchenData;
            }
        }

        public string Project
        {
            get
            {
                return _project;
            }
            set 
            { 
                this._project = value; 
            }
        }

        public Guid SessionId
        {
            get
            {
                return _sessionId;
            }
            set
            {
                this._sessionId = value;
            }
        }

        public string SpaltenName
        {
            get
            {
                return this._spaltenName;
            }
            set
            {
                this._spaltenName = value;
            }
        }

        public string CatalogName
        {
            get
            {
                return this._catalogName;
            }
            set
            {
                this._catalogName = value;
            }
        }

        public string TableName
        {
            get
            {
                return this._tableName;
            }
            set
            {
                this._tableName = value;
            }
        }

        public string UserName
        {
            get
            {
                return this._userName;
            }
            set
            {
                this._userName = value;
            }
        }

        public string PassWort
        {
            get
            {
                return this._passWort;
            }
            set
            {
                this._passWort = value;
            }
        }

        public string Pattern
        {
            get
            {
                return this._pattern;
            }
            set
            {
                this._pattern = value;
            }
        }

        public int MaxAnzahlZeilen
        {
            get
            {
                return this._maxAnzahlZeilen;
            }
            set
            {
                this._maxAnzahlZeilen = value;
            }
        }

        public List<string> MultiFilter
        {
            get
            {
                return this._multiFilter;
            }
            set
            {
                this._multiFilter = value;
            }
        }

        public List<string> MultiPattern
        {
            get
            {
                return this._multiPattern;
            }
            set
            {
                this._multiPattern = value;
            }
        }

        public string UpperVal
        {
            get
            {
                return this._upperVal;
            }
            set
            {
                this._upperVal = value;
            }
        }

        public string LowerVal
        {
            get
            {
                return this._lowerVal;
            }
            set
            {
                this._lowerVal = value;
            }
        }

        public Query OnlineQuery
        {
            get
            {
                return this._onlineQuery;
            }
            set 
            { 
                this._onlineQuery = value; 
            }
        }

        /// <summary>
        /// Reads a new session's info and keeps its id. It then encrypts "id|user|password" with
        /// the session's public key and opens the session with that text. It returns false only
        /// when no client exists; any exception from these calls propagates to the caller.
        /// </summary>
        public bool OpenSession()
        {
            bool opened = false;
            if (this._evvinorWebService != null)
            {
                SessionInfo sessionInfo = this._evvinorWebService.GetSessionInfo();
                this.SessionId = sessionInfo.SessionId;
                String secureData = OnlineServerHelper.GetLoginData(sessionInfo, this.UserName, this.PassWort);
                this._evvinorWebService.OpenSession(secureData);
                opened = true;
            }
            return opened;
        }

        /// <summary>
        /// Closes the session that OpenSession stored in SessionId.
        /// </summary>
        public bool CloseSession()
        {
            bool closed = false;
            if (this._evvinorWebService != null)
            {
                this._evvinorWebService.CloseSession(this.SessionId);
                closed = true;
            }
            return closed;
        }

        public void MultiFilterAbfrage()
        {
            if (this._evvinorWebService != null)
            {
                // Every call replaces OnlineQuery with a fresh query for CatalogName and
                // TableName, so filters from an earlier call do not carry over.
                this.OnlineQuery = this._evvinorWebService.GetQuery(this.SessionId, this.CatalogName, this.TableName);
                // The array always has _MAX_FILTER slots. With 3 items, slots 0 to 2 are filled
                // and 17 stay null. With 25 items, the last 5 are dropped, because i keeps
                // counting but nothing past index 19 is written.
                String[] multiFilter = new String[_MAX_FILTER];
                int i = 0;
                foreach (String item in this.MultiFilter)
                {
                    if (i < _MAX_FILTER)
                    {
                        multiFilter.SetValue(item, i);
                    }
                    i += 1;
                }
                OnlineServerHelper.SetMultiEqualFilter(this.OnlineQuery, this.SpaltenName, multiFilter);
            }
        }

        public void PatternAbfrage()
        {
            if (this._evvinorWebService != null)
            {
                this.OnlineQuery = this._evvinorWebService.GetQuery(this.SessionId, this.CatalogName, this.TableName);
                // Sends a single pattern value. SetQueryFilter wraps it in a one-element array.
                OnlineServerHelper.SetQueryFilter(OnlineQuery, this.SpaltenName, QueryType.Pattern, this.Pattern);
                this.OnlineQuery.MaxResult = this.MaxAnzahlZeilen;
            }
        }

        public void BetweenAbfrage()
        {
            if (this._evvinorWebService != null)
            {
                this.OnlineQuery = this._evvinorWebService.GetQuery(this.SessionId, this.CatalogName, this.TableName);
                // LowerVal and UpperVal become the two values of the Between filter, in that
                // order.
                OnlineServerHelper.SetBetweenFilter(this.OnlineQuery, this.SpaltenName, this.LowerVal, this.UpperVal);
                this.OnlineQuery.MaxResult = this.MaxAnzahlZeilen;
            }
        }

        public void MultiPatternAbfrage()
        {
            if (this._evvinorWebService != null)
            {
                this.OnlineQuery = this._evvinorWebService.GetQuery(this.SessionId, this.CatalogName, this.TableName);
                // Uses the same truncation to _MAX_FILTER slots as MultiFilterAbfrage. Unused
                // slots stay null.
                String[] multiPattern = new String[_MAX_FILTER];
                int i = 0;
                foreach (String item in this.MultiPattern)
                {
                    if (i < _MAX_FILTER)
                    {
                        multiPattern.SetValue(item, i);
                    }
                    i += 1;
                }
                OnlineServerHelper.SetMultiPatternFilter(this.OnlineQuery, this.SpaltenName, multiPattern);
                this.OnlineQuery.MaxResult = this.MaxAnzahlZeilen;
            }
        }

        public void SetProject(string kundenNr, string mandantenNr)
        {
            // Only string.Empty is compared, so a null argument passes the check and is
            // concatenated as empty text. For example, "1" and "2" give "1|2".
            if (kundenNr != string.Empty && mandantenNr != string.Empty)
            {
                _project = kundenNr;
                _project += "|";
                _project += mandantenNr;
            }
        }

        private void QueryEvvinorData()
        {
            if (this._evvinorWebService != null)
            {
                if (this.OnlineQuery != null)
                {
                    // The result replaces _evvinorData and is registered right away, so the Guid
                    // always refers to the latest DataSet.
                    this._evvinorData = this._evvinorWebService.GetSeriesDataByQuery(this.SessionId, this.OnlineQuery, this.Project);

                    // データをシステムに登録
                    this.RegisterEvvinorData();
                }
                else
                {
                    Static.Trace.TraceEvent(TraceEventType.Error, 0, "OnlineQuery null");
                }
            }
        }

        private void QueryBranchenData(string searchString)
        {
            if (this._evvinorBranchenService != null)
            {
                // The search call runs inside the PortalSecurityProtocol scope, which is disposed
                // once the results are registered.
                using (new PortalSecurityProtocol())
                {
                    this._branchenData = this._evvinorBranchenService.GetSearchResults(searchString);
                    if (this._branchenData.Tables.Count > 0)
                    {
                        var dt = this._branchenData.Tables[0];
                        if (dt.Columns.Count > 0)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                if (dr.ItemArray.Length > 1)
                                {
                                    // Only rows whose second column is a non-empty string are
                                    // tested. Rows with null, empty or non-string values there are
                                    // kept.
                                    if (!String.IsNullOrEmpty(dr.ItemArray[1] as string))
                                    {
                                        // Rows whose second value starts with a non-digit are
                                        // removed. For example, "12 Bau" stays and "Bau" is
                                        // deleted.
                                        if (!Char.IsDigit((dr.ItemArray[1] as string)[0].ToString(), 0))
                                        {
                                            dr.Delete();
                                        }
                                    }
                                }
                            }
                            // Commits the deletions so the deleted rows leave the table before it
                            // is registered.
                            dt.AcceptChanges();
                        }
                    }

                    // データをシステムに登録
                    this.RegisterBranchenData();
                }
            }
        }

        private void RegisterEvvinorData()
        {
            // A new Guid is made even when the application is not initialized. In that case
            // nothing is stored under it, and a later lookup by that Guid finds nothing.
            this._evvinorDataGuid = Guid.NewGuid();
            if (ApplicationFactory.IsInitialized && ApplicationFactory.Application != null)
            {
                ApplicationFactory.Application.AddNamedObject(this._evvinorDataGuid, this._evvinorData);
            }
        }

        private void RegisterBranchenData()
        {
            this._branchenDataGuid = Guid.NewGuid();
            if (ApplicationFactory.IsInitialized && ApplicationFactory.Application != null)
            {
                ApplicationFactory.Application.AddNamedObject(this._branchenDataGuid, this._branchenData);
            }
        }

        public void GetEvvinorDataSetGuid(out string guid)
        {
            // The out value is an empty string until RegisterEvvinorData has run at least once.
            guid = string.Empty;
            if (this._evvinorDataGuid != Guid.Empty)
            {
                guid = this._evvinorDataGuid.ToString();
            }
        }

        public void GetBranchenDataSetGuid(out string guid)
        {
            // The out value is an empty string until a branch search has been registered.
            guid = string.Empty;
            if (this._branchenDataGuid != Guid.Empty)
            {
                guid = this._branchenDataGuid.ToString();
            }
        }

        public void SetMultiFilterDataSet(string guid)
        {
            if (ApplicationFactory.Application != null)
            {
                // The Guid constructor throws FormatException for text that is not a Guid.
                Guid g = new Guid(guid);
                this._multiFilterData = ApplicationFactory.Application.GetNamedObject(g) as DataSet;
                // The object is removed right after it is read, so a Guid can be handed in only
                // once.
                ApplicationFactory.Application.RemoveNamedObject(g);
            }
        }

        public void PerformFilterAbfrage(string filter)
        {
            // The filter list is replaced by this single value, so values from earlier calls are
            // not sent.
            this.MultiFilter.Clear();
            this.MultiFilter.Add(filter);
            if (this.OpenSession())
            {
                this.MultiFilterAbfrage();
                this.QueryEvvinorData();
                this.CloseSession();
            }
        }

        public void PerformPatternAbfrage(string pattern)
        {
            this.Pattern = pattern;
            if (this.OpenSession())
            {
                this.PatternAbfrage();
                this.QueryEvvinorData();
                this.CloseSession();
            }
        }

        public void PerformBetweenAbfrage(string von, string bis)
        {
            this.LowerVal = von;
            this.UpperVal = bis;
            if (this.OpenSession())
            {
                this.BetweenAbfrage();
                this.QueryEvvinorData();
                this.CloseSession();
            }
        }

        public void PerformMultiFilterAbfrage()
        {
            this.MultiFilter.Clear();
            // Without handed-in data, no session is opened and only an error is traced.
            if (this._multiFilterData != null && this._multiFilterData.Tables.Count > 0)
            {
                // Values are collected column by column within each table. Columns A and B with
                // rows (x,y) and (z,w) give x, z, y, w. Only the first _MAX_FILTER of them reach
                // the query.
                foreach (DataTable dataTable in this._multiFilterData.Tables)
                {
                    foreach (DataColumn dataColumn in dataTable.Columns)
                    {
                        foreach (DataRow dataRow in dataTable.Rows)
                        {
                            Object obj = dataRow[dataColumn];
                            // The exact type must be string, so DBNull and numbers are skipped
                            // with a trace entry instead of being converted.
                            if (obj.GetType() == Type.GetType("System.String"))
                            {
                                this.MultiFilter.Add((string)obj);
                            }
                            else
                            {
                                Static.Trace.TraceEvent(TraceEventType.Error, 1, "Invalid filter data type");
                            }
                        }
                    }
                }

                if(this.OpenSession())
                {
                    this.MultiFilterAbfrage();
                    this.QueryEvvinorData();
                    this.CloseSession();
                }
            }
            else
            {
                Static.Trace.TraceEvent(TraceEventType.Error, 2, "_multiFilterData null or empty");
            }
        }

        public void PerformBranchenSuche(string searchString)
        {
            // Unlike the series queries, this needs no session.
            this.QueryBranchenData(searchString);
        }
    }
}
