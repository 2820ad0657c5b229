/*
 * Holds one shared OptionDatabase, opened on a file in the personal folder when the class is first
 * used, and exposes static Option reads and writes that forward to it. The static constructor
 * builds the single instance, and that instance's constructor sets the static path and opens the
 * connection. Every static method then reaches the database through that instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DoorAndroid.BL;
using DoorAndroid.BL.Managers;
using DoorAndroid.BL.Contracts;
using DoorAndroid.DL;
using Environment = System.Environment;
namespace DoorAndroid.DAL
{
    public class OptionRepository 
    {
        OptionDatabase db;
        protected static string dbLocation;
        protected static OptionRepository me;

        static OptionRepository ()
        {
            me = new OptionRepository();
        }

        protected OptionRepository()
        {
            // set the db location
            dbLocation = DatabaseFilePath;
            db = new OptionDatabase(dbLocation);
        }

        public static string DatabaseFilePath
        {
            get
            {
                // The path is recomputed on each read, but with a fixed file name it gives the
                // same path every time.
                var sqliteFilename = "OptionDB.db3";

                // Android version
                var libraryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                var path = Path.Combine (libraryPath, sqliteFilename);
                return path;

            }
        }
        #region Option
        public static Option GetOption(string key)
        {
            return me.db.GetItem<Option>(key);
        }

        public static Option GetOption(int id)
        {
            return me.db.GetItem<Option>(id);
        }

        public static IEnumerable<Option> GetOption()
        {
            return me.db.GetItems<Option>();
        }

        /// <summary>
        /// Returns the item's ID for an existing item, or Insert's result for a new one, as
        /// OptionDatabase.SaveItem decides.
        /// </summary>
        public static int SaveOption(Option item)
        {
            return me.db.SaveItem<Option>(item);
        }

        public static int DeleteOption(int id)
        {
            return me.db.DeleteItem<Option>(id);
        }


        #endregion

    }
}
