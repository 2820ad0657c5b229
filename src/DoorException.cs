/*
 * An exception carrying an integer error code, given either as a raw int or as an ERR value cast
 * to int, with an optional message.
 */
using System;

namespace DoorAndroid
{
    public class DoorException : Exception 
    {
        public virtual int _errorCode { get; set; }

        public DoorException(int ErrorCode)
        {
            this._errorCode = ErrorCode;
        }

        public DoorException(ERR ErrorCode)
        {
            this._errorCode = (int)ErrorCode;
        }

        public DoorException(ERR ErrorCode, string ErrorMessage)
            : base(ErrorMessage)
        {
            this._errorCode = (int)ErrorCode;
        }

        public DoorException(int ErrorCode, string ErrorMessage)
            : base(ErrorMessage)
        {
            this._errorCode = ErrorCode;
        }

        /// <summary>
        /// Read-only view of the same code that the settable, overridable _errorCode holds.
        /// </summary>
        public int ErrorCode {
            get
            {
                return _errorCode;
            }
        }
    }
}
