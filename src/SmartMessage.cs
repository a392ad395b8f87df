/*
 * Value type holding one message; ordering looks only at id, so sorting a list of them gives
 * ascending id order whatever their dates.
 */
using System;

namespace PelteTra
{
    public struct SmartMessage : IComparable<SmartMessage>
    {
        private Int64 _id;
        private DateTime _datetime;
        private String _sender;
        private String _title;
        private String _body;

        public Int64 id
        {
            get { return _id; }
            set { _id = value; }
        }
        public DateTime datetime
        {
            get { return _datetime; }
            set { _datetime = value; }
        }
        public String sender
        {
            get { return _sender; }
            set { _sender = value; }
        }
        public String title
        {
            get { return _title; }
            set { _title = value; }
        }
        public String body
        {
            get { return _body; }
            set { _body = value; }
        }

        /// <summary>
        /// Equal ids compare as 0 even when other fields differ, and List.Sort is unstable, so such
        /// messages keep no defined relative order.
        /// </summary>
        public Int32 CompareTo(SmartMessage other)
        {
            return this._id.CompareTo(other._id);
        }
    }
}
