/*
 * Static helpers for the online server. Two of them turn session info and credentials into the
 * login text that OpenSession sends. The others locate a column's QueryFilter on a Query from the
 * web service and overwrite its type and values. All filter setters go through SearchQueryFilter,
 * so they throw for columns the query lacks.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using Dorrinex.Business.Global.Evvinor.EvvinorOnlineServer;

namespace Dorrinex.Business.Global.Evvinor
{
    public class OnlineServerHelper
    {
        /// <summary>
        /// Encrypts the login data
        /// </summary>
        public static string GetLoginData(SessionInfo SessionInfo, string Username, string Password)
        {
            // The plain text is "sessionId|user|password".
            string dataSperator = "|";
            string sessionId = SessionInfo.SessionId.ToString();
            string data = sessionId + dataSperator + Username + dataSperator + Password;

            RSACryptoServiceProvider rsaClient = new RSACryptoServiceProvider();
            // Loads the session's public key from its XML form.
            rsaClient.FromXmlString(SessionInfo.PublicKey);
            // false selects PKCS#1 v1.5 padding rather than OAEP. With a 1024-bit key, the UTF-8
            // text may be at most 117 bytes, and longer input makes Encrypt throw.
            return Convert.ToBase64String(rsaClient.Encrypt(Encoding.UTF8.GetBytes(data), false));
        }

        /// <summary>
        /// Builds the same "sessionId|user|password" text as GetLoginData but only Base64-encodes
        /// it.
        /// </summary>
        public static string GetLoginDataUncrypted(SessionInfo SessionInfo, string Username, string Password)
        {
            string dataSperator = "|";
            string sessionId = SessionInfo.SessionId.ToString();
            string data = sessionId + dataSperator + Username + dataSperator + Password;

            return Convert.ToBase64String((Encoding.UTF8.GetBytes(data)));
        }

        /// <summary>
        /// Search a query filter
        /// </summary>
        public static QueryFilter SearchQueryFilter(Query EvvinorQuery, string ColumnName)
        {
            // Column names are compared after ToUpper, so "seriesname" matches "SeriesName". The
            // first match wins.
            foreach (QueryFilter Filter in EvvinorQuery.QueryFilters)
            {
                if (Filter.ColumnName.ToUpper() == ColumnName.ToUpper())
                {
                    return Filter;
                }
            }
            // Thrown when no filter has the column, so callers never get null back.
            throw new ArgumentException("ColumnName");
        }

        /// <summary>
        /// Setzt den Filter auf NoConditon zurück.
        /// </summary>
        public static void ClearQueryFilter(Query EvvinorQuery, string ColumnName)
        {
            // Resets the filter to no condition and clears its values.
            QueryFilter Filter = SearchQueryFilter(EvvinorQuery, ColumnName);
            Filter.QueryType = QueryType.NoCondition;
            Filter.Values = null;
        }

        /// <summary>
        /// Sets a query filter
        /// </summary>
        public static void SetQueryFilter(Query EvvinorQuery, string ColumnName, QueryType QueryType, object value)
        {
            QueryFilter Filter = SearchQueryFilter(EvvinorQuery, ColumnName);

            // These four types are rejected with ArgumentException. Any other type is accepted
            // with a single value.
            switch (QueryType)
            {
                case QueryType.NoCondition:
                case QueryType.IgnoreColumn:
                case QueryType.InvertedBetween:
                case QueryType.InvertedPattern:
                    throw new ArgumentException("QueryType");
            }

            // The single value is sent as a one-element array.
            object[] values = { value };
            Filter.QueryType = QueryType;
            Filter.Values = values;
        }

        /// <summary>
        /// Sets the filter to Between, with the lower bound first and the upper bound second.
        /// </summary>
        public static void SetBetweenFilter(Query EvvinorQuery, string ColumnName, object LowerValue, object UpperValue)
        {
            QueryFilter Filter = SearchQueryFilter(EvvinorQuery, ColumnName);

            object[] values = { LowerValue, UpperValue };

            // Filter einstellen
            Filter.QueryType = QueryType.Between;
            Filter.Values = values;
        }

         /// <summary>
         /// The values array is assigned as given, null entries included. The method always returns
         /// true.
         /// </summary>
         public static bool SetMultiEqualFilter(Query OnlineQuery, string ColumnName, object[] values) 
        { 
            QueryFilter Filter = SearchQueryFilter(OnlineQuery, ColumnName); 
            Filter.QueryType = QueryType.MultiEqual;
            Filter.Values = values;
            return true;
        }

        /// <summary>
        /// Same as SetMultiEqualFilter but with MultiPattern. The method always returns true.
        /// </summary>
        public static bool SetMultiPatternFilter(Query OnlineQuery, string ColumnName, object[] values) 
        { 
            QueryFilter Filter = SearchQueryFilter(OnlineQuery, ColumnName); 
            Filter.QueryType = QueryType.MultiPattern;
            Filter.Values = values;
            return true;
        }
    }
}
