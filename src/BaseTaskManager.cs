/*
 * Holds a lazily created singleton per manager type, each keeping a list of tasks. The community
 * manager finds and removes entries only when both the community id and the unit name match. The
 * progress service uses it to stop once every tracked unit is settled.
 */
using System.Collections.Generic;
using Android.App;

namespace DoorAndroid
{
    public abstract class BaseTaskManager<T> where T : new()
    {
        public List<BaseTask> Tasks;
        /// <summary>
        /// There is one field per closed generic type, so each derived manager gets its own
        /// instance, created on the first Instance read.
        /// </summary>
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }

        protected BaseTaskManager()
        {
            Tasks = new List<BaseTask>();
        }
        public void Add(BaseTask task)
        {
            Tasks.Add(task);
        }
        public int Count
        {
            get
            {
                return Tasks.Count;
            }
        }
        public void Clean()
        {
            Tasks.Clear();
            Tasks = new List<BaseTask>();
        }

    }

    public class CPTaskManager : BaseTaskManager<CPTaskManager>
    {
        public void RemoveAll(string communityId, string unitName)
        {
            // Both keys must match. Entries are read as CPTask, so any other BaseTask in the list
            // casts to null and the property access throws.
            Tasks.RemoveAll(itor => (itor as CPTask).CommunityID == communityId && (itor as CPTask).UnitName == unitName);
        }
        public bool Contains(string communityId, string unitName)
        {
            foreach (BaseTask t in Tasks)
            {
                // The loop stops at the first entry where both keys match.
                if ((t as CPTask).CommunityID == communityId && (t as CPTask).UnitName == unitName)
                {
                    return true;
                }
            }
            return false;
        }
    }

}
