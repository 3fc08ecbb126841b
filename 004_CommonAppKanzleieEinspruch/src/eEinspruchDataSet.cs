/*
 * Typed DataSet built by hand: the constructor registers three tables, each a TypedTable subclass
 * that declares its columns as name/type pairs and creates its own row class. As a result, NewRow,
 * the int indexer and the table accessors hand out typed objects instead of plain DataRow. Each
 * row class reads and writes its columns by name and unboxes the stored value, so a column's
 * declared type and its property's type must stay the same.
 */
using System;
using System.Data;

namespace Common.App.Kanzlei.eEinspruch
{
    /// <summary>
    /// Typed data set behind the overview grid (eEinspruchDataTable), the validation report
    /// (ErrorReportTable) and the tax office choice (SteuerNrFinanzamt).
    /// </summary>
    public partial class eEinspruchDataSet : DataSet
    {
        public eEinspruchDataSet()
        {
            // The accessors below find the tables by these same names. The collection's name
            // indexer returns null for an unknown name, so a renamed table makes its accessor
            // return null rather than throw.
            DataSetName = "eEinspruchDataSet";
            Tables.Add(new eEinspruchDataTableDataTable());
            Tables.Add(new ErrorReportTableDataTable());
            Tables.Add(new SteuerNrFinanzamtDataTable());
        }

        /// <summary>
        /// Returns the instance registered in the constructor; nothing is cached, and each call
        /// looks the table up by name again.
        /// </summary>
        public eEinspruchDataTableDataTable eEinspruchDataTable
        {
            get { return (eEinspruchDataTableDataTable)Tables["eEinspruchDataTable"]; }
        }

        public ErrorReportTableDataTable ErrorReportTable
        {
            get { return (ErrorReportTableDataTable)Tables["ErrorReportTable"]; }
        }

        public SteuerNrFinanzamtDataTable SteuerNrFinanzamt
        {
            get { return (SteuerNrFinanzamtDataTable)Tables["SteuerNrFinanzamt"]; }
        }

        /// <summary>
        /// Common part of the three tables: typed rows built by the table itself.
        /// </summary>
        public abstract class TypedTable<TRow> : DataTable where TRow : DataRow
        {
            /// <summary>
            /// columns alternates a column name and its Type, so its length must be even: an odd
            /// count makes columns[i + 1] throw, and a non-string name or non-Type entry throws
            /// InvalidCastException. For example, the three pairs of ErrorReportTable give i = 0,
            /// 2, 4 and the columns IsError, Text and Code in that order.
            /// </summary>
            protected TypedTable(string name, params object[] columns)
            {
                TableName = name;
                for (int i = 0; i < columns.Length; i += 2)
                {
                    Columns.Add((string)columns[i], (Type)columns[i + 1]);
                }
            }

            public TRow this[int index]
            {
                // The cast holds because the rows this table creates come from NewRowFromBuilder
                // as TRow.
                get { return (TRow)Rows[index]; }
            }

            protected override Type GetRowType()
            {
                // Reported to DataTable as the row type; it has to name the same class that the
                // subclass's NewRowFromBuilder returns.
                return typeof(TRow);
            }
        }

        public class eEinspruchDataTableDataTable : TypedTable<eEinspruchDataTableRow>
        {
            /// <summary>
            /// Twenty-five columns in this order. KanzleiId is uint, while EinspruchsNr, MandantNr
            /// and FristenkontollbuchNr are int, and the unboxing casts in eEinspruchDataTableRow
            /// depend on exactly these types.
            /// </summary>
            public eEinspruchDataTableDataTable() : base("eEinspruchDataTable",
                "EinspruchsNr", typeof(int), "MandantNr", typeof(int), "Einspruchsdatum", typeof(DateTime), "AdV", typeof(bool),
                "Status", typeof(string), "Verwaltungsakt", typeof(string), "Zeitraum", typeof(string), "Stichdatum", typeof(DateTime),
                "FristenkontollbuchNr", typeof(int), "Bescheiddatum", typeof(DateTime), "Projekt", typeof(string), "Finanzamt", typeof(string),
                "Steuernummer", typeof(string), "Fristende", typeof(DateTime), "Transferticket", typeof(string), "Notiz", typeof(bool),
                "VerbundeneEintraege", typeof(bool), "StatusInfo", typeof(string), "Mitarbeiter", typeof(string), "Hauptansprechpartner", typeof(string),
                "Einspruchsführer", typeof(string), "Empfangsbevollmächtiger", typeof(string), "KanzleiId", typeof(uint), "Kanzlei", typeof(string),
                "Standort", typeof(string))
            {
            }

            public eEinspruchDataTableRow NeweEinspruchDataTableRow()
            {
                // NewRow calls NewRowFromBuilder, so the cast cannot fail; the row stays detached
                // until it is added to Rows.
                return (eEinspruchDataTableRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // DataTable calls this for every new row, and the indexer and the
                // NeweEinspruchDataTableRow cast rely on the type it returns.
                return new eEinspruchDataTableRow(builder);
            }

            protected override DataTable CreateInstance()
            {
                // Clone and Copy obtain their new table from CreateInstance, so their result is
                // again of this typed class.
                return new eEinspruchDataTableDataTable();
            }
        }

