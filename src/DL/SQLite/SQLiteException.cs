/*
 * An exception that records which SQLite3.Result code caused it; instances come from the static
 * New factory, since the constructor is protected.
 */
using System;
using SQLite3 = SQLite.SQLite3;

namespace DoorAndroid.DL.SQLite
{
    public class SQLiteException : Exception
    {
        public SQLite3.Result Result { get; private set; }

        protected SQLiteException(SQLite3.Result r, string message)
            : base(message)
        {
            Result = r;
        }

        public static SQLiteException New(SQLite3.Result r, string message)
        {
            return new SQLiteException(r, message);
        }
    }
}
