/*
 * Account record keyed by the last five characters of its portfolio string. It has a shared
 * comparer that orders accounts by portfolio. The static constructor creates the comparer, but it
 * sits in a public static field, so any code can replace it.
 */
using System;
using System.Collections.Generic;

namespace PelteTra
{
    public class UserAccount
    {
        private String _no;
        private String _name;
        private String _portfolio;
        private String _exchange;
        private String _edpId;

        private int _status;

        /// <summary>
        /// portfolio must be non-null and at least five characters long, or Substring throws. A
        /// portfolio of ABC12345 gives 12345.
        /// </summary>
        public String key
        {
            get
            {
                return this._portfolio.Substring(this._portfolio.Length - 5, 5);
            }
        }
        /// <summary>
        /// Same rule as key, applied to a raw string, so a key built from a string matches the key
        /// of an account holding it.
        /// </summary>
        public static string GetKey(string keyPortfolio)
        {
            return keyPortfolio.Substring(keyPortfolio.Length - 5, 5);
        }
        public String no
        {
            get { return _no; }
            set { _no = value; }
        }
        public String name
        {
            get { return _name; }
            set { _name = value; }
        }
        public String portfolio
        {
            get { return _portfolio; }
            set { _portfolio = value; }
        }
        public String exchange
        {
            get { return _exchange; }
            set { _exchange = value; }
        }
        public String edpId
        {
            get { return _edpId; }
            set { _edpId = value; }
        }
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }

        public static IComparer<UserAccount> Comparer;

        public struct UAC : IComparer<UserAccount>
        {
            /// <summary>
            /// Uses the culture-sensitive String.CompareTo. A null x or a null x.portfolio throws.
            /// </summary>
            public int Compare(UserAccount x, UserAccount y)
            {
                return x.portfolio.CompareTo(y.portfolio);
            }
        }

        static UserAccount()
        {
            Comparer = new UAC();
        }
    }
}