        /// <summary>
        /// The constructor takes the DataRowBuilder that DataTable passes to NewRowFromBuilder.
        /// </summary>
        public class eEinspruchDataTableRow : DataRow
        {
            internal eEinspruchDataTableRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Each getter unboxes the stored value, so a DBNull value throws InvalidCastException;
            /// check IsNull first for columns without their own null helper.
            /// </summary>
            public int EinspruchsNr { get { return (int)this["EinspruchsNr"]; } set { this["EinspruchsNr"] = value; } }
            public int MandantNr { get { return (int)this["MandantNr"]; } set { this["MandantNr"] = value; } }
            public DateTime Einspruchsdatum { get { return (DateTime)this["Einspruchsdatum"]; } set { this["Einspruchsdatum"] = value; } }
            public bool AdV { get { return (bool)this["AdV"]; } set { this["AdV"] = value; } }
            public string Status { get { return (string)this["Status"]; } set { this["Status"] = value; } }
            public string Verwaltungsakt { get { return (string)this["Verwaltungsakt"]; } set { this["Verwaltungsakt"] = value; } }
            public string Zeitraum { get { return (string)this["Zeitraum"]; } set { this["Zeitraum"] = value; } }
            public DateTime Stichdatum { get { return (DateTime)this["Stichdatum"]; } set { this["Stichdatum"] = value; } }
            public int FristenkontollbuchNr { get { return (int)this["FristenkontollbuchNr"]; } set { this["FristenkontollbuchNr"] = value; } }
            public DateTime Bescheiddatum { get { return (DateTime)this["Bescheiddatum"]; } set { this["Bescheiddatum"] = value; } }
            public string Projekt { get { return (string)this["Projekt"]; } set { this["Projekt"] = value; } }
            public string Finanzamt { get { return (string)this["Finanzamt"]; } set { this["Finanzamt"] = value; } }
            public string Steuernummer { get { return (string)this["Steuernummer"]; } set { this["Steuernummer"] = value; } }
            public DateTime Fristende { get { return (DateTime)this["Fristende"]; } set { this["Fristende"] = value; } }
            public string Transferticket { get { return (string)this["Transferticket"]; } set { this["Transferticket"] = value; } }
            public bool Notiz { get { return (bool)this["Notiz"]; } set { this["Notiz"] = value; } }
            public bool VerbundeneEintraege { get { return (bool)this["VerbundeneEintraege"]; } set { this["VerbundeneEintraege"] = value; } }
            public string StatusInfo { get { return (string)this["StatusInfo"]; } set { this["StatusInfo"] = value; } }
            public string Mitarbeiter { get { return (string)this["Mitarbeiter"]; } set { this["Mitarbeiter"] = value; } }
            public string Hauptansprechpartner { get { return (string)this["Hauptansprechpartner"]; } set { this["Hauptansprechpartner"] = value; } }
            public string Einspruchsführer { get { return (string)this["Einspruchsführer"]; } set { this["Einspruchsführer"] = value; } }
            public string Empfangsbevollmächtiger { get { return (string)this["Empfangsbevollmächtiger"]; } set { this["Empfangsbevollmächtiger"] = value; } }
            /// <summary>
            /// The column is declared as uint, which this unboxing cast requires; changing either
            /// type alone makes the getter throw.
            /// </summary>
            public uint KanzleiId { get { return (uint)this["KanzleiId"]; } set { this["KanzleiId"] = value; } }
            public string Kanzlei { get { return (string)this["Kanzlei"]; } set { this["Kanzlei"] = value; } }
            public string Standort { get { return (string)this["Standort"]; } set { this["Standort"] = value; } }

            public bool IsEinspruchsNrNull()
            {
                // Call this before reading EinspruchsNr when a row may have no number yet; the
                // other columns have no such helper.
                return IsNull("EinspruchsNr");
            }
        }

        public class ErrorReportTableDataTable : TypedTable<ErrorReportTableRow>
        {
            public ErrorReportTableDataTable() : base("ErrorReportTable", "IsError", typeof(bool), "Text", typeof(string), "Code", typeof(int))
            {
            }

            public ErrorReportTableRow NewErrorReportTableRow()
            {
                return (ErrorReportTableRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ErrorReportTableRow(builder);
            }

            protected override DataTable CreateInstance()
            {
                return new ErrorReportTableDataTable();
            }
        }

        public class ErrorReportTableRow : DataRow
        {
            internal ErrorReportTableRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// As in the other row classes, these casts throw on DBNull, and there is no null
            /// helper here.
            /// </summary>
            public bool IsError { get { return (bool)this["IsError"]; } set { this["IsError"] = value; } }
            public string Text { get { return (string)this["Text"]; } set { this["Text"] = value; } }
            public int Code { get { return (int)this["Code"]; } set { this["Code"] = value; } }
        }

        public class SteuerNrFinanzamtDataTable : TypedTable<SteuerNrFinanzamtRow>
        {
            /// <summary>
            /// All four columns are strings, FinanzamtsNr included, so a number keeps any leading
            /// zeros exactly as entered.
            /// </summary>
            public SteuerNrFinanzamtDataTable() : base("SteuerNrFinanzamt",
                "Steuerart", typeof(string), "Steuernummer", typeof(string), "FinanzamtsNr", typeof(string), "Finanzamtsname", typeof(string))
            {
            }

            public SteuerNrFinanzamtRow NewSteuerNrFinanzamtRow()
            {
                return (SteuerNrFinanzamtRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new SteuerNrFinanzamtRow(builder);
            }

            protected override DataTable CreateInstance()
            {
                return new SteuerNrFinanzamtDataTable();
            }
        }

        public class SteuerNrFinanzamtRow : DataRow
        {
            internal SteuerNrFinanzamtRow(DataRowBuilder builder) : base(builder) { }

            public string Steuerart { get { return (string)this["Steuerart"]; } set { this["Steuerart"] = value; } }
            public string Steuernummer { get { return (string)this["Steuernummer"]; } set { this["Steuernummer"] = value; } }
            public string FinanzamtsNr { get { return (string)this["FinanzamtsNr"]; } set { this["FinanzamtsNr"] = value; } }
            public string Finanzamtsname { get { return (string)this["Finanzamtsname"]; } set { this["Finanzamtsname"] = value; } }
        }
    }
}
