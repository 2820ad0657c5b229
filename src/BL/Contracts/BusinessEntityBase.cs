/*
 * Abstract base that gives entities an auto-incremented integer primary key, ID, as marked by
 * SQLite attributes.
 */
using DoorAndroid.DL;
using DoorAndroid.DL.SQLite;
using SQLite;
namespace DoorAndroid.BL.Contracts
{
    public abstract class BusinessEntityBase : IBusinessEntity
    {
        public BusinessEntityBase ()
        {
        }

        [PrimaryKey]
        [AutoIncrement]
        public int ID { get; set; }
    }
}
