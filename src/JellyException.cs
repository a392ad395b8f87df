/*
 * Exception that carries an integer error code beside its message. The parameterless constructor
 * leaves the code at 0 and the message at the base default.
 */
using System;

namespace PelteTra
{
    public class JellyException : Exception
    {
        private Int32 _errorCode;

        public JellyException(String msg, Int32 code)
            : base(msg)
        {
            this.errorCode = code;
        }

        public JellyException() : base()
        {
        }

        public Int32 errorCode
        {
            get { return _errorCode; }
            set { this._errorCode = value; }
        }
    }
}
