/*
 * Key/content pair stored as a SQLite row with its own auto-incremented ID; KEY is the string that
 * OptionDatabase.GetItem matches on.
 */
using DoorAndroid.DL;
using DoorAndroid.DL.SQLite;
using SQLite;
using DoorAndroid.BL.Contracts;
namespace DoorAndroid.BL
{
    public class Option:IBusinessEntity,IOptionEntity
    {
        public Option()
        {
        }

        [PrimaryKey]
        [AutoIncrement]
        public int ID { get; set; }

        public string KEY { get; set; }

        public string Content { get; set; }
    }
}
