/*
 * SQLite connection that creates the Option table, if needed, when it opens and offers generic
 * CRUD helpers. Each helper runs under one lock.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using DoorAndroid.BL;
using DoorAndroid.BL.Contracts;
using DoorAndroid.DL.SQLite;
using SQLite;
namespace DoorAndroid.DL
{
    public class OptionDatabase:SQLiteConnection
    {
        public OptionDatabase(string path):base(path)
        {
            CreateTable<Option>();
        }

        #region Basic_CRUD
        /// <summary>
        /// The lock is static, so it is shared by every OptionDatabase instance and not just this
        /// connection.
        /// </summary>
        static object locker = new object ();
        
        public IEnumerable<T> GetItems<T>() where T : IBusinessEntity, new()
        {
            lock (locker){
                return	(from i in Table<T>() select i).ToList();
            }
        }
        
        public T GetItem<T>(string key) where T : IBusinessEntity,IOptionEntity, new()
        {
            lock (locker) {
                // FirstOrDefault gives default(T), which is null for Option, when no row has the
                // key; with duplicate keys the first row found is returned.
                return (from x in Table<T>() where x.KEY==key select x).FirstOrDefault();
            }
        }

        public T GetItem<T>(int id) where T : IBusinessEntity, new()
        {
            lock (locker) {
                return (from x in Table<T>() where x.ID == id select x).FirstOrDefault();
            }
        }
        
        public int SaveItem<T>(T item) where T : IBusinessEntity
        {
            lock (locker) {
                // An ID of 0 marks an item that was never stored, because AutoIncrement assigns
                // IDs from 1; an item with ID 5 updates row 5 and returns 5.
                if (item.ID != 0) {
                    Update(item);
                    return item.ID;
                } else {
                    // Insert returns the number of rows added, not the new ID; sqlite-net writes
                    // the generated ID back into item.ID.
                    return Insert(item);
                }
            }
        }
        
        public int DeleteItem<T>(int id) where T : IBusinessEntity, new()
        {
            lock (locker) {
                // Delete matches by primary key, so a blank item that carries only the ID is
                // enough; it returns the number of rows deleted, 0 if none matched.
                var itm = new T();
                itm.ID = id;
                return Delete(itm);
            }
        }
        #endregion
    }
}
