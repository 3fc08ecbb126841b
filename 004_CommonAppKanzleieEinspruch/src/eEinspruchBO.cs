/*
 * Backs an objection (Einspruch) dialog: it loads, saves, copies, deletes and closes objection
 * records, and caches offices, their locations and staff, and client data, all fetched through
 * library connections serialised by the _boLibCtxt lock. When an objection with order-relevant
 * changes is saved, it first builds and validates an Elster order, whose raw data is an XML
 * document assembled from address blocks, the tax identifier and the administrative-act details.
 * Field checks run asynchronously: StartCheckRequest starts one check on the thread pool and
 * queues later ones, and DisplayResults, running on the caller's synchronization context, sends
 * the errors to the dialog and starts the next queued check. Library validation messages are
 * mapped to FieldCodes through _dctFieldMap and regular expressions. Members that index
 * _currentKanzleiIndex need LoadKanzleien to have found at least one office first.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

using Dorrinex.Framework.Base;
using Dorrinex.ModelSystem.Contracts.Core;
using Dorrinex.ModelSystem.Runtime.Core;

using RConnect.Definitions;
using RConnect.Definitions.Enums;
using RConnect.Definitions.Kanzlei;

namespace Common.App.Kanzlei.eEinspruch
{
	internal class eEinspruchBO
	{
		/// <summary>
		/// Filled once by LoadKanzleien; _currentKanzleiIndex points into this list.
		/// </summary>
		private List<KanzleiContext>	_lstKanzleien		= null;
		/// <summary>
		/// Objection currently being edited; GetNewEinspruch and GetEinspruch dispose the previous
		/// instance before replacing it, so callers must not keep using an older reference.
		/// </summary>
		private IeEinspruch				_einspruch			= null;
		/// <summary>
		/// Index of the current office in _lstKanzleien. It stays -1 until LoadKanzleien finds at
		/// least one office, and members that index with it assume that has happened.
		/// </summary>
		private int						_currentKanzleiIndex	= -1;

		/// <summary>
		/// Per-client cache of tax numbers and tax offices, keyed by client number and filled by
		/// GetFinanzaemterDesMandanten; only non-empty lists are stored, so a client without
		/// entries is queried again on every call.
		/// </summary>
		private Dictionary<int, List<SteuernummerFinanzamt>>	_MdtFinanzaemter	= null;
		/// <summary>
		/// Per-client cache filled by GetMandantContext; an entry keeps the office number that was
		/// current when it was created.
		/// </summary>
		private Dictionary<int, MandantContext>					_MdtContext			= null;

		/// <summary>
		/// May be null when the service locator has no provider; GetPicker then returns null and
		/// every Select method returns false without showing a dialog.
		/// </summary>
		private IObjectPickerProvider							_pickerProvider		= null;
		/// <summary>
		/// Filled on the first GetUmgebung call and reused for the lifetime of this object, so the
		/// environment is read from the library only once.
		/// </summary>
		private Implementierung?								_environment		= null;

		/// <summary>
		/// Bit set built from CHANGED_GENERAL and CHANGED_AUFTRAG: MarkChange(true) gives 3,
		/// MarkChange(false) gives 1, and 0 means nothing to save.
		/// </summary>
		private int		_changeFlag			= 0;
		/// <summary>
		/// Becomes true after the first Store in SaveEinspruch that returns 0 and is never reset,
		/// even if later saves fail.
		/// </summary>
		private bool	_wasWritten			= false;
		private const int CHANGED_GENERAL	= 1;
		private const int CHANGED_AUFTRAG	= 2;

		/// <summary>
		/// Passed to AddNewAuftrag as the order type in both ValidateElsterAuftrag and
		/// CreateElsterAuftrag.
		/// </summary>
		private const int IID_Elsterauftrag	= 1001;

		/// <summary>
		/// Keys of the order's DataString dictionary filled by FillAuftrag; each key is added once
		/// per order, so a duplicate here would make Dictionary.Add throw.
		/// </summary>
		private const int ID_DATENART		= 1026;
		private const int ID_EMPFAENGERP	= 1032;
		private const int ID_EMPFAENGER		= 1033;
		private const int ID_DATENLIEFERANT	= 1030;
		private const int ID_ZEITRAUM		= 11005;
		private const int ID_VERWALTUNGSAKT	= 11034;

		/// <summary>
		/// Receives validation results through DeclareEvent in DisplayResults; when it is null
		/// StartCheckRequest starts nothing and returns false.
		/// </summary>
		private eEinspruchDlg	_eEinspruchDlg = null;
		/// <summary>
		/// Lock object around every library connection; CheckRequest runs on a thread-pool thread
		/// and reaches this lock through GetUmgebung and ValidateElsterAuftrag, so it is contended
		/// with UI calls.
		/// </summary>
		private object			_boLibCtxt = null;
		/// <summary>
		/// Number of checks running or queued, changed only through Interlocked; 1 means one check
		/// is running and none is waiting.
		/// </summary>
		private int _numPendingCheckRequests = 0;
		/// <summary>
		/// Objection copies waiting to be checked; dequeued by DisplayResults or drained and
		/// disposed by CanClose.
		/// </summary>
		private ConcurrentQueue<IeEinspruch> _pendingQueue = null;

		/// <summary>
		/// Codes used as keys of the error dictionary sent to the dialog; values run from 0 in
		/// declaration order, while -1 stands for no field and -100 for an exception in
		/// CheckRequest.
		/// </summary>
		public enum FieldCodes
		{
			VERWALTUNGSAKT = 0,
			ZEITRAUM,
			VERANLAGUNGSJAHR,
			BESCHEIDDATUM,
			STEUERNUMMER,
			STICHTAG,
			EINHEITSWERTAKTENZEICHEN,
			BEDARFSBEWERTUNGSAKTENZEICHEN,
			FINANZAMT,
			BEGRUENDUNG,
			ADV,
			MANDANTNUMMER,
			EINSPRUCHSFUEHRER,
			EHEGATTE,
			EMPFANGSBEVOLLMAECHTIGTEN,
		};

		/// <summary>
		/// Maps field names found in library validation messages to FieldCodes; its keys also form
		/// the alternation built by AppendFieldList. EINSPRUCHSFUEHRER, EHEGATTE and
		/// EMPFANGSBEVOLLMAECHTIGTEN have no key here and come only from RetrieveGeneralFieldCode.
		/// </summary>
		private static readonly Dictionary<String, FieldCodes>	_dctFieldMap =	new Dictionary<string, FieldCodes>()
																				{
																					{ "Verwaltungsakt",					FieldCodes.VERWALTUNGSAKT					},
																					{ "Zeitraum",						FieldCodes.ZEITRAUM							},
																					{ "Jahr",							FieldCodes.VERANLAGUNGSJAHR					},
																					{ "Bescheiddatum",					FieldCodes.BESCHEIDDATUM					},
																					{ "Steuernummer",					FieldCodes.STEUERNUMMER						},
																					{ "Stichtag",						FieldCodes.STICHTAG							},
																					{ "Einheitswertaktenzeichen",		FieldCodes.EINHEITSWERTAKTENZEICHEN			},
																					{ "Bedarfsbewertungsaktenzeichen",	FieldCodes.BEDARFSBEWERTUNGSAKTENZEICHEN	},
																					{ "Finanzamt",						FieldCodes.FINANZAMT						},
																					{ "Begruendung",					FieldCodes.BEGRUENDUNG						},
																					{ "AdV",							FieldCodes.ADV								},
																					{ "MandantNr",						FieldCodes.MANDANTNUMMER					},
																				};

		/// <summary>
		/// Only prepares empty caches and the lock; offices are loaded lazily by LoadKanzleien on
		/// the first call that needs them.
		/// </summary>
		public eEinspruchBO(eEinspruchDlg dlg)
		{
			_eEinspruchDlg = dlg;

			_lstKanzleien = new List<KanzleiContext>();
			_MdtFinanzaemter = new Dictionary<int, List<SteuernummerFinanzamt>>();
			_MdtContext = new Dictionary<int, MandantContext>();
			_einspruch = null;
			_currentKanzleiIndex = -1;

			// Looked up once per instance; the picker provider stays fixed for the lifetime of
			// this object.
			_pickerProvider = ModelSystemServiceLocator.Instance.GetSessionlessProviderOrDefault<IObjectPickerProvider>();

			_changeFlag = 0;
			_wasWritten = false;
			_pendingQueue = new ConcurrentQueue<IeEinspruch>();

			_boLibCtxt = new object();
		}

		public uint CurrentKanzleiNr
		{
			// Throws while _currentKanzleiIndex is still -1, so LoadKanzleien must have found an
			// office first.
			get { return _lstKanzleien[_currentKanzleiIndex]._topfId; }
		}

		public uint CurrentStandortNr
		{
			get { return _lstKanzleien[_currentKanzleiIndex]._currentStandortNr; }
		}

		//
		// Merker für Änderung setzen/löschen/abfragen
		//
		internal void MarkChange(bool bAuftragRelevant = true)
		{
			// Order-relevant changes set both bits, so HasChanged(true) sees only them while
			// HasChanged() sees either kind; bits are only added here and are reset by
			// ClearChangeFlag, by a save, or when CreateElsterAuftrag sets them.
			int merker = bAuftragRelevant ? CHANGED_AUFTRAG : 0;
			_changeFlag |= CHANGED_GENERAL | merker;
		}

		internal bool HasChanged(bool bAuftragRelevant = false)
		{
			// CHANGED_AUFTRAG is the highest bit in use, so comparing with >= tests it: flag
			// values 2 and 3 pass, 1 fails.
			if (bAuftragRelevant)
				return _changeFlag >= CHANGED_AUFTRAG;
			return _changeFlag != 0;
		}

		internal void ClearChangeFlag()
		{
			_changeFlag = 0;
		}

		internal bool WasWritten
		{
			get { return _wasWritten; }
		}

		internal IeEinspruch Einspruch
		{
			get { return _einspruch; }
			set { _einspruch = value; }
		}

		/// <summary>
		/// Loads the offices, disposes the current objection and fetches a fresh record (number 0)
		/// or one derived from a deadline-book notice in the office whose _topfId matches. If no
		/// office matches, or none were loaded, it returns null and the current office index stays
		/// unchanged.
		/// </summary>
		public IeEinspruch GetNewEinspruch(uint kanzleiTopfId, int fristenKontrollNummer)
		{
			LoadKanzleien();
			if (_einspruch != null)
			{
				_einspruch.Dispose();
				_einspruch = null;
			}

			if(_lstKanzleien.Count > 0)
			{
				lock (_boLibCtxt)
				{
					using (var boLibHelper = new BoLibraryConnectionHelper())
					{
						// 1. Kanzleinummer bestimmen
						var kanzlei = _lstKanzleien.Where(p => p._topfId == kanzleiTopfId).FirstOrDefault();
						if (kanzlei != null)
						{
							// Makes the matched office current so later saves, validations and
							// letters use the same office as the new record.
							_currentKanzleiIndex = _lstKanzleien.IndexOf(kanzlei);

							// 2. hole Einspruch-Objekt
							var cont = (boLibHelper.BoLibrary.GetKanzlei(kanzlei._kanzleinr) as IKanzlei2).GetEinspruchsContainer();
							// A deadline-book number of 0 asks the container for an empty record;
							// any other number builds a pseudo objection from that notice.
							_einspruch = fristenKontrollNummer == 0 ? cont.GetEinspruch(0, true) : cont.GetEinspruchFromBescheid(fristenKontrollNummer, true);

							// EinspruchsNr 0 means the record built from the notice has not been
							// stored yet; setting both bits makes the next SaveEinspruch store it
							// and, depending on its arguments, create an order.
							if (fristenKontrollNummer != 0 &&  _einspruch.EinspruchsNr == 0)
							{
								// 2.1 Einspruch aus Bescheid-Pseudo-Objekt erstellen -> diesen dann als komplett geänderten markieren (speichern)
								// beim erstmaligem Speichern muss einiges an Daten neu erzeugt werden, Änderungen bestehender Records werden dann aktualisiert
								_changeFlag = CHANGED_GENERAL | CHANGED_AUFTRAG;
							}
						}
					}
				}
			}
			return _einspruch;
		}

		/// <summary>
		/// Fetches the record by number from the current office's container, optionally locking it,
		/// and then makes current the office whose _topfId equals the record's KanzleiNr. Without
		/// offices it returns null after disposing the previous objection.
		/// </summary>
		public IeEinspruch GetEinspruch(int einspruchsNr, bool bLockRecord)
		{
			LoadKanzleien();
			if (_einspruch != null)
			{
				_einspruch.Dispose();
				_einspruch = null;
			}

			if (_lstKanzleien.Count > 0)
			{
				lock (_boLibCtxt)
				{
					using (var boLibHelper = new BoLibraryConnectionHelper())
					{
						// 1. hole Kanzlei
						var kanzlei = _lstKanzleien[_currentKanzleiIndex];
						// The current index was set by LoadKanzleien or an earlier selection; the
						// record is searched only in that office's container.
						if (kanzlei != null)
						{
							// 2. hole Kanzleiproxy und entsprechendes Einspruch-Objekt
							var xKanzlei = boLibHelper.BoLibrary.GetKanzlei(kanzlei._kanzleinr) as IKanzlei2;
							_einspruch = xKanzlei.GetEinspruchsContainer().GetEinspruch(einspruchsNr, bLockRecord);
							if (_einspruch != null)
							{
								// aktuelle KanzleiNr ist evtl. anders, darauf passend umstellen
								kanzlei = _lstKanzleien.Where(p => (long)p._topfId == _einspruch.KanzleiNr).FirstOrDefault();
								// If no cached office has the record's number, the current office
								// stays as it was and the record is still returned.
								if (kanzlei != null)
								{
									_currentKanzleiIndex = _lstKanzleien.IndexOf(kanzlei);
								}
							}
						}
					}
				}
			}
			return _einspruch;
		}

		/// <summary>
		/// Returns false for a deadline-book number of 0 or less, when no offices exist, or when no
		/// notice is found. An objection already loaded keeps its identity and only receives the
		/// notice data; otherwise the notice pseudo object itself becomes the current objection.
		/// </summary>
		public bool LoadEinspruchFromBescheid(int fristenKontrollNummer)
		{
			bool bLoaded = false;

			if(fristenKontrollNummer > 0)
			{
				LoadKanzleien();
				if (_lstKanzleien.Count > 0)
				{
					lock (_boLibCtxt)
					{
						using (var boLibHelper = new BoLibraryConnectionHelper())
						{
							// 1. hole Kanzlei
							var kanzlei = _lstKanzleien[_currentKanzleiIndex];
							// Uses the current office; the notice is looked up only in that
							// office's container.
							if (kanzlei != null)
							{
								// 2. hole Kanzleiproxy und entsprechendes Einspruch-Objekt                    
								IKanzlei2 xKanzlei = boLibHelper.BoLibrary.GetKanzlei(kanzlei._kanzleinr) as IKanzlei2;

								// nimm Daten aus Bescheid (= pseudo Einspruch)
								var cont = xKanzlei.GetEinspruchsContainer();
								// The true argument is passed on to the container exactly as in
								// GetNewEinspruch.
								var bescheidEinspruch = cont.GetEinspruchFromBescheid(fristenKontrollNummer, true);
								if (bescheidEinspruch != null)
								{
									// falls bereits Einspruch besteht, nur die Bescheid Daten übernehmen
									if (_einspruch != null)
									{
										// Fields not assigned below, such as EinspruchsNr, the
										// participants and the reasons, keep their values in the
										// existing objection.
										_einspruch.Aktenzeichentyp = bescheidEinspruch.Aktenzeichentyp;
										_einspruch.Auftrag = bescheidEinspruch.Auftrag;
										_einspruch.Bescheiddatum = bescheidEinspruch.Bescheiddatum;
										_einspruch.Einspruchsdatum = bescheidEinspruch.Einspruchsdatum;
										_einspruch.Einspruchstatus = bescheidEinspruch.Einspruchstatus;
										_einspruch.Finanzamt = bescheidEinspruch.Finanzamt;
										_einspruch.Fristende = bescheidEinspruch.Fristende;
										_einspruch.FristenkontrollbuchNr = bescheidEinspruch.FristenkontrollbuchNr;
										_einspruch.GUIDVerarbeitung = bescheidEinspruch.GUIDVerarbeitung;
										_einspruch.Hauptansprechpartner = bescheidEinspruch.Hauptansprechpartner;
										_einspruch.KanzleiNr = bescheidEinspruch.KanzleiNr;
										_einspruch.KanzleiStandortNr = bescheidEinspruch.KanzleiStandortNr;
										_einspruch.MandantId = bescheidEinspruch.MandantId;
										_einspruch.MandantNr = bescheidEinspruch.MandantNr;
										_einspruch.Mitarbeiter = bescheidEinspruch.Mitarbeiter;
										_einspruch.Partner = bescheidEinspruch.Partner;
										_einspruch.Projektname = bescheidEinspruch.Projektname;
										_einspruch.Steuernummer = bescheidEinspruch.Steuernummer;
										_einspruch.Stichdatum = bescheidEinspruch.Stichdatum;
										_einspruch.TransferTicket = bescheidEinspruch.TransferTicket;
										_einspruch.Veranlagungsjahr = bescheidEinspruch.Veranlagungsjahr;
										_einspruch.Verwaltungsakt = bescheidEinspruch.Verwaltungsakt;
										_einspruch.Zeitraum = bescheidEinspruch.Zeitraum;
									}
									else
									{
										// No objection was loaded, so the notice object itself
										// becomes the current objection and is disposed like any
										// other on the next load.
										_einspruch = bescheidEinspruch;
									}
									bLoaded = true;
								}
							}
						}
					}
				}
			}
			return bLoaded;
		}

		/// <summary>
		/// Fills the given list with location names in cache order and returns the index of the
		/// objection's location, or 0 when none matches. It requires a current objection and reads
		/// each office's location list from the library only once.
		/// </summary>
		public int GetStandortAuswahl(List<string> standorte)
		{
			int nIndex = 0;

			// ComboBox leeren
			standorte.Clear();

			// Office contexts are shared objects, so changes to the location cache and the current
			// location number remain for later calls.
			var kanzlei = _lstKanzleien[_currentKanzleiIndex];

			// nur einmalig laden
			if (kanzlei._lstStandorte == null)
			{
				// This path caches the raw location names, while LoadStandortnameFromCache caches
				// numbered unique names; whichever runs first for an office decides which names
				// the cache holds.
				lock (_boLibCtxt)
				{
					using (var boLibHelper = new BoLibraryConnectionHelper())
					{
						var cpLib = (boLibHelper.BoLibrary.GetKanzlei(kanzlei._kanzleinr) as IKanzlei2);
						if (cpLib != null)
						{
							kanzlei._currentStandortNr = cpLib.AktuelleStandortNummer;
							kanzlei._lstStandorte = cpLib.GetStandortListe().ToList();
						}
					}
				}
			}

			// Reset before the loop so the number reflects only the objection's own location and
			// stays 0 when no entry matches.
			kanzlei._currentStandortNr = 0;

			// Standort des Einspruch bestimmen
			int idx = 0;
			// Example: cached entries ("A", 1) and ("B", 5) with KanzleiStandortNr 5 fill the list
			// with A and B, set the location number to 5 and return index 1.
			foreach (Tuple<string, uint> entry in kanzlei._lstStandorte)
			{
				standorte.Add(entry.Item1);

				if ((long)entry.Item2 == _einspruch.KanzleiStandortNr)
				{
					kanzlei._currentStandortNr = (uint)_einspruch.KanzleiStandortNr;
					nIndex = idx;
				}
				idx++;
			}
			return nIndex;
		}

		public bool SetStandort(int selectedIndex)
		{
			var kanzlei = _lstKanzleien[_currentKanzleiIndex];
			// The index refers to the list filled by GetStandortAuswahl, which has the same order
			// as _lstStandorte; an index at or past the end returns false and leaves the location
			// number unchanged.
			if (selectedIndex < kanzlei._lstStandorte.Count)
			{
				kanzlei._currentStandortNr = kanzlei._lstStandorte[selectedIndex].Item2;
				return true;
			}
			return false;
		}

		public bool CheckMandant(uint mandantNr, out string mandantName, out MandantenType mdtTyp)
		{
			int mandantId = 0;
			// Convenience overload that discards the client id.
			return CheckMandant(mandantNr, out mandantName, out mandantId, out mdtTyp);
		}

		public bool CheckMandant(uint mandantNr, out string mandantName, out int mandantId, out MandantenType mdtTyp)
		{
			bool isOk = false;

			// Outputs start from defaults, so on failure the name may be empty, the id 0 and the
			// type Einkunftsart.
			mandantName = String.Empty;
			mandantId = 0;
			mdtTyp = MandantenType.Einkunftsart;

			lock (_boLibCtxt)
			{
				using (var boLibHelper = new BoLibraryConnectionHelper())
				{
					var mdtLib = boLibHelper.BoLibrary.GetMandant(mandantNr, false);
					if (mdtLib != null)
					{
						mandantName = mdtLib.GetKurzbezeichnung();

						// The client id is filled only in the Hybrid environment; in stand-alone
						// it stays 0.
						if (GetUmgebung() == Implementierung.Hybrid)
							mandantId = mdtLib.MandantId;

						// The result is true only when the client exists and exposes a client
						// interface; the name can already be set even when false is returned.
						var mdtInterface = mdtLib.GetMandantenInterface(null);
						if (mdtInterface != null)
						{
							mdtTyp = mdtInterface.MandantTyp;
							isOk = true;
						}
					}
				}
			}
			return isOk;
		}

		public bool CheckMandant(int mandantId, out string mandantName, out MandantenType mdtTyp)
		{
			bool isOk = false;

			mandantName = String.Empty;
			mdtTyp = MandantenType.Einkunftsart;

			lock (_boLibCtxt)
			{
				using (var boLibHelper = new BoLibraryConnectionHelper())
				{
					// Looks the client up by id rather than number; otherwise it behaves like the
					// number-based overload.
					var mdtLib = boLibHelper.BoLibrary.GetMandantById(mandantId);
					if (mdtLib != null)
					{
						mandantName = mdtLib.GetKurzbezeichnung();

						var mdtInterface = mdtLib.GetMandantenInterface(null);
						if (mdtInterface != null)
						{
							mdtTyp = mdtInterface.MandantTyp;
							isOk = true;
						}
					}
				}
			}
			return isOk;
		}

		/// <summary>
		/// holt einfach nur den Typ eines Mandanten
		/// </summary>
		/// <returns></returns>
		public bool GetMandantType(int mandantNrOrId, out MandantenType mdtTyp)
		{
			// Returns false with the default type when the client or its interface cannot be
			// found.
			bool isOk = false;

			mdtTyp = MandantenType.Einkunftsart;

			lock (_boLibCtxt)
			{
				using (var boLibHelper = new BoLibraryConnectionHelper())
				{
					IMandant mdtLib = null;
					// Stand-alone treats the argument as a client number, every other environment
					// as a client id; SelectMandant passes the matching value for each
					// environment.
					if (GetUmgebung() == Implementierung.Stand_Alone)
						mdtLib = boLibHelper.BoLibrary.GetMandant((uint)mandantNrOrId, false);
					else
						mdtLib = boLibHelper.BoLibrary.GetMandantById(mandantNrOrId);

					if (mdtLib != null)
					{
						var mdtInterface = mdtLib.GetMandantenInterface(null);
						if (mdtInterface != null)
						{
							mdtTyp = mdtInterface.MandantTyp;
							isOk = true;
						}
					}
				}
			}
			return isOk;
		}

		/// <summary>
		/// Runs three steps under one lock and connection: creating the order when needed, saving
		/// an attached order in Hybrid, then storing the objection. Any failing step stops the
		/// later ones and returns false, and errorList receives order validation messages.
		/// </summary>
		public bool SaveEinspruch(bool bWithLock, List<Tuple<int, int, string>> errorList, bool newElsterAuftrag = false)
		{
			bool bSaveOk = true;

			lock (_boLibCtxt)
			{
				using (var boLibHelper = new BoLibraryConnectionHelper())
				{
					// falls Auftrag-relevante Änderung vorliegt, zuerst abhängigen Elster-Auftrag validieren bzw. wegschreiben
					// ggfs. auch falls noch nicht geschehen erzeugen
					if (_changeFlag >= CHANGED_AUFTRAG)
					{
						// Without newElsterAuftrag an order is built only for records that already
						// carry a processing GUID; otherwise the order-relevant bit alone triggers
						// nothing here.
						if (newElsterAuftrag || _einspruch.GUIDVerarbeitung.HasValue)
						{
							// Passes this method's connection helper so order creation runs under
							// the same lock and connection instead of opening another.
							bSaveOk = CreateElsterAuftrag(boLibHelper, errorList);

							// falls Auftrag-relevante Daten aktualisiert sind, Einspruch-Status aktualisieren
							if (bSaveOk)
							{
								// The status is stored as the decimal text of the enum value,
								// which MapStatus and CheckZeitraum parse back.
								_einspruch.Einspruchstatus = ((int)eEinspruchState.ELSTERAUFTRAG_ANGELEGT).ToString();
							}
						}
					}

					// nur bei Umgebung Hybrid: Auftragsnummer ist mit Auftrag verknüpft, der im Einspruch nur FK ist,
					// damit wird ein im Einspruch geänderter Status nicht mit dem Wert im Auftrag synchron sein ...
					// falls Status gesetzt wird es noch nicht gespeichert -> nachgelagerter Code
					if (bSaveOk && _einspruch.Auftrag != null && GetUmgebung() == Implementierung.Hybrid)
					{
						// Starts as false so a missing container or validator counts as failure
						// and stops the objection from being stored.
						bSaveOk = false;
						var auftragCont = boLibHelper.BoLibrary.GetGlobalDataFactory().GetAuftragContainer();
						if (auftragCont != null)
						{
							var validator = auftragCont as IAuftragValidator;
							if (validator != null)
							{
								// SaveAuftrag must return 0 for the save to count as successful.
								bSaveOk = (validator.SaveAuftrag(_einspruch.Auftrag, _einspruch) == 0);
							}
						}
					}

					// unabhängig vom Erzeugen des Elster-Auftrags wird ggfs. auch der Einspruch wegzuschreiben sein
					if (bSaveOk && _changeFlag > 0)
					{
						// aktuelle KanzleiNr ist evtl. anders, darauf passend umstellen
						var kanzlei = _lstKanzleien[_currentKanzleiIndex];
						// Uses the current office's number; if that office is not an IKanzlei2,
						// nothing is stored and bSaveOk keeps its earlier value.
						var xKanzlei = boLibHelper.BoLibrary.GetKanzlei(kanzlei._kanzleinr) as IKanzlei2;
						if (xKanzlei != null)
						{
							bSaveOk = (xKanzlei.GetEinspruchsContainer().Store(_einspruch, bWithLock) == 0);
						}
						// The flag is cleared whether or not Store returned 0, so a caller that
						// wants to retry must mark the change again.
						_changeFlag = 0;
						// Once a save has succeeded, _wasWritten stays true for the rest of the
						// dialog's life.
						if (!_wasWritten)
							_wasWritten = bSaveOk;
					}
				}
			}
			return bSaveOk;
		}

		public IList<IeEinspruch> GetEinspruchSelektion(string selektion)
		{
			// Offices are loaded first so the current index points into a filled list.
			LoadKanzleien();
			List<IeEinspruch> eList = new List<IeEinspruch>();

			if (_lstKanzleien.Count > 0)
			{
				lock (_boLibCtxt)
				{
					using (var boLibHelper = new BoLibraryConnectionHelper())
					{
						// 1. hole Kanzlei
						var kanzlei = _lstKanzleien[_currentKanzleiIndex];
						if (kanzlei != null)
						{
							// 2. hole Kanzleiproxy und entsprechendes Einspruch-Objekt
							var xKanzlei = boLibHelper.BoLibrary.GetKanzlei(kanzlei._kanzleinr) as IKanzlei2;
							if (xKanzlei != null)
							{
								// The container fills eList directly; the result stays empty when
								// there are no offices or the office proxy is missing.
								xKanzlei.GetEinspruchsContainer().GetEinsprueche(selektion, eList);
							}
						}
					}
				}
			}
			return eList;
		}

		public IeEinspruch MakeCopy(IeEinspruch original)
		{
			// A null from Clone is returned unchanged.
			IeEinspruch kopie = original.Clone();
			if (kopie != null)
			{
				// Clears the number, processing GUID, transfer ticket, status, marker and
				// deadline-book link, so the copy has no tie to the original's order or stored
				// record.
				kopie.EinspruchsNr				= 0;
				kopie.GUIDVerarbeitung			= null;
				kopie.TransferTicket			= String.Empty;
				kopie.Einspruchstatusinfo		= eEinspruchMerker.UNBEARBEITET;
				kopie.Einspruchstatus			= String.Empty;
				kopie.FristenkontrollbuchNr		= 0;
			}
			return kopie;
		}

		private void LoadKanzleien()
		{
			// Runs only while the list is empty, so office names, numbers and their duplicate
			// suffixes are fixed after the first successful load.
			if (_lstKanzleien.Count == 0)
			{
				lock (_boLibCtxt)
				{
					using (var boLibHelper = new BoLibraryConnectionHelper())
					{
						var kanzleien = boLibHelper.BoLibrary.GetKanzleiListe();
						// Duplicates are found before the loop so every office sharing a name gets
						// a suffix, including the first one.
						var duplicates = FindDuplicates(kanzleien);
						foreach (var kanzleiLib in kanzleien)
						{
							// Kanzlei-Name zusammenbauen
							var name = kanzleiLib.KanzleiName;
							// Example: two offices named "A" with Nr 0 and KanzleiIds 3 and 4
							// become "A | Kanzlei 3" and "A | Kanzlei 4"; a non-zero Nr gives the
							// "Mandant" form instead.
							if (duplicates.Contains(name))
							{
								string altName = String.Empty;
								if (kanzleiLib.Nr != 0)
									altName = String.Format("{0} | Mandant {1}", name, kanzleiLib.Nr);
								else
									altName = String.Format("{0} | Kanzlei {1}", name, kanzleiLib.KanzleiId);

								name = altName;
							}

							// Offices that are not IKanzlei2 are left out of the cache entirely.
							var xKanzlei = kanzleiLib as IKanzlei2;
							if (xKanzlei != null)
							{
								// Hybrid keys library lookups by the office's Nr; stand-alone uses
								// KanzleiId, and a missing KanzleiId falls back to 1.
								if (GetUmgebung() == Implementierung.Hybrid)
								{
									var kontrakt = new KanzleiContext()
									{
										_kanzleinr			= xKanzlei.Nr,
										_topfId				= xKanzlei.KanzleiTopfId,
										_kanzleiname		= name,
										_currentStandortNr	= UInt32.MaxValue,
										_lstStandorte		= null,
										_lstMitarbeiter		= null,
									};

									_lstKanzleien.Add(kontrakt);
								}
								else
								{
									var kontrakt = new KanzleiContext()
									{
										_kanzleinr			= xKanzlei.KanzleiId ?? 1,
										_topfId				= xKanzlei.KanzleiTopfId,
										_kanzleiname		= name,
										_currentStandortNr	= UInt32.MaxValue,
										_lstStandorte		= null,
										_lstMitarbeiter		= null,
									};

									_lstKanzleien.Add(kontrakt);
								}
							}
						}

						if (kanzleien.Count > 0)
						{
							// If the library returned no offices, the index stays -1 and the list
							// stays empty, so the next call queries the library again.
							_currentKanzleiIndex = 0;
						}
					}
				}
			}
		}

		private HashSet<string> FindDuplicates(List<IKanzlei> kanzleien)
		{
			// HashSet.Add returns false for a name already seen, and each repeated name is
			// recorded once; example: names A, B, A, A give {A}. Comparison is ordinal and
			// case-sensitive.
			var duplicates = new HashSet<string>();

			var names = new HashSet<string>();
			foreach (var kanzlei in kanzleien)
			{
				// sind zwei Kanzleien in der Menge enthalten?
				if (!names.Add(kanzlei.KanzleiName))
				{
					duplicates.Add(kanzlei.KanzleiName);
				}
			}
			return duplicates;
		}

		public void SetKanzleiContext(uint kanzleiTopfId)
		{
			// Loads offices first so the search below works on a filled list.
			LoadKanzleien();

			// Hybrid compares the argument with _kanzleinr, stand-alone with _topfId; an id that
			// matches nothing leaves the current office unchanged.
			if (GetUmgebung() == Implementierung.Hybrid)
			{
				var kanzlei = _lstKanzleien.Where(p => p._kanzleinr == kanzleiTopfId).FirstOrDefault();
				if (kanzlei != null)
				{
					_currentKanzleiIndex = _lstKanzleien.IndexOf(kanzlei);
				}
			}
			else
			{ 
				var kanzlei = _lstKanzleien.Where(p => p._topfId == kanzleiTopfId).FirstOrDefault();
				if (kanzlei != null)
				{
					_currentKanzleiIndex = _lstKanzleien.IndexOf(kanzlei);
				}
			}
		}

		private List<Tuple<string, uint>> LoadStandorte(uint kanzleiNr)
		{
			// Returns null when the office is not an IKanzlei2.
			lock (_boLibCtxt)
			{
				using (var boLibHelper = new BoLibraryConnectionHelper())
				{
					var kanzlei = boLibHelper.BoLibrary.GetKanzlei(kanzleiNr) as IKanzlei2;
					if (kanzlei != null)
					{
						var tmpList = new List<Tuple<string, uint>>();
						var names = new HashSet<string>();
						// Repeated names get a counter in parentheses: three locations named "X"
						// become "X", "X(1)" and "X(2)", each keeping its own number.
						foreach (var entry in kanzlei.GetStandortListe().ToList())
						{
							// bei gleichem Namen Standort durchnummerieren
							string name = entry.Item1;
							int idx = 1;
							while (!names.Add(name))
							{
								// The counter keeps rising until the combined name is new, so a
								// location already named "X(1)" pushes the next duplicate to
								// "X(2)".
								name = String.Format("{0}({1})", entry.Item1, idx);
								idx++;
							}
							// unverfänglichen Namen speichern
							tmpList.Add(new Tuple<string, uint>(name, entry.Item2));
						}
						return tmpList;
					}
				}
			}
			return null;
		}

		private Mitarbeiter LoadMitarbeiter(uint kanzleiNr, int mitarbeiterNr)
		{
			Mitarbeiter mitarbeiter = null;

			lock (_boLibCtxt)
			{
				using (var boLibHelper = new BoLibraryConnectionHelper())
				{
					// The staff number is cast to uint for the library call.
					mitarbeiter = boLibHelper.BoLibrary.GetMitarbeiter(kanzleiNr, (uint)mitarbeiterNr);
				}
			}
			return mitarbeiter;
		}

		public bool GetFinanzaemterDesMandanten(int mdtNr, out List<SteuernummerFinanzamt> lstFA)
		{
			// Returns true for a cached entry or whenever the client is found, even if the list is
			// null or empty; numbers of 0 or less return false with a null list.
			bool bIsOk = false;
			lstFA = null;
			if (mdtNr > 0)
			{
				if (!_MdtFinanzaemter.TryGetValue(mdtNr, out lstFA))
				{
					lock (_boLibCtxt)
					{
						using (var boLibHelper = new BoLibraryConnectionHelper())
						{
							var mdtLib = boLibHelper.BoLibrary.GetMandant((uint)mdtNr, false);
							if (mdtLib != null)
							{
								var mdtInt = mdtLib.GetMandantenInterface(null);
								lstFA = mdtInt.SteuernummerFinanzamtListe;
								if (lstFA != null && lstFA.Count > 0)
								{
									// Empty or null lists are not stored, so such clients are
									// fetched again on the next call.
									_MdtFinanzaemter.Add(mdtNr, lstFA);
								}
								bIsOk = true;
							}
						}
					}
				}
				else
					bIsOk = true;
			}
			return bIsOk;
		}

		private MandantContext GetMandantContext(int mdtNr)
		{
			// Returns null for numbers of 0 or less or unknown clients; found clients are cached
			// by number and never reloaded.
			MandantContext mdtCtxt = null;
			if (mdtNr > 0)
			{
				if (!_MdtContext.TryGetValue(mdtNr, out mdtCtxt))
				{
					lock (_boLibCtxt)
					{
						using (var boLibHelper = new BoLibraryConnectionHelper())
						{
							var mdtLib = boLibHelper.BoLibrary.GetMandant((uint)mdtNr, false);
							if (mdtLib != null)
							{
								// Mandant ist in Kanzlei und Einspruch bekannt
								mdtCtxt = new MandantContext(mdtNr, (int)CurrentKanzleiNr);
								// Builds the context with CurrentKanzleiNr, so an office must be
								// loaded before this method is called.
								mdtCtxt._name = mdtLib.GetKurzbezeichnung();

								// Hauptansprechpartner des Mandanten bestimmen
								ulong sachgebiete = 0;
								// The same ref variables are reused across the three calls; each
								// context field is set only when its call returns 0, otherwise it
								// keeps 0 from the constructor.
								long apId = 0;
								if (mdtLib.GetAnsprechpartnerIds(ProjektSachgebiet.ALLGEMEIN, ref sachgebiete, ref apId) == 0)
								{
									mdtCtxt._apHaupt = (int)apId;
								}
								if (mdtLib.GetAnsprechpartnerIds(ProjektSachgebiet.STEUERN_PRIVATE_STEUERERKLAERUNG, ref sachgebiete, ref apId) == 0)
								{
									mdtCtxt._apSteuernPrivat = (int)apId;
								}
								if (mdtLib.GetAnsprechpartnerIds(ProjektSachgebiet.STEUERN_UNTERNEHMENS_STEUERERKLAERUNG, ref sachgebiete, ref apId) == 0)
								{
									mdtCtxt._apSteuernGewerbl = (int)apId;
								}
								// gefundenen Mandanten cachen
								_MdtContext[mdtNr] = mdtCtxt;
							}
						}
					}
				}
			}
			return mdtCtxt;
		}

		public bool GetMandantenName(int mdtNr, out string sName)
		{
			bool bIsOk = false;
			sName = string.Empty;
			// Goes through the shared client cache, so the name is fetched only on the first
			// request for a client.
			MandantContext mdtCtxt = GetMandantContext(mdtNr);
			if (mdtCtxt != null)
			{
				sName = mdtCtxt._name;
				bIsOk = true;
			}
			return bIsOk;
		}

		public IZustaendigkeit GetAnsprechPartnerDesMandanten(int mdtNr, ProjektSachgebiet projekt)
		{
			// Returns null when the client is unknown or no objection is loaded, because
			// GetNewZustaendiger is called on the current objection.
			IZustaendigkeit ret = null;
			MandantContext mdtCtxt = GetMandantContext(mdtNr);
			if (mdtCtxt != null && _einspruch != null)
			{
				// Private and business tax areas use their own contact persons; every other
				// subject area, including general, uses the main contact.
				switch (projekt)
				{
				case ProjektSachgebiet.STEUERN_PRIVATE_STEUERERKLAERUNG:
					ret = _einspruch.GetNewZustaendiger(mdtCtxt._kanzleiId, mdtCtxt._apSteuernPrivat);
					break;
				case ProjektSachgebiet.STEUERN_UNTERNEHMENS_STEUERERKLAERUNG:
					ret = _einspruch.GetNewZustaendiger(mdtCtxt._kanzleiId, mdtCtxt._apSteuernGewerbl);
					break;
				default:
					ret = _einspruch.GetNewZustaendiger(mdtCtxt._kanzleiId, mdtCtxt._apHaupt);
					break;
				}
			}
			return ret;
		}

		public int DeleteEinsprueche(List<Tuple<uint, int>> eEinspruchNummern)
		{
			// Returns -1 for an empty list or an unknown office, otherwise the result of the last
			// Delete called.
			int retVal = -1;
			if (eEinspruchNummern.Count > 0)
			{
				lock (_boLibCtxt)
				{
					using (var boLibHelper = new BoLibraryConnectionHelper())
					{
						IeEinspruchContainer cont = null;
						uint kanzleiTopfId = 0;

						// Sorting by office key groups the entries, so the container is looked up
						// once per office rather than once per entry.
						foreach (var entry in eEinspruchNummern.OrderBy(p => p.Item1))
						{
							// Kontainer neu bestimmen?
							if (kanzleiTopfId != entry.Item1)
							{
								cont = null;

								KanzleiContext kanzCtx = null;
								// Stand-alone matches the key against _topfId, Hybrid against
								// _kanzleinr.
								if (GetUmgebung() == Implementierung.Stand_Alone)
								{
									kanzCtx = _lstKanzleien.Where(k => k._topfId == entry.Item1).FirstOrDefault();
								}
								else if (GetUmgebung() == Implementierung.Hybrid)
								{
									kanzCtx = _lstKanzleien.Where(k => k._kanzleinr == entry.Item1).FirstOrDefault();
								}

								if (kanzCtx != null)
								{
									cont = (boLibHelper.BoLibrary.GetKanzlei(kanzCtx._kanzleinr) as IKanzlei2).GetEinspruchsContainer();
									kanzleiTopfId = entry.Item1;
								}
							}

							// Container gefunden? delete ausfuehren
							if (cont != null)
							{
								// The loop stops at the first non-zero Delete result; deletions
								// already done are not undone.
								retVal = cont.Delete(entry.Item2);
								if (retVal != 0)
									break;
							}
							else
								break;
						}
					}
				}
			}
			return retVal;
		}

		public int SetEinspruecheErledigt(List<Tuple<uint, int>> eEinspruchNummern)
		{
			// Returns -1 when the list is empty or no record was stored, otherwise the result of
			// the last Store.
			int retVal = -1;
			if (eEinspruchNummern.Count > 0)
			{
				lock (_boLibCtxt)
				{
					using (var boLibHelper = new BoLibraryConnectionHelper())
					{
						IeEinspruchContainer cont = null;
						uint kanzleiTopfId = 0;

						foreach (var entry in eEinspruchNummern.OrderBy(p => p.Item1))
						{
							// Kontainer neu bestimmen?
							if (kanzleiTopfId != entry.Item1)
							{
								cont = null;
								// The office key is always compared with _topfId here, in every
								// environment.
								KanzleiContext kanzCtx = _lstKanzleien.Where(k => k._topfId == entry.Item1).FirstOrDefault();
								if (kanzCtx != null)
								{
									cont = (boLibHelper.BoLibrary.GetKanzlei(kanzCtx._kanzleinr) as IKanzlei2).GetEinspruchsContainer();
									kanzleiTopfId = entry.Item1;
								}
							}

							// Container gefunden? setze Status erledigt
							if (cont != null)
							{
								// Records that cannot be loaded are skipped without changing the
								// return value, and a failed Store does not stop the loop.
								var esp = cont.GetEinspruch(entry.Item2, true);
								if (esp != null)
								{
									esp.Einspruchstatusinfo = eEinspruchMerker.ERLEDIGT;
									retVal = cont.Store(esp, false);
								}
							}
							else
								break;
						}
					}
				}
			}
			return retVal;
		}

		public Implementierung GetUmgebung()
		{
			// The environment is read from the library once and then served from _environment.
			if (!_environment.HasValue)
			{
				lock (_boLibCtxt)
				{
					using (var boLibHelper = new BoLibraryConnectionHelper())
					{
						_environment = boLibHelper.BoLibrary.SourceType;
					}
				}
			}
			return _environment.Value;
		}

		public bool StartAnschreiben()
		{
			bool bIsOk = false;

			lock (_boLibCtxt)
			{
				using (var boLibHelper = new BoLibraryConnectionHelper())
				{
					// 1. hole Kanzlei
					var kanzlei = _lstKanzleien[_currentKanzleiIndex];

					// 2. hole Kanzleiproxy und entsprechendes Einspruch-Objekt
					var kanzleiLib = boLibHelper.BoLibrary.GetKanzlei(kanzlei._kanzleinr) as IKanzlei2;

					// 3. Anschreiben erzeugen
					if (kanzleiLib != null)
					{
						// The container generates the cover letter for the current objection; a
						// result of 0 counts as success.
						bIsOk = (kanzleiLib.GetEinspruchsContainer().GenerateAnschreiben(_einspruch, "") == 0);
					}
				}
			}
			return bIsOk;
		}

		public bool CheckMitarbeiter(uint mitarbeiterNr, out string mitarbeiterName)
		{
			// Returns false when the staff member is neither cached nor found in the library.
			bool bIsOk = false;
			mitarbeiterName = String.Empty;

			var kanzlei = _lstKanzleien[_currentKanzleiIndex];
			if (kanzlei._lstMitarbeiter == null)
			{
				// The staff cache is shared with LoadMitarbeiternameFromCache, which stores short
				// names; whichever caches a staff number first decides the name format returned
				// later.
				kanzlei._lstMitarbeiter = new List<Tuple<string, int>>();
			}

			mitarbeiterName = kanzlei._lstMitarbeiter
										.Where(p => p.Item2 == (long)mitarbeiterNr)
										.Select(p => p.Item1)
										.FirstOrDefault();

			// FirstOrDefault gives null when the number is not cached, which triggers the library
			// lookup.
			if (mitarbeiterName == null)
			{
				var mtAbrufbar = LoadMitarbeiter(kanzlei._kanzleinr, (int)mitarbeiterNr);
				if (mtAbrufbar != null)
				{
					// Name is built as first name, a space and last name, and is cached under the
					// staff number.
					mitarbeiterName = mtAbrufbar.Vorname + " " + mtAbrufbar.Nachname;
					kanzlei._lstMitarbeiter.Add(new Tuple<string, int>(mitarbeiterName, (int)mitarbeiterNr));
					bIsOk = true;
				}
			}
			else
				bIsOk = true;

			return bIsOk;
		}

		public int GetKanzleiAuswahl(List<string> kanzleiNamen)
		{
			// Returns the current index, which matches the order of the names written into the
			// list and is -1 when no offices exist.
			LoadKanzleien();
			kanzleiNamen.Clear();
			foreach (var entry in _lstKanzleien)
			{
				kanzleiNamen.Add(entry._kanzleiname);
			}
			return _currentKanzleiIndex;
		}

		public string LoadKanzleinameFromCache(uint kanzleiTopfId)
		{
			LoadKanzleien();
			// Returns null when no office has this _topfId.
			return _lstKanzleien.Where(p => p._topfId == kanzleiTopfId)
								.Select(p => p._kanzleiname)
								.FirstOrDefault();
		}

		public string LoadStandortnameFromCache(uint kanzleiTopfId, uint standortId)
		{
			LoadKanzleien();
			// Returns an empty string for an unknown office or when locations cannot be loaded,
			// and null when the location number is not in the list.
			string standortName = String.Empty;
			var kanzlei = _lstKanzleien.Where(p => p._topfId == kanzleiTopfId).FirstOrDefault();
			if (kanzlei != null)
			{
				if (kanzlei._lstStandorte == null)
				{
					// Fills the cache with numbered unique names, as produced by LoadStandorte.
					kanzlei._lstStandorte = LoadStandorte(kanzlei._kanzleinr);
				}
				if (kanzlei._lstStandorte != null)
				{
					standortName = kanzlei._lstStandorte.Where(p => p.Item2 == standortId).Select(p => p.Item1).FirstOrDefault();
				}
			}
			return standortName;
		}

		public string LoadMitarbeiternameFromCache(IZustaendigkeit mtItem)
		{
			LoadKanzleien();
			string mtName = String.Empty;
			// The participant's office number is compared with _topfId; unknown offices give an
			// empty string.
			var kanzlei = _lstKanzleien.Where(p => (long)p._topfId == mtItem.KanzleiNr).FirstOrDefault();
			if (kanzlei != null)
			{
				if (kanzlei._lstMitarbeiter == null)
				{
					kanzlei._lstMitarbeiter = new List<Tuple<string, int>>();
				}
				var mtCached = kanzlei._lstMitarbeiter
						.Where(p => p.Item2 == mtItem.MitarbeiterNr)
						.Select(p => p.Item1)
						.FirstOrDefault();

				if (mtCached == null)
				{
					var mtAbrufbar = LoadMitarbeiter(kanzlei._kanzleinr, mtItem.MitarbeiterNr);
					if (mtAbrufbar != null)
					{
						// Caches the library's short name under the staff number.
						mtName = mtAbrufbar.Kurzbezeichnung;
						kanzlei._lstMitarbeiter.Add(new Tuple<string, int>(mtName, mtItem.MitarbeiterNr));
					}
				}
				else
				{
					mtName = mtCached;
				}
			}
			return mtName;
		}

		public int ValidateElsterAuftrag(IeEinspruch esp, List<Tuple<int, int, string>> errorlist, bool showPreview)
		{
			// Returns -1 when a container, order or validator is missing or an ArgumentException
			// is thrown while building the data; otherwise the validator's result. It checks the
			// objection passed in, not necessarily the current one, using the current office.
			int ret = -1;
			IAuftrag auftrag = null;
			// The list is cleared first, so it holds only messages from this validation.
			errorlist.Clear();

			lock (_boLibCtxt)
			{
				using (var boLibHelper = new BoLibraryConnectionHelper())
				{
					try
					{
						// 1. hole Kanzlei
						var kanzlei = _lstKanzleien[_currentKanzleiIndex];

						// 2. hole Kanzleiproxy und entsprechendes Einspruch-Objekt
						IKanzlei2 kanzleiLib = boLibHelper.BoLibrary.GetKanzlei(kanzlei._kanzleinr) as IKanzlei2;

						// 3. fülle Auftrag mit Daten auf
						if (kanzleiLib != null)
						{
							var auftragContainer = boLibHelper.BoLibrary.GetGlobalDataFactory().GetAuftragContainer();
							if (auftragContainer != null)
							{
								// The administrative act decides the subject area the order is
								// created in.
								ProjektSachgebiet ps = GetSachgebiet(esp.Verwaltungsakt);
								// The order created here is used only for validation and is not
								// attached to the objection.
								auftrag = auftragContainer.AddNewAuftrag(ps, eEinspruchBO.IID_Elsterauftrag, esp.MandantNr, esp.Veranlagungsjahr);
								if (auftrag != null)
								{
									FillAuftrag(esp, auftrag, boLibHelper.BoLibrary, kanzleiLib, auftragContainer);

									// 4. validiere
									var validier = auftragContainer as IAuftragValidator;
									if (validier != null)
									{
										ret = validier.ValidateElsterAuftrag(auftrag, errorlist, showPreview);
									}
								}
							}
						}
					}
					catch (ArgumentException ex)
					{
						// Errors thrown while building the XML, such as a missing contact or
						// notice date, are reported as an entry with codes -1 and 2; the non-zero
						// second code makes CheckRequest process it as a field message.
						errorlist.Add(new Tuple<int, int, string>(-1, 2, ex.Message));
						ret = -1;
					}
				}
			}
			return ret;
		}

		private bool CreateElsterAuftrag(BoLibraryConnectionHelper boLibHelper, List<Tuple<int, int, string>> errorlist)
		{
			// Runs under the caller's lock and connection, which SaveEinspruch supplies.
			bool bIsOk = false;
			IAuftrag auftrag = null;
			errorlist.Clear();

			try
			{
				// 1. hole Kanzlei
				var kanzlei = _lstKanzleien[_currentKanzleiIndex];

				// 2. hole Kanzleiproxy und entsprechendes Einspruch-Objekt
				IKanzlei2 kanzleiLib = boLibHelper.BoLibrary.GetKanzlei(kanzlei._kanzleinr) as IKanzlei2;

				// 3. fülle Auftrag mit Daten auf
				if (kanzleiLib != null)
				{	
					var auftragContainer = boLibHelper.BoLibrary.GetGlobalDataFactory().GetAuftragContainer();
					ProjektSachgebiet ps = GetSachgebiet(_einspruch.Verwaltungsakt);
					auftrag = auftragContainer.AddNewAuftrag(ps, eEinspruchBO.IID_Elsterauftrag, _einspruch.MandantNr, _einspruch.Veranlagungsjahr);
					if (auftrag != null)
					{
						FillAuftrag(_einspruch, auftrag, boLibHelper.BoLibrary, kanzleiLib, auftragContainer);
						// The order's status is set before validation, so the attached order
						// already carries it.
						auftrag.Status = AuftragStatus.ERFASST;

						// 4. validiere
						var validier = auftragContainer as IAuftragValidator;
						// Any validator result of 0 or more counts as success here;
						// ValidateElsterAuftrag passes the raw result on instead.
						if (validier != null && validier.ValidateElsterAuftrag(auftrag, errorlist, false) >= 0)
						{
							// nur ohne Fehler weiterarbeiten
							errorlist.Clear();
							// The new order is attached to the current objection only after
							// successful validation.
							_einspruch.Auftrag = auftrag;
							// Both bits are set so the storing step in SaveEinspruch writes the
							// objection together with its new order.
							_changeFlag = CHANGED_GENERAL | CHANGED_AUFTRAG;
							bIsOk = true;
						}
					}
				}
			}
			catch (ArgumentException ex)
			{
				errorlist.Add(new Tuple<int, int, string>(-1, 2, ex.Message));
				bIsOk = false;
			}
			return bIsOk;
		}

		private void FillAuftrag(IeEinspruch esp, IAuftrag auftrag, IBOLibrary library, IKanzlei2 xKanzlei, IAuftragContainer auftragContainer)
		{
			/// 1. Stammdaten auf
			auftrag.Auftragsname = "ElsterNachricht";
			// Data keys are the constants of this class; the values are filled in from the
			// objection and the current office.
			Dictionary<uint, string> data = new Dictionary<uint, string>();

			data.Add(eEinspruchBO.ID_DATENART, "Einspruch");

			data.Add(eEinspruchBO.ID_EMPFAENGERP, "F");

			data.Add(eEinspruchBO.ID_EMPFAENGER, esp.Finanzamt);
			// The sender is the current office's display name, including any duplicate suffix
			// added by LoadKanzleien.
			data.Add(eEinspruchBO.ID_DATENLIEFERANT, _lstKanzleien[_currentKanzleiIndex]._kanzleiname);
		
			// Sonderbehandlung für Jahresbescheide mit Jahr = 0
			data.Add(eEinspruchBO.ID_ZEITRAUM, BuildZeitraum(esp));
			// The administrative act is stored as the decimal text of its enum value.
			data.Add(eEinspruchBO.ID_VERWALTUNGSAKT, ((int)esp.Verwaltungsakt).ToString());
			auftrag.DataString = data;

			/// 2. Rohdaten bilden
			string xmlData = CreateEinspruchXmlData(esp, library, xKanzlei, auftragContainer);

			// Encoding.Default depends on the runtime and system, so the bytes of the same XML can
			// differ between installations.
			System.Text.Encoding enc = System.Text.Encoding.Default;
			if (enc == null)
			{
				throw new ArgumentOutOfRangeException("Encoding nicht möglich");
			}
			byte[] rohdaten = enc.GetBytes(xmlData);
			IDictionary<uint, Tuple<byte[], byte[]>> arrDaten = new Dictionary<uint, Tuple<byte[], byte[]>>();
			// The raw data uses key 1, and the second array is always null.
			arrDaten.Add(1u, new Tuple<byte[], byte[]>(rohdaten, null));
			auftrag.VerarbAuftragData = arrDaten;

			// Auftragsdatum: im Normalfall Bescheiddatum, bei Jahresbescheiden + Erhöhung der Betriebsvermögen: Stichdatum
			// für Suche nach Mandantenordner im eSteuerRuecklauf (WebProcessor)
			auftrag.AuftragDatum = DateTime.Now;
			// The order date starts as the current time and is replaced only for annual profit
			// notices with a cut-off date or for year-related acts.
			if (esp.Verwaltungsakt == eEinspruchType.Jahresgewinnbescheid || esp.Verwaltungsakt == eEinspruchType.Jahresgewinnbescheid_Erhoehung)
			{
				if (esp.Stichdatum.HasValue)
					auftrag.AuftragDatum = esp.Stichdatum.Value;
			}
			else if (esp.Verwaltungsakt != eEinspruchType.BescheidUeberSonstigeVerwaltungsakte && esp.Veranlagungsjahr > 0)	// nicht veranlagungsbezogen
			{
				// Zeitraum 1 to 12 is used directly as the month; 41 to 44 map to months 3, 6, 9
				// and 12.
				if (esp.Zeitraum.HasValue &&
					(
						(1 <= esp.Zeitraum.Value && esp.Zeitraum.Value <= 12) ||
						(41 <= esp.Zeitraum.Value && esp.Zeitraum.Value <= 44)
					)
				)
				{
					if (esp.Zeitraum.Value <= 12)
					{
						auftrag.AuftragDatum = new DateTime(esp.Veranlagungsjahr, esp.Zeitraum.Value, 1);
					}
					else
					{
						// Example: Zeitraum 42 gives 3 * (1 + 42 - 41) = 6, so the order date is
						// the first of June of the assessment year.
						int month = 3 * (1 + esp.Zeitraum.Value - 41);
						auftrag.AuftragDatum = new DateTime(esp.Veranlagungsjahr, month, 1);
					}
				}
				else
				{
					// Any other or missing Zeitraum gives the first of December of the assessment
					// year.
					auftrag.AuftragDatum = new DateTime(esp.Veranlagungsjahr, 12, 1);
				}
			}
		}

		private string CreateEinspruchXmlData(IeEinspruch esp, IBOLibrary library, IKanzlei2 kanzlei, IAuftragContainer auftragContainer)
		{
			// The root holds, in order, an optional authorised-recipient block, one or two
			// objector blocks, the identifier element and the Verwaltungsakt element. Missing
			// required data raises ArgumentNullException, which callers catch as
			// ArgumentException.
			XElement eEinspruchsDaten = new XElement("Einspruch", new XAttribute("version", "6"));

			// Empfangsbevollmächtigter und Einspruchführer
			if (esp.Emfangsbevollmaechtigter != eEinspruchsBeteiligte.KEINER)
			{
				// Only added when an authorised recipient is chosen; CreateAddressBlock throws
				// when no contact or address can be found.
				XElement xbEBV = CreateAddressBlock(esp, library, kanzlei, esp.Emfangsbevollmaechtigter, true);
				if (xbEBV == null)
					throw new ArgumentNullException("Empfangsbevollmächtigter ist nicht definiert");
				eEinspruchsDaten.Add(xbEBV);
			}

			XElement xbEFH = CreateAddressBlock(esp, library, kanzlei, esp.Einspruchsfuehrer, false);
			if (xbEFH == null)
				throw new ArgumentNullException("Einspruchsführer ist nicht definiert");
			eEinspruchsDaten.Add(xbEFH);

			// 2. Einspruchsfuehrer enthält einen "Ehegatten"
			if (esp.Einspruchsfuehrer == eEinspruchsBeteiligte.JOINT)
			{
				// For joint objections the spouse block is written with the same
				// "Einspruchsfuehrer" element name, so it is the second objector element;
				// RetrieveGeneralFieldCode maps Einspruchsfuehrer[2] to EHEGATTE for that reason.
				xbEFH = CreateAddressBlock(esp, library, kanzlei, eEinspruchsBeteiligte.EHEGATTE, false);
				if (xbEFH == null)
					throw new ArgumentNullException("2.ter Einspruchsführer ist nicht definiert");
				eEinspruchsDaten.Add(xbEFH);
			}

			// Steuernummer rein und auwärts (abhängig von Implementierung) besonderheiten der Steuernummer berücksichtigen
			// automatengenerierte Steuernummer entsprechend der Vorgabe der Finanzverwaltung
			IAuftragValidator xvalidator = auftragContainer as IAuftragValidator;
			string sSteuernummerNeu = esp.Steuernummer;
			// For tax numbers, stand-alone strips all non-digits before the validator builds the
			// federal format, while Hybrid passes the stored value unchanged; without a validator
			// no Steuernummer element is written.
			if (esp.Aktenzeichentyp == eEinspruchsAktenzeichentyp.Steuernummer)
			{
				if (GetUmgebung() != Implementierung.Hybrid)	// STLA
					sSteuernummerNeu = Regex.Replace(esp.Steuernummer, @"[^0-9]", "");

				if (xvalidator != null)
				{
					eEinspruchsDaten.Add(new XElement("Steuernummer", xvalidator.BuildBundesSteuernummer(esp.Finanzamt, sSteuernummerNeu)));
				}
			}
			else if (esp.Aktenzeichentyp == eEinspruchsAktenzeichentyp.EinheitswertAktenzeichen)
			{
				// Other identifier types always drop every non-digit, so "12/345-6" is written as
				// "123456".
				sSteuernummerNeu = Regex.Replace(esp.Steuernummer, @"[^0-9]", "");
				eEinspruchsDaten.Add(new XElement("Einheitswertaktenzeichen", sSteuernummerNeu));
			}
			else	// BEDARFSBEWERTUNGSAKTENZEICHEN
			{
				sSteuernummerNeu = Regex.Replace(esp.Steuernummer, @"[^0-9]", "");
				eEinspruchsDaten.Add(new XElement("Bedarfsbewertungsaktenzeichen", sSteuernummerNeu));
			}

			int vaId = (int)esp.Verwaltungsakt;
			XElement xbVaDaten = new XElement("Verwaltungsakt", new XElement("VaId", vaId.ToString()));
			// Annual profit notices carry a cut-off date; every other act carries year and period
			// instead.
			if (esp.Verwaltungsakt != eEinspruchType.Jahresgewinnbescheid && esp.Verwaltungsakt != eEinspruchType.Jahresgewinnbescheid_Erhoehung)
			{
				// Veranlagungsjahr und ggfs. Zeitraum
				if(esp.Veranlagungsjahr != 0)
					xbVaDaten.Add(new XElement("Jahr", esp.Veranlagungsjahr.ToString("D4")));

				// Both values are zero-padded: year 21 becomes "0021" and Zeitraum 3 becomes "03";
				// a year of 0 is left out.
				if (esp.Zeitraum.HasValue)
				{
					xbVaDaten.Add(new XElement("Zeitraum", esp.Zeitraum.Value.ToString("D2")));
				}
			}
			else
			{
				// Stichtag für Jahresgewinnbescheide
				if (esp.Stichdatum.HasValue)
				{
					// The "d" format uses the current culture's short date pattern, so the text
					// depends on the thread culture; the same applies to Datum below.
					xbVaDaten.Add(new XElement("Stichtag", esp.Stichdatum.Value.ToString("d")));
				}
			}

			if (esp.Bescheiddatum == null)
			{
				throw new ArgumentNullException("Feld '$/Bescheiddatum$' ist nicht definiert");
			}
			// The notice date is required for every administrative act.
			xbVaDaten.Add(new XElement("Datum", esp.Bescheiddatum.Value.ToString("d")));

			// Antrag and Beantragt each have their own code; every other value, including none,
			// gets the third code.
			switch (esp.AussetzungVollziehung)
			{
			case eEinspruchAussetzungstyp.Antrag:
				xbVaDaten.Add(new XElement("AdV", "t"));
				break;
			case eEinspruchAussetzungstyp.Beantragt:
				xbVaDaten.Add(new XElement("AdV", "v"));
				break;
			default:
				xbVaDaten.Add(new XElement("AdV", "k"));
				break;
			}

			// Every reason is written with keyword and text in list order.
			foreach (var begruendung in esp.Begruendungen)
			{
				// prüfen, ob AdV => entsprechender Text ggf. auf Standardtext setzen
				var xbGrund = new XElement("Begruendung",
							new XElement("Schlagwort", begruendung.Schlagwort),
							new XElement("Text", begruendung.Text));

				// The AdV marker is written only for reasons flagged AdV when the suspension type
				// is Antrag.
				if (esp.AussetzungVollziehung == eEinspruchAussetzungstyp.Antrag && begruendung.AdV)
				{
					xbGrund.Add(new XElement("AdV_aktiv", "X"));
				}
				xbVaDaten.Add(xbGrund);
			}

			eEinspruchsDaten.Add(xbVaDaten);
			return eEinspruchsDaten.ToString();
		}

		private XElement CreateAddressBlock(IeEinspruch esp, IBOLibrary library, IKanzlei2 kanzlei, eEinspruchsBeteiligte enType, bool isEBV)
		{
			/// 1. erstmal das "nötige" Info-Objekt erfragen
			XElement xbAdressDaten = null;
			// Three steps: pick the contact for the participant, write the name elements, then
			// write the address; office participants also get phone and email. Throws
			// ArgumentNullException when no contact or no address is found.
			IKontakt kObj = null;

			// übernommen aus alter Ermittlung der Kanzlei- oder Mandantendaten
			bool isSteuernPrivat = CheckPrivateSteuer(esp.Verwaltungsakt);
			// Only KANZLEI is treated as the office; every other participant type is resolved from
			// the client's contacts.
			bool isKanzlei = (enType == eEinspruchsBeteiligte.KANZLEI);
			if (isKanzlei)
			{
				if (GetUmgebung() == Implementierung.Stand_Alone)
				{
					// Stand-alone reads the office data of the objection's location; Hybrid loads
					// the office as a client by its own number and uses its main business address.
					kObj = kanzlei.GetStandortDaten((uint)esp.KanzleiStandortNr);
				}
				else
				{
					uint kanzleiNr = kanzlei.Nr;
					var tmpMandant = library.GetMandant(kanzleiNr, isKanzlei);
					if (tmpMandant != null)
					{
						var mdt = tmpMandant.GetMandantenInterface(null);
						if (mdt != null)
						{
							kObj = mdt.GetKontaktInterface(KontaktType.HAUPTADRESSE_FIRMA);
						}
					}
				}
			}
			else
			{
				uint mdtNr = (uint)esp.MandantNr;
				// The false flag loads the objection's client, not an office.
				var tmpMandant = library.GetMandant(mdtNr, isKanzlei);
				if (tmpMandant != null)
				{
					var mdt = tmpMandant.GetMandantenInterface(null);
					if (mdt != null)
					{
						// Kontakttypen sind unterschiedlich, deshalb hier hart kodiert
						switch (enType)
						{
						case eEinspruchsBeteiligte.EHEGATTE:
						case eEinspruchsBeteiligte.EINSPRUCHSFUEHRER:
						case eEinspruchsBeteiligte.JOINT:
							// Ehegatten sind im externen Part immer als Person hinterlegt
							if (enType == eEinspruchsBeteiligte.EHEGATTE)
							{
								// For the spouse the replacement person address is taken;
								// stand-alone accepts it even when missing, while Hybrid falls
								// through to the main addresses when it is missing or has no
								// address.
								kObj = mdt.GetKontaktInterface(KontaktType.ERSATZADRESSE_PER);
								if (GetUmgebung() != Implementierung.Hybrid || (kObj != null && kObj.Adresse != null && kObj.Adresse.Count > 0))
								{
									break;
								}
							}

							// Private tax acts prefer the private main address and fall back to
							// the business one; other acts use the reverse order.
							if (isSteuernPrivat)
							{
								// Privatadresse wird potentiell als erstes genommen
								kObj = mdt.GetKontaktInterface(KontaktType.HAUPTADRESSE_PRIVAT);
								if (kObj == null)
									kObj = mdt.GetKontaktInterface(KontaktType.HAUPTADRESSE_FIRMA);
							}
							else
							{
								kObj = mdt.GetKontaktInterface(KontaktType.HAUPTADRESSE_FIRMA);
								if (kObj == null)
									kObj = mdt.GetKontaktInterface(KontaktType.HAUPTADRESSE_PRIVAT);
							}
							break;

						// A tax-office participant uses the client's business address first and
						// the private one as fallback.
						case eEinspruchsBeteiligte.FINANZAMT:
							kObj = mdt.GetKontaktInterface(KontaktType.HAUPTADRESSE_FIRMA);
							if (kObj == null)
								kObj = mdt.GetKontaktInterface(KontaktType.HAUPTADRESSE_PRIVAT);
							break;

						case eEinspruchsBeteiligte.EMPFANGSBEVOLLMAECHTIGTEN:
							kObj = mdt.GetKontaktInterface(KontaktType.EMPFANGSBEVOLLMAECHTIGTER);
							if (kObj == null)
								kObj = mdt.GetKontaktInterface(KontaktType.ERSATZADRESSE_FIRMA);
							break;

						case eEinspruchsBeteiligte.SONSTIGER:
							kObj = mdt.GetKontaktInterface(KontaktType.SONSTIGE);
							if (kObj == null)
								kObj = mdt.GetKontaktInterface(KontaktType.ERSATZADRESSE_FIRMA);
							break;

						case eEinspruchsBeteiligte.KEINER:
							break;

						default:
							break;
						}
					}
				}
			}

			// No contact found: the message states whether private or business taxes and the
			// office or the taxpayer were involved.
			if (kObj == null)
			{
				throw new ArgumentNullException(String.Format("Für {0} Steuern konnten keine Kontaktdaten {1} ermittelt werden.", isSteuernPrivat ? "private" : "gewerbliche", isKanzlei ? "der Kanzlei" : "des Steuerpflichtigen"));
			}

			// XML-Block für Empfangbevollmächtigte bzw Einspruchführer initiieren
			xbAdressDaten = new XElement(isEBV ? "Empfangsbevollmaechtigter" : "Einspruchsfuehrer");
			// Contacts that are neither person nor firm get no name elements, only an address.
			if (kObj.IsPerson)
			{
				var tmpPersObj = kObj.PersonDaten;

				// Die Steuer-ID wird nur beim Einspruchsführer ausgegeben
				if (!isEBV)
				{
					// The tax id is written only for the objector and spouse blocks, never for the
					// authorised recipient, and only when it is not empty.
					if (tmpPersObj.SteuerIdentnummer != null && tmpPersObj.SteuerIdentnummer.Length > 0)
					{
						xbAdressDaten.Add(new XElement("Id", tmpPersObj.SteuerIdentnummer));
					}
				}

				if (tmpPersObj.Anrede != null && tmpPersObj.Anrede.Length > 0)
				{
					xbAdressDaten.Add(new XElement("Bezeichnung", tmpPersObj.Anrede));
				}
				// Name is always written, even as an empty element; Bezeichnung, Vorname and Titel
				// appear only when filled.
				xbAdressDaten.Add(new XElement("Name", tmpPersObj?.Name));
				if (tmpPersObj.Vorname != null && tmpPersObj.Vorname.Length > 0)
				{
					xbAdressDaten.Add(new XElement("Vorname", tmpPersObj.Vorname));
				}
				if (tmpPersObj.AkadGrad != null && tmpPersObj.AkadGrad.Length > 0)
				{
					xbAdressDaten.Add(new XElement("Titel", tmpPersObj.AkadGrad));
				}
			}
			else if (kObj.IsFirma)
			{
				// Stand-alone uses the contact's name, and for the office falls back to the
				// library office name when that is empty; Hybrid uses the firm's Bezeichnung.
				if (GetUmgebung() == Implementierung.Stand_Alone)
				{
					if (isKanzlei)
					{
						string kanzleiName = kObj?.Name;
						if (String.IsNullOrEmpty(kanzleiName))
							kanzleiName = kanzlei.KanzleiName;
						xbAdressDaten.Add(new XElement("Name", kanzleiName));
					}
					else
					{
						xbAdressDaten.Add(new XElement("Name", kObj?.Name));
					}
				}
				else
				{
					var firmenDaten = kObj.FirmenDaten;
					xbAdressDaten.Add(new XElement("Name", firmenDaten.Bezeichnung));
				}
			} 
			
			/// 2. jetzt Sache für Addresse erfragen
			eEinspruchsAdressTyp adrType = isEBV ? esp.EmfangsbevollmaechtigterAdressTyp : esp.EinspruchsfuehrerAdressTyp;
			// The address type comes from the objector or the authorised recipient; spouse blocks
			// use the objector's type.
			Adresse adressObj = null;

			if (isKanzlei)
			{
				// Office addresses come from the objection's location; for all others the first
				// address of the contact is used.
				adressObj = kanzlei.GetAdresse((uint)esp.KanzleiStandortNr);
			}
			else
			{
				var cont = kObj.Adresse;
				if (cont != null && cont.Count > 0)
				{
					adressObj = cont.FirstOrDefault();
				}
			}

			if (adressObj != null)
			{
				// An address counts as German when the country code is empty, null, D, DE or
				// DEUTSCHLAND, compared case-insensitively.
				bool bIsDeutschland = adressObj.Landkuerzel == null ||
										adressObj.Landkuerzel == string.Empty ||
										adressObj.Landkuerzel.Equals("D", StringComparison.InvariantCultureIgnoreCase) ||
										adressObj.Landkuerzel.Equals("DE", StringComparison.InvariantCultureIgnoreCase) ||
										adressObj.Landkuerzel.Equals("DEUTSCHLAND", StringComparison.InvariantCultureIgnoreCase);

				// Large-recipient and PO box forms are written only for German addresses; foreign
				// addresses always use the street form.
				if (bIsDeutschland && adrType == eEinspruchsAdressTyp.GROSSEMPFAENGER)
				{
					xbAdressDaten.Add(new XElement("PostfachOrt", adressObj.Ort));
					xbAdressDaten.Add(new XElement("GKPLZ", adressObj.PlzGrossempfaenger));
				}
				else if (bIsDeutschland && adrType == eEinspruchsAdressTyp.POSTFACH)
				{
					xbAdressDaten.Add(new XElement("PostfachOrt", adressObj.Ort));
					xbAdressDaten.Add(new XElement("Postfach", adressObj.Postfach));
					// The PO box postcode falls back to the general postcode when it is blank.
					string plzTemp = (!String.IsNullOrWhiteSpace(adressObj.PlzPostfach)) ? adressObj.PlzPostfach : adressObj.Plz;
					xbAdressDaten.Add(new XElement("PostfachPLZ", plzTemp));
				}
				else
				{
					string strTemp = String.Empty;
					if (adressObj.StrasseOhneHausNr != null && adressObj.StrasseOhneHausNr.Length > 0)
					{
						strTemp = adressObj.StrasseOhneHausNr;
					}

					// House number, suffix and address supplement are written only when a street
					// is present.
					if (strTemp.Length > 0)
					{
						xbAdressDaten.Add(new XElement("Str", strTemp));

						if (adressObj.Hausnummer != null && adressObj.Hausnummer.Length > 0)
						{
							xbAdressDaten.Add(new XElement("Hausnummer", adressObj.Hausnummer));
						}
						if (adressObj.Hausnummerzusatz != null && adressObj.Hausnummerzusatz.Length > 0)
						{
							xbAdressDaten.Add(new XElement("HNrZusatz", adressObj.Hausnummerzusatz));
						}
						if (adressObj.Adressergaenzung != null && adressObj.Adressergaenzung.Length > 0)
						{
							xbAdressDaten.Add(new XElement("Anschriftenzusatz", adressObj.Adressergaenzung));
						}
					}

					// City and postcode are written only when both are present.
					if (adressObj.Ort != null && adressObj.Ort.Length > 0)
					{
						if (adressObj.Plz != null && adressObj.Plz.Length > 0)
						{
							xbAdressDaten.Add(new XElement("Ort", adressObj.Ort));
							if (bIsDeutschland)
							{
								xbAdressDaten.Add(new XElement("PLZ", adressObj.Plz));
							}
							else
							{
								// bei Adressen außerhalb Deutschlands Auslands-PLZ und Landkürzel senden
								if (adressObj.Land != null && adressObj.Land.Length > 0)
								{
									// Foreign addresses get a foreign postcode and the country
									// code only when the country name is filled; otherwise only
									// the city is written.
									xbAdressDaten.Add(new XElement("AuslandsPLZ", adressObj.Plz));
									xbAdressDaten.Add(new XElement("Land", adressObj.Landkuerzel));
								}
							}
						}
					}
				}
			}
			else
			{
				throw new ArgumentNullException("Keine Addresse vorhanden.");
			}

			/// 3. jetzt Telefon/Email ausgeben
			if (enType == eEinspruchsBeteiligte.KANZLEI)
			{
				// Phone and email are written only for the office participant, at most one of
				// each.
				bool bTM = false;
				bool bEM = false;

				foreach (var komm in kObj.Kommunikation)
				{
					if (komm.Typ == KommunikationsTyp.TELEFON && !bTM)
					{
						// The class "+-/" is a range from '+' to '/', so digits and + , - . /
						// survive: "+49 (0) 30-123" becomes "+49030-123"; a number left empty is
						// skipped and the next phone entry is tried.
						string strComTemp = Regex.Replace(komm.Nummer, @"[^0-9+-/]", "");
						if (strComTemp.Length > 0)
						{
							xbAdressDaten.Add(new XElement("Telefon", strComTemp));
							bTM = true;
						}
					}
					else if (komm.Typ == KommunikationsTyp.EMAIL && !bEM && komm.Nummer.Length > 0 && komm.Nummer.Length <= 128)
					{
						// Only email addresses of 1 to 128 characters are taken.
						xbAdressDaten.Add(new XElement("Email", komm.Nummer));
						bEM = true;
					}
    
					// The loop stops once both a phone and an email are written.
					if (bEM && bTM)
						break;
				}
			}

			return xbAdressDaten;
		}

		private bool CheckPrivateSteuer(eEinspruchType enType)
		{
			// True for five acts, which the address lookup treats as private tax cases.
			bool bIsOk = false;
			switch (enType)
			{
			case eEinspruchType.Jahressteuerbescheid:
			case eEinspruchType.Zwischenbescheid_Gewerbesteuer:
			case eEinspruchType.Jahresgewinnbescheid:
			case eEinspruchType.BescheidUeberSonstigeVerwaltungsakte:
			case eEinspruchType.Jahresgewinnbescheid_Erhoehung:
				bIsOk = true;
				break;
			default:
				break;
			}
			return bIsOk;
		}

		private bool CheckUnternehmensSteuer(eEinspruchType enType)
		{
			// True for every act except the four listed; BescheidUeberSonstigeVerwaltungsakte is
			// true in both checks, but CheckRequest skips its mismatch checks.
			bool bIsOk = true;
			switch (enType)
			{
			case eEinspruchType.Jahressteuerbescheid:
			case eEinspruchType.Zwischenbescheid_Gewerbesteuer:
			case eEinspruchType.Jahresgewinnbescheid:
			case eEinspruchType.Jahresgewinnbescheid_Erhoehung:
				bIsOk = false;
				break;
			default:
				break;
			}
			return bIsOk;
		}

		private ProjektSachgebiet GetSachgebiet(eEinspruchType enType)
		{
			// Acts not listed, including KEINER, fall back to the general subject area.
			ProjektSachgebiet sachgebiet = ProjektSachgebiet.ALLGEMEIN;
			switch (enType)
			{
			/// Privat A
			case eEinspruchType.Jahressteuerbescheid:
			case eEinspruchType.Zwischenbescheid_Gewerbesteuer:
				sachgebiet = ProjektSachgebiet.STEUERN_PRIVATE_STEUERERKLAERUNG; break;

			/// Gerwerbe
			case eEinspruchType.Gewerbesteuermessbescheid:
			case eEinspruchType.Gewerbesteuerbescheid:
			case eEinspruchType.Gewerbesteuerzerlegungsbescheid:
				sachgebiet = ProjektSachgebiet.STEUERN_UNTERNEHMENS_STEUERERKLAERUNG; break;

			/// Umsatz
			case eEinspruchType.Umsatzsteuerbescheid:
				sachgebiet = ProjektSachgebiet.STEUERN_UMSATZSTEUER_JAHRESERKLAERUNG; break;

			/// Körperschaft
			case eEinspruchType.Zwischenbescheid_Koerperschaftsteuer:
			case eEinspruchType.Koerperschaftsteuerbescheid:
				sachgebiet = ProjektSachgebiet.STEUERN_KOERPERSCHAFTSTEUER; break;

			/// Privat B
			case eEinspruchType.Jahresgewinnbescheid:
				sachgebiet = ProjektSachgebiet.STEUERN_JAHRESGEWINN; break;
			case eEinspruchType.Jahresgewinnbescheid_Erhoehung:
				sachgebiet = ProjektSachgebiet.STEUERN_JAHRESGEWINN_ERHOEHUNG; break;

			case eEinspruchType.GrundbesitzbewertungAuskunft:
			case eEinspruchType.GrundbesitzbewertungBescheid:
				sachgebiet = ProjektSachgebiet.VERMOEGEN_GRUNDBESITZBEWERTUNG; break;
			case eEinspruchType.BescheidUeberSonstigeVerwaltungsakte:
				sachgebiet = ProjektSachgebiet.ALLGEMEIN; break;
			default:
				break;
			}
			return sachgebiet;
		}

		private string BuildZeitraum(IeEinspruch esp)
		{
			// Annual profit notices give "0000" when a cut-off date exists and an empty string
			// otherwise; other acts give the period padded to four digits, e.g. 42 becomes "0042",
			// or empty when there is no period.
			string sZeitraum = String.Empty;
			if (esp.Verwaltungsakt == eEinspruchType.Jahresgewinnbescheid || esp.Verwaltungsakt == eEinspruchType.Jahresgewinnbescheid_Erhoehung)
			{
				if (esp.Stichdatum.HasValue)
				{
					sZeitraum = "0000";
				}
			}
			else if (esp.Zeitraum.HasValue)
			{
				sZeitraum = esp.Zeitraum.Value.ToString("D4");
			}

			return sZeitraum;
		}

		public void SetKanzlei(int index)
		{
			// Indexes outside the list are ignored and the current office stays.
			if(index >= 0 && index < _lstKanzleien.Count)
			{
				_currentKanzleiIndex = index;
			}
		}

		public string MapStatus(string sStatus)
		{
			// Texts that are not numbers, or numbers with no case below, give an empty string.
			string strStatus = String.Empty;
			int enState;
			if (Int32.TryParse(sStatus, out enState))
			{
				switch (enState)
				{
				case (int)eEinspruchState.EINSPRUCH_ANGELEGT:			strStatus = "eEinspruch angelegt";		break;
				case (int)eEinspruchState.ELSTERAUFTRAG_ANGELEGT:		strStatus = "Elsterauftrag angelegt";	break;
				case (int)eEinspruchState.ELSTERAUFTRAG_GESENDET:		strStatus = "Elsterauftrag gesendet";	break;
				case (int)eEinspruchState.ELSTERANTWORT_EINGETROFFEN:	strStatus = "Antwort erhalten";			break;
				default:																						break;
				}
			}
			return strStatus;
		}

		// require: current Einspruch exist
		internal bool CheckZeitraum()
		{
			bool bZeitraumOk = false;
			// Requires a current objection; the status must parse as a number equal to ANGELEGT.
			if (Int32.TryParse(_einspruch.Einspruchstatus, out int val))
			{
				if (val == (int)eEinspruchState.ANGELEGT)
				{
					if (_einspruch.Zeitraum.HasValue)
					{
						// Only Zeitraum 3, 6, 9 or 12 can pass; for these values the five acts
						// listed below give false and every other act gives true.
						switch (_einspruch.Zeitraum.Value)
						{
						case 3:
						case 6:
						case 9:
						case 12:
							// hier hart kodiert, bei Erweiterung ggf. auf externe Verwaltung umstellen
							eEinspruchType verwaltungsakt = _einspruch.Verwaltungsakt;
							switch(verwaltungsakt)
							{
							case eEinspruchType.KEINER:
							case eEinspruchType.Jahressteuerbescheid:
							case eEinspruchType.Gewerbesteuermessbescheid:
							case eEinspruchType.Gewerbesteuerbescheid:
							case eEinspruchType.Zwischenbescheid_Koerperschaftsteuer:
								break;
							default:
								bZeitraumOk = true;
								break;
							}
							break;
						default:
							break;
						}
					}
				}
			}
			return bZeitraumOk;
		}

		internal bool IstZeitraumRelevant(eEinspruchType theType)
		{
			// KEINER also counts as period-relevant here.
			return (theType == eEinspruchType.Umsatzsteuerbescheid ||
					theType == eEinspruchType.Koerperschaftsteuerbescheid ||
					theType == eEinspruchType.KEINER);
		}

		internal bool IstVeranlagungsjahrRelevant(eEinspruchType theType)
		{
			// Every act except BescheidUeberSonstigeVerwaltungsakte needs an assessment year.
			return theType != eEinspruchType.BescheidUeberSonstigeVerwaltungsakte;
		}

		private ObjectPicker GetPicker(string pickerName)
		{
			// Returns null when there is no provider or the name is not supported; the name is
			// compared case-insensitively.
			ObjectPicker picker = null;
			if (_pickerProvider != null)
			{
				// prüfung, ob unterstützt wird
				if (!_pickerProvider.PickerNames.Contains(pickerName, StringComparer.InvariantCultureIgnoreCase))
				{
					// An unsupported picker is only traced, and the caller sees null.
					Static.Trace.TraceInformation(string.Format("Die Auswahl von {0} wird nicht unterstützt", pickerName));
				}
				else
				{
					picker = _pickerProvider.GetPicker(pickerName);
					if (picker != null)
					{
						// Auswahl kann immer nur für eine Selektion eingesetzt werden (weder für Mandant, noch MA, noch Dokument)
						picker.MultiSelectMode = false;
					}
				}
			}
			return picker;
		}

		public bool SelectMandant(IntPtr handle, out uint mdtNr, out string mdtName, out int mdtId, out MandantenType mdtTyp)
		{
			// Returns true only when the dialog is confirmed and the type lookup succeeds; a
			// confirmed dialog with nothing selected returns true with every output at its
			// default.
			bool bIsOk = false;
			int mandantId = 0;

			mdtName = String.Empty;
			mdtTyp = MandantenType.Einkunftsart;

			mdtNr = 0;
			mdtId = 0;

			var pickerMdt = GetPicker("Mandant");
			if (pickerMdt != null)
			{
				bIsOk = pickerMdt.ShowDialog(handle);
				if (bIsOk && pickerMdt.GetSelectionCount() > 0)
				{
					// Mandantennummer übernehmen
					UInt32.TryParse(pickerMdt.GetSelectionMember("Nummer").ToString(), out mdtNr);

					// beiden Umgebungen bekommen den Mandantennamen mitgeliefert
					mdtName = pickerMdt.GetSelectionMember("Name").ToString();

					// Dafür ist die Mandanten-Id gesetzt nur bei Umgebung Hybrid
					// Da das MandantenPicker ein anderes Tablle mit anderem Key (nämlack PsId!) der
					// Mandantennummer (StLaNr) zurückgibt, die Mandant-Id durch
					// den Picker vor dem Rückgabe aus der PsId ermittelt werden müssen
					mandantId = (int)mdtNr;
					// Hybrid reads the PsId as the client id and looks up the type by id;
					// stand-alone uses the number, matching the branches in GetMandantType.
					if (GetUmgebung() == Implementierung.Hybrid)
					{
						Int32.TryParse(pickerMdt.GetSelectionMember("PsId").ToString(), out mdtId);
						mandantId = mdtId;
					}

					// A failed type lookup turns a confirmed selection into false.
					bIsOk = GetMandantType(mandantId, out mdtTyp);
				}
			}
			return bIsOk;
		}

		public bool SelectMitarbeiter(IntPtr handle, int mdtNr, out int sachbearbeiterNr, out string sachbearbeiterName)
		{
			bool bIsOk = false;
			sachbearbeiterName = String.Empty;
			sachbearbeiterNr = 0;

			var pickerMt = GetPicker("Sachbearbeiter");
			if (pickerMt != null)
			{
				// The client number filters the staff picker.
				ulong uMandantenNr = (ulong)mdtNr;
				pickerMt.SetMember("MandantenNummer", uMandantenNr);

				bIsOk = pickerMt.ShowDialog(handle);
				if (bIsOk)
				{
					sachbearbeiterName = pickerMt.GetSelectionMember("Mitarbeitername").ToString();
					// A number that cannot be parsed leaves sachbearbeiterNr at 0 while the method
					// still returns true.
					Int32.TryParse(pickerMt.GetSelectionMember("Mitarbeiternummer").ToString(), out sachbearbeiterNr);
				}
			}
			return bIsOk;
		}

		public bool SelectNewDocument(IntPtr handle, int sourceCode, int mandantNr, eEinspruchType verwaltungsakt, out string link, out string linkType, out string title)
		{
			bool bIsOk = false;
			link = String.Empty;
			linkType = String.Empty;
			title = String.Empty;

			var pickerDMS = GetPicker("Dokumentauswahl");
			if (pickerDMS != null)
			{
				uint uMandantenNr = (uint)mandantNr;
				// KEINER and other administrative acts pass -1 cast to uint, which is 4294967295;
				// all others pass the subject area's numeric value.
				uint uProjectNr = (uint)((verwaltungsakt != eEinspruchType.KEINER && verwaltungsakt != eEinspruchType.BescheidUeberSonstigeVerwaltungsakte) ? (int)GetSachgebiet(verwaltungsakt) : -1);

				pickerDMS.SetMember("MandantenNummer", uMandantenNr);
				pickerDMS.SetMember("ProjektNummer", uProjectNr);
				pickerDMS.SetMember("Source", sourceCode);

				// hybride Umgebung: WICHTIG weitere Context Daten:
				// sie kommen direkt aus dem Einspruch und sind deshalb beim Aufruf der Einspruch-DLg damit stabil vorhanden
				if (GetUmgebung() == Implementierung.Hybrid && _einspruch != null)
				{
					pickerDMS.SetMember("Jahr", _einspruch.Veranlagungsjahr);
					pickerDMS.SetMember("MandantenId", _einspruch.MandantId);
				}

				// In Hybrid the year and client id of the current objection are passed as further
				// context before the dialog opens.
				bIsOk = pickerDMS.ShowDialog(handle);
				if (bIsOk)
				{
					link = pickerDMS.GetSelectionMember("Link").ToString();
					linkType = pickerDMS.GetSelectionMember("Type").ToString();
					title = pickerDMS.GetSelectionMember("Title").ToString();
				}
			}
			return bIsOk;
		}

		public bool SelectEinspruchAuswahl(IntPtr handle, int nFixedMandant, string oldSelektionCriteria, out string selectionCriteria)
		{
			bool bIsOk = false;
			selectionCriteria = String.Empty;

			ObjectPicker einspruchPicker = GetPicker("eEinspruchAuswahl");
			if (einspruchPicker != null)
			{
				// The previous criteria are preset so the picker opens with them.
				einspruchPicker.Selection = oldSelektionCriteria;
				einspruchPicker.SetMember("FixedMandant", nFixedMandant);

				bIsOk = einspruchPicker.ShowDialog(handle);
				if (bIsOk)
				{
					// The selection is cast directly to string and returned as the new criteria.
					selectionCriteria = (string)einspruchPicker.Selection;
				}
			}
			return bIsOk;
		}

		public bool SelectFristenbuchAuswahl(IntPtr handle, int mandantNr, out int fristenbuchNummer)
		{
			fristenbuchNummer = 0;
			bool bIsOk = false;

			var einspruchPicker = GetPicker("eEinspruchBescheidAuswahl");
			if (einspruchPicker != null)
			{
				einspruchPicker.SetMember("MandantNr", mandantNr);
				bIsOk = einspruchPicker.ShowDialog(handle);
				if (bIsOk)
				{
					// The selection is cast directly to int.
					fristenbuchNummer = (int)einspruchPicker.Selection;
				}
			}
			return bIsOk;
		}


		//
		// Async-Logik für Validate Check
		//
		internal bool CanClose(bool bForceClosing)
		{
			// CompareExchange with equal values only reads the counter atomically; closing is
			// allowed when no check is running or queued.
			bool bClose = (Interlocked.CompareExchange(ref _numPendingCheckRequests, 0, 0) == 0);
			// Forced closing disposes the queued copies but leaves the counter and a running check
			// alone, so this call still returns false.
			if (!bClose && bForceClosing)
			{
				// Queue komplett leer räumen
				IeEinspruch pendingCopy = null;
				while (_pendingQueue.TryDequeue(out pendingCopy))
				{
					// dispose des Dublikats
					pendingCopy.Dispose();
				}
			}
			return bClose;
		}

		internal bool StartCheckRequest(IeEinspruch esp)
		{
			// Returns false without a dialog; the objection passed in is disposed later by
			// DisplayResults or CanClose, so it must be a copy the caller no longer uses.
			bool bIsOk = (_eEinspruchDlg != null);
			if(bIsOk)
			{
				// Warteschlange im Event-Handler verwalten
				if (Interlocked.Increment(ref _numPendingCheckRequests) > 1)
				{
					// Example: the first call raises the counter from 0 to 1 and starts a check; a
					// second call raises it to 2 and only queues.
					_pendingQueue.Enqueue(esp);
				}
				else
				{ 
					var ctxt = new CheckContext(esp);

					// chaining of tasks
					// note that "CheckRequest" is starting on a thread pool thread
					// pass current TaskScheduler, formerlly on gui thread
					var scheduler = TaskScheduler.FromCurrentSynchronizationContext();
					// CheckRequest runs on a thread-pool thread; FromCurrentSynchronizationContext
					// throws when no synchronization context exists, so this must be called from
					// the UI thread.
					Task.Factory.StartNew(a => CheckRequest(ctxt), ctxt)
								.ContinueWith(task => DisplayResults(task.Result),
												scheduler);
				}
			}
			return bIsOk;
		}

		/// <summary>
		/// Carries one objection copy into CheckRequest and its error map back to DisplayResults.
		/// </summary>
		private class CheckContext
		{
			/// <summary>
			/// Keys are FieldCodes values, -1 for messages without a field and -100 for an
			/// exception.
			/// </summary>
			public Dictionary<int, string>	_errors;
			public IeEinspruch				_checkInstance;

			public CheckContext(IeEinspruch esp)
			{
				_errors = new Dictionary<int, string>();
				_checkInstance = esp;
			}
		};

		/// <summary>
		/// Cached data per office; location and staff lists start null and are filled lazily by the
		/// methods that read them.
		/// </summary>
		private class KanzleiContext
		{
			/// <summary>
			/// _topfId identifies the office for callers, while _kanzleinr is the key passed to
			/// library lookups.
			/// </summary>
			public uint							_topfId;
			public uint							_kanzleinr;
			public string						_kanzleiname;
			/// <summary>
			/// UInt32.MaxValue until a location is chosen.
			/// </summary>
			public uint							_currentStandortNr;
			public List<Tuple<string, uint>>	_lstStandorte;
			public List<Tuple<string, int>>		_lstMitarbeiter;
		};

		private class MandantContext
		{
			public int	_nr;
			/// <summary>
			/// Holds the office number that was current when the context was created.
			/// </summary>
			public int	_kanzleiId;
			public string _name;
			public int	_apHaupt;
			public int	_apSteuernPrivat;
			public int	_apSteuernGewerbl;

			public MandantContext(int mandantNr, int kanzleiTopfId)
			{
				_nr = mandantNr;
				_kanzleiId = kanzleiTopfId;
				_name = String.Empty;
				_apHaupt = 0;
				_apSteuernGewerbl = 0;
				_apSteuernPrivat = 0;
			}
		};

		/// <summary>
		/// Runs on a thread-pool thread and collects field errors for the copied objection; a full
		/// Elster validation follows only if at least one field has a value. Any exception is
		/// recorded under key -100 instead of reaching the continuation.
		/// </summary>
		private CheckContext CheckRequest(CheckContext ctxt)
		{
			bool bFieldOk = false;
			try
			{ 
				Dictionary<int, string> dctErrors = ctxt._errors;
				IeEinspruch esp = ctxt._checkInstance;

				/// Mandant angegeben?
				if (GetUmgebung() == Implementierung.Stand_Alone)
				{
					// Stand-alone requires a client number, every other environment a client id.
					if (esp.MandantNr == 0)
					{
						dctErrors.Add((int)FieldCodes.MANDANTNUMMER, "Mandant muss angegeben werden.");
					}
				}
				else
				{
					if (esp.MandantId == 0)
					{
						dctErrors.Add((int)FieldCodes.MANDANTNUMMER, "Mandant muss angegeben werden.");
					}
				}

				/// Verwaltungsakt angegeben?
				if (esp.Verwaltungsakt == eEinspruchType.KEINER)
				{
					dctErrors.Add((int)FieldCodes.VERWALTUNGSAKT, "Auswahl des Verwaltungsakts ist erforderlich.");
				}
				else
				{
					// stimmt Einspruchsführer mit "Steuerart" überein ?
					if (esp.Verwaltungsakt != eEinspruchType.BescheidUeberSonstigeVerwaltungsakte)
					{
						// The two mismatch checks exclude each other through the objector test, so
						// at most one warning is added under the same key and Add cannot collide.
						if (esp.Einspruchsfuehrer == eEinspruchsBeteiligte.FINANZAMT && CheckPrivateSteuer(esp.Verwaltungsakt))
						{
							dctErrors.Add((int)FieldCodes.VERWALTUNGSAKT, "WARNING:Der gewählte Einspruchsführer passt nicht zum gewählten Verwaltungsakt. Bitte überprüfen Sie die Auswahl.");
						}

						if (esp.Einspruchsfuehrer != eEinspruchsBeteiligte.FINANZAMT && CheckUnternehmensSteuer(esp.Verwaltungsakt))
						{
							dctErrors.Add((int)FieldCodes.VERWALTUNGSAKT, "WARNING:Der gewählte Einspruchsführer passt nicht zum gewählten Verwaltungsakt. Bitte überprüfen Sie die Auswahl.");
						}
					}
					// bFieldOk becomes true as soon as any one of act, period, year, identifier or
					// tax office is given, so full validation can still run with other fields
					// missing.
					bFieldOk = true;
				}

				// ist Stichtag bzw Zeitraum und Veranlagungsjahr angegebn?
				if (esp.Verwaltungsakt != eEinspruchType.Jahresgewinnbescheid && esp.Verwaltungsakt != eEinspruchType.Jahresgewinnbescheid_Erhoehung)
				{
					if (esp.Verwaltungsakt != eEinspruchType.BescheidUeberSonstigeVerwaltungsakte)
					{
						// Period and year are checked only for acts other than annual profit
						// notices and other administrative acts.
						if (IstZeitraumRelevant(esp.Verwaltungsakt))
						{
							if (esp.Zeitraum == null)
							{
								dctErrors.Add((int)FieldCodes.ZEITRAUM, "Auswahl des Zeitraums ist erforderlich.");
							}
							else
								bFieldOk = true;
						}

						if (IstVeranlagungsjahrRelevant(esp.Verwaltungsakt))
						{
							if (esp.Veranlagungsjahr == 0)
							{
								dctErrors.Add((int)FieldCodes.VERANLAGUNGSJAHR, "Die Eingabe des Veranlagungsjahrs ist erforderlich.");
							}
							else
								bFieldOk = true;
						}
					}
				}
				else
				{
					// Annual profit notices need a cut-off date instead of year and period.
					if (esp.Stichdatum == null)
					{
						dctErrors.Add((int)FieldCodes.STICHTAG, "Die Angabe des Stichtags ist erforderlich.");
					}
				}

				// Bescheiddatum prüfen
				if (esp.Bescheiddatum == null)
				{
					dctErrors.Add((int)FieldCodes.BESCHEIDDATUM, "Die Angabe des Bescheiddatums ist erforderlich.");
				}

				// Finanzamt und Steuernummer prüfen
				if (string.IsNullOrWhiteSpace(esp.Steuernummer))
				{
					if (esp.Aktenzeichentyp == eEinspruchsAktenzeichentyp.Steuernummer)
					{
						dctErrors.Add((int)FieldCodes.STEUERNUMMER, "Die Angabe der Steuernummer ist erforderlich.");
					}
					else if (esp.Aktenzeichentyp == eEinspruchsAktenzeichentyp.EinheitswertAktenzeichen)
					{
						dctErrors.Add((int)FieldCodes.EINHEITSWERTAKTENZEICHEN, "Die Angabe des Einheitswertaktenzeichen ist erforderlich.");
					}
					else
					{
						dctErrors.Add((int)FieldCodes.BEDARFSBEWERTUNGSAKTENZEICHEN, "Die Angabe des Bedarfsbewertungsaktenzeichen ist erforderlich.");
					}
				}
				else
					bFieldOk = true;

				// A blank tax office is an error, and a filled one also enables full validation.
				if (string.IsNullOrWhiteSpace(esp.Finanzamt))
				{
					dctErrors.Add((int)FieldCodes.FINANZAMT, "Die Angabe des Finanzamts ist erforderlich.");
				}
				else
					bFieldOk = true;

				// Mindestens eine Begründung angegeben
				if (esp.Begruendungen.Count == 0)
				{
					dctErrors.Add((int)FieldCodes.BEGRUENDUNG, "Mindestens eine Begründung muss angegeben werden.");
				}

				// Full validation uses the same office and library lock as the UI calls.
				if(bFieldOk)
				{

					/// ermittle weitere Validationsfehler (zb. auch Fehler bescheid.dat)
					List<Tuple<int, int, string>> eErrorList = new List<Tuple<int, int, string>>();
					// Only a result of -1 maps the validator messages; other results ignore the
					// list.
					if (ValidateElsterAuftrag(esp, eErrorList, false) == -1)
					{
						foreach (var entry in eErrorList)
						{
							int fieldCode = -1;
							// Entries whose second value is 0 are skipped; the others have "\r\n"
							// reduced to "\n" and are split at the first tab into message and
							// field description.
							if (entry.Item2 != 0)
							{
								// Texte für Unknown splitten
								string dispMsg = entry.Item3.Replace("\r\n", "\n");
								string fieldDescr = String.Empty;

								// Meldung und Feldbeschreibung sind durch '\t' getrennt
								string[] parts = dispMsg.Split('\t');
								if (parts.Length > 1)
								{
									dispMsg = parts[0];
									fieldDescr = parts[1];
								}

								dispMsg = ExtractFieldname(dispMsg, fieldDescr, esp, out fieldCode);
								// The indexer overwrites earlier messages for the same code, so
								// later validator entries replace earlier ones and fill-in checks
								// from above.
								dctErrors[fieldCode] = dispMsg;
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				ctxt._errors.Add(-100, String.Format("Ausnahme aufgetreten: {0}", ex.Message));
			}

			return ctxt;
		}

		private void DisplayResults(CheckContext ctxt)
		{
			// Runs on the UI synchronization context and sends the whole error map to the dialog.
			var eArgs = new eEinspruchEventSpecificArgs<Dictionary<int, string>>(eEinspruchEventArgs.EventType._SETSTOPICONS, ctxt._errors);
			_eEinspruchDlg.DeclareEvent(null, eArgs);

			// beseitigen der im AssyncMethodAufruf erzeugten Arbeitskopie des Einspruch
			ctxt._checkInstance.Dispose();

			// ggfs. beginne nächste Abarbeitung, falls letzter und Queue nicht leer ist
			if (Interlocked.Decrement(ref _numPendingCheckRequests) > 0)
			{
				IeEinspruch esp = null;
				// Example: with three requests the counter goes 3, 2, 1, 0 as checks finish, each
				// step starting the next queued copy; if CanClose emptied the queue, the counter
				// is reset to 0 instead.
				if (_pendingQueue.TryDequeue(out esp))
				{
					var ctxt2 = new CheckContext(esp);

					// chaining of tasks
					// note that "CheckRequest" is starting on a thread pool thread
					// pass current TaskScheduler, formerlly on gui thread
					var scheduler = TaskScheduler.FromCurrentSynchronizationContext();
					Task.Factory.StartNew(a => CheckRequest(ctxt2), ctxt2)
								.ContinueWith(task => DisplayResults(task.Result),
												scheduler);
				}
				else
					Interlocked.Exchange(ref _numPendingCheckRequests, 0);
			}
		}

		/// <summary>
		/// ermittle aus der übergebeben Meldung die Codierung für das Feld,
		/// in dem der Fehler besteht sowie die betroffenen Elemente aus dem eigentlichen Einspruch, die sich das ergibt
		/// </summary>
		/// <param name="msg">Einspruch-Validierungs-Meldung</param>
		/// <param name="fieldDescrIn">Feldbeschreibung (i.d.R in Richtung Schnittstellenbeschreibung)</param>
		/// <param name="esp">original Einspruch</param>
		/// <param name="fieldCode">zu bestimmencodierung des betroffenen Containerfeldes</param>
		/// <returns>Meldung zur Anzeige</returns>
		public string ExtractFieldname(string msg, string fieldDescrIn, IeEinspruch esp, out int fieldCode)
		{
			// Stays -1 when no field can be identified.
			fieldCode = -1;
			String retVals = String.Empty;

			// Flagfür weitere Messages
			bool bMsgExtended = false;

			// sammelfeld für gefundene Ergebnisse
			List<string> tempList = new List<string>();
			// Collected field names are used both to rebuild the message and for the hint added by
			// AppendErrorMessage.
			List<string> theFields = new List<string>();

			// Feldbeschreibung als Pfad aufbereiten
			string strIterPat = "/" + fieldDescrIn.Replace('_', '/');

			// kleine Hilfsfunktion
			String strAux = RepairFieldSeparator(msg);
			// This is a character class, so the split happens at every single ( ' $ ) or |:
			// "ERROR: '$/A/B$' falsch" yields "ERROR: ", "", "/A/B", "", " falsch".
			String strPat = @"[('\$)|(\$')]";

			// 1. wird überhaupt ein Statement geliefert ?
			string[] words = Regex.Split(strAux, strPat, RegexOptions.IgnorePatternWhitespace);
			// Field paths in the message start with '/' after the split; all other pieces are
			// ordinary text.
			if (words.Length > 0)
			{
				tempList.Clear();

				// 2.1 jetzt alle extrahierten Felder setzen a la '/Einspruchsfuehrer' oder '/Ehegatte[2]'
				for (int k = 0; k < words.Length; k++)
				{
					// Empty pieces come from adjacent separator characters and are ignored.
					if (!String.IsNullOrEmpty(words[k]))
					{
						// Wert gefunden für Feld: '/xxxxxxxxxxxxxxxxx'
						if (words[k][0] == '/')
							tempList.Add(words[k]);
					}
				}
			}

			// 2.2 falls noch kein Wert in der Liste exisitert, die übergebene Feldbeschreibung eintragen
			if (tempList.Count == 0)
			{
				// The fallback path comes from the field description with underscores turned into
				// slashes, so "Einspruchsfuehrer_Name" becomes "/Einspruchsfuehrer/Name".
				if (!String.IsNullOrEmpty(strIterPat))
					tempList.Add(strIterPat);
			}

			// 3.1 exisitieren ??
			if (tempList.Count > 0)
			{
				foreach(String test in tempList)
				{
					// 3.2 ermittle eventuell, ob von einem der zusammengesetzen Felder generell eine Exception ausgelöst wird
					if (fieldCode == -1)
					{
						// A general code is taken from the first path that produces one, and only
						// it marks the message for the extended hint.
						fieldCode = RetrieveGeneralFieldCode(test);
						bMsgExtended = (fieldCode != -1);
					}

					// 3.3 hole el. Basis-Feldnamen a la 'Einspruchsfuehrer' oder 'Ehegatte'
					strPat = "\\/\\w+(\\[\\d+\\]){0,1}$";
					// The pattern matches the last path segment with an optional index:
					// "/Einspruchsfuehrer[2]/Name" yields "/Name" and "/Ehegatte[2]" yields
					// "/Ehegatte[2]".
					var matches = Regex.Match(test, strPat);
					while (matches.Success)
					{
						String subset = String.Empty;
						if (matches.Groups.Count > 0)
						{
							subset = matches.Groups[0].Value;

							/// 3.3.a extrahiere daraus "basisfeld" bzw. "basisfeld[i]" (1.Matched)
							int ndx = subset.IndexOf('[');
							// The leading slash and any index are cut off, so "/Ehegatte[2]"
							// becomes "Ehegatte" and "/Name" becomes "Name".
							if (ndx == -1)
								ndx = subset.IndexOf('$');
							if (ndx != -1)
								subset = subset.Substring(1, ndx-1);
							else
								subset = subset.Substring(1);
							// VaId is renamed so RetrieveFieldCode maps it to VERWALTUNGSAKT.
							if (subset == "VaId")
								subset = "Verwaltungsakt";

							theFields.Add(subset);

							/// 3.3.b bestimme die Basis-codierung von "basisfeld"
							if (fieldCode == -1)
							{
								// A specific code is used only when no general code was found.
								fieldCode = RetrieveFieldCode(subset);
							}
						}
						matches = matches.NextMatch();
					}
				}

				// werden Felder für die Änderung generiert ?
				if (theFields.Count > 0)
				{
					// 3.4 Meldung mit den ermittelten Feldnamen zusammenbauen
					int indFeld = 0;
					// Each path piece is replaced by the next collected field name, and the last
					// name is repeated once they run out; quotes, $ markers and empty pieces drop
					// out, so the earlier example becomes "ERROR: B falsch".
					if (words.Length > 0)
					{
						StringBuilder strBldRes = new StringBuilder();

						for (int k = 0; k < words.Length; k++)
						{
							// nix neues generieren falls ein Leerzeug drinn steht
							if (!String.IsNullOrEmpty(words[k]))
							{
								// extrahierter Text enthält '/XXX' => ersetze es durch Feldinhalt
								if (words[k][0] == '/')
								{
									strBldRes.Append(theFields[indFeld++]);
									if (indFeld == theFields.Count)
										indFeld--;
								}
								else
								{
									strBldRes.Append(words[k]);
								}
							}
						}
						retVals = strBldRes.ToString();
					}
				}
			}
			else
			{
				// Builds an alternation of whole words, VaId first and then every map key, and
				// uses the first match in the message.
				StringBuilder strBldExp = new StringBuilder(@"\bVaId\b");
				AppendFieldList(strBldExp);

				// je specifischer der Ausdruck, desto aufwendiger wird ppf das Matching
				Match matches2 = Regex.Match(strAux, strBldExp.ToString());
				if (matches2.Success && matches2.Groups.Count > 0)
				{
					var subset = matches2.Groups[0].Value;
					if (subset == "VaId")
						subset = "Verwaltungsakt";
					theFields.Add(subset);

					fieldCode = RetrieveFieldCode(subset);
				}
			}

			// If nothing was rebuilt, the repaired message is returned unchanged.
			if (String.IsNullOrEmpty(retVals))
				retVals = strAux;

			// falls Code bestimmt, kann eine entsprechende  Spezial-Meldung generiert
			// werden, die allgemein auch für jeden verwendbar ist, der die showResults()
			// Implementierung mit den Tabait-Meldungen Code verwendet
			if(bMsgExtended)
			{ 
				// The hint is added only when a general participant code was found.
				retVals = AppendErrorMessage(retVals, esp, theFields, fieldCode);
			}

			return retVals;
		}

		/// <summary>
		/// ERROR: $/ESt_Einkommensteuererklaerung/ESt_Anlagen/ESt_1A/Allgemeine_Angaben/ESt_Identifikation/Religionsgemeinschaft$ ist nicht korrekt ausgefüllt.
		/// In:    ERROR: $/Einspruchsfuehrer[1]/Bezeichnung$ ist nicht korrekt ausgefüllt.
		/// In:    ERROR: $/EinspruchsfuehrerEhegatte[2]/Bezeichnung$ ist nicht korrekt ausgefüllt.
		/// Out:   ERROR: Einspruchsfuehrer Vorname ist nicht korrekt ausgefüllt.
		/// </summary>
		/// <param name="msg"></param>
		/// <returns></returns>
		private String RepairFieldSeparator(string msg)
		{
			String theNewString = String.Empty;

			// 1. erstmal $/ suchen und den nachfolgenden taggen
			int indexStart = msg.IndexOf("$/");
			// Only the first "$/" is quoted, and only when it is not at position 0 and not already
			// preceded by a quote.
			if (indexStart > 0)
			{
				if (msg[indexStart-1] != '\'')
				{
					// Without a closing '$' the message stays unchanged.
					int indexEnd = msg.IndexOf('$', indexStart + 2);
					if(indexEnd > indexStart)
					{
						// Example: "ERROR: $/A/B$ falsch" becomes "ERROR: '$/A/B$' falsch", which
						// ExtractFieldname then splits.
						theNewString = msg.Substring(0, indexStart) + "'" + msg.Substring(indexStart, indexEnd-indexStart+1) + "'" + msg.Substring(indexEnd+1);
					}
				}
			}

			// 2. falls nichts ersetzt wurde, die Meldung unverändert übernehmen
			if (String.IsNullOrEmpty(theNewString))
			{
				theNewString = msg;
			}

			return theNewString;
		}

		protected virtual void AppendFieldList(StringBuilder fieldList)
		{
			// Appends "|\bKey\b" for each map key, in the dictionary's enumeration order.
			foreach (String key in eEinspruchBO._dctFieldMap.Keys)
			{
				fieldList.AppendFormat(@"|\b{0}\b", key);
			}
		}

		protected virtual int RetrieveGeneralFieldCode(string fieldDescr)
		{
			// /Einspruchsfuehrer
			string strPattern = @"/Einspruchsfuehrer(\[1\]){0,1}/\w+";
			// The patterns are not anchored, so a path matches wherever the segment occurs;
			// "/Einspruchsfuehrer/Name" and "/Einspruchsfuehrer[1]/Name" give EINSPRUCHSFUEHRER.
			if (Regex.IsMatch(fieldDescr, strPattern))
				return (int)FieldCodes.EINSPRUCHSFUEHRER;

			// /Einspruchsfuehrer[2]
			strPattern = @"/Einspruchsfuehrer\[2\]/\w+";
			// The index [2] does not match the first pattern, so the second objector element, the
			// spouse block, is reported as EHEGATTE.
			if (Regex.IsMatch(fieldDescr, strPattern))
				return (int)FieldCodes.EHEGATTE;

			// /Empfangsbevollmaechtigter
			strPattern = @"/Empfangsbevollmaechtigter(\[\d+\]){0,1}/\w+";
			// An authorised recipient with any index or none maps to one code.
			if (Regex.IsMatch(fieldDescr, strPattern))
				return (int)FieldCodes.EMPFANGSBEVOLLMAECHTIGTEN;

			return -1;
		}

		protected virtual int RetrieveFieldCode(string fieldname)
		{
			int result = -1;
			FieldCodes testCode;
			// The lookup is case-sensitive; unknown names give -1.
			if (_dctFieldMap.TryGetValue(fieldname, out testCode))
			{
				result = (int)testCode;
			}
			return result;
		}

		protected virtual string AppendErrorMessage(String msgIn, IeEinspruch esp, List<String> fieldnames, int fldCode)
		{
			// StringBuilder für den Rückgabewert
			StringBuilder str = new StringBuilder(msgIn);

			// A null objection leaves the message unchanged.
			if (esp != null)
			{
				// veranlagte Person im Block herausfinden
				if (fldCode == (int)FieldCodes.EHEGATTE)
				{
					// Problems in the spouse block point to the spouse's master data.
					str.Append("\nBitte überprüfen Sie die Stammdaten beim Ehegatten des Mandanten");
				}
				else
				{
					// For EINSPRUCHSFUEHRER the objector type decides the hint; any other code
					// uses the authorised recipient type.
					eEinspruchsBeteiligte enSteuern = (fldCode == (int)FieldCodes.EINSPRUCHSFUEHRER) ?
															esp.Einspruchsfuehrer :
															esp.Emfangsbevollmaechtigter;

					// allg. Meldung -> Kanzlei ist immer nur ein Auftraggeber in einem Einspruch
					if (enSteuern == eEinspruchsBeteiligte.KANZLEI)
					{
						// An office participant points to the office's master data.
						str.Append("\nBitte überprüfen Sie die Stammdaten der Kanzlei");
					}
					// bei GbV: im WarpWin- Code ist Ehegatte zugleich Einspruchsbeteiligter => gleiche Info-Meldung
					else if (enSteuern == eEinspruchsBeteiligte.EHEGATTE)
					{
						str.Append("\nBitte überprüfen Sie die Stammdaten beim Ehegatten des Mandanten");
					}
					else
					{
						str.Append("\nBitte überprüfen Sie die Stammdaten des Mandanten");
					}
				}

				// ermittle Felder der Nachricht
				if (fieldnames.Count > 0)
				{
					int locIdx = 0;
					foreach (String fieldname in fieldnames)
					{
						// Example: field names Name and Ort append " in Bezug auf Name, Ort"
						// before the closing period.
						if (locIdx++ == 0)
							str.AppendFormat(" in Bezug auf {0}", fieldname);
						else
							str.AppendFormat(", {0}", fieldname);
					}
				}
				str.Append(".");
			}
			return str.ToString();
		}
	}
}
