/*
 * Static pass-through from business code to OptionRepository for reading, saving and deleting
 * Option records. Each method forwards its argument unchanged and returns the repository's result.
 */
using System.Collections.Generic;
using DoorAndroid.DL;
using DoorAndroid.BL;
using DoorAndroid.DAL;
namespace DoorAndroid.BL.Managers
{
    public static class OptionManager
    {
        static OptionManager()
        {
        }

        public static Option GetOption(string key)
        {
            return OptionRepository.GetOption(key);
        }

        public static Option GetOption(int id)
        {
            return OptionRepository.GetOption(id);
        }

        public static IList<Option> GetOptions()
        {
            // The repository's sequence is copied into a new List, so callers who add or remove
            // items do not change the list the repository returned.
            return new List<Option>(OptionRepository.GetOption());
        }

        public static int SaveOption(Option item)
        {
            return OptionRepository.SaveOption(item);
        }

        public static int DeleteOption(int id)
        {
            return OptionRepository.DeleteOption(id);
        }
    }
}
