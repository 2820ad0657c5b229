/*
 * An exception hierarchy rooted in ApplicationException: FxException adds only message and
 * inner-exception constructors, AlertException derives from it, and each remaining class derives
 * from AlertException and takes a message alone. So a catch of AlertException handles the version,
 * user, mobile-check, registration and response cases together, and a catch of FxException handles
 * those and AlertException itself.
 */
using System;

namespace DoorAndroid
{
    public class FxException : ApplicationException
    {
        public FxException(string message) : base(message)
        {

        }

        public FxException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

    //ui level
    public class AlertException : FxException
    {
        public AlertException(string message) : base(message)
        {

        }

        public AlertException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

    public class VersionException : AlertException
    {
        public VersionException(string message) : base(message)
        {

        }
    }

    public class InvalidUserException : AlertException
    {
        public InvalidUserException(string message)
            : base(message)
        {

        }
    }

    public class CheckMobileException : AlertException
    {
        public CheckMobileException(string message)
            : base(message)
        {

        }
    }


    public class RegException : AlertException
    {
        public RegException(string message)
            : base(message)
        {

        }
    }

    public class ResponseException : AlertException
    {
        public ResponseException(string message)
            : base(message)
        {

        }
    }
}
