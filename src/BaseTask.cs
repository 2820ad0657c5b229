/*
 * An empty abstract task base, and a task record holding a community id, a unit name and an update
 * time.
 */
using System;
namespace DoorAndroid
{
    public abstract class BaseTask
    {
        protected BaseTask()
        {

        }

    }

    public class CPTask : BaseTask
    {
        public string CommunityID;
        public string UnitName;
        public DateTime UpdateTime;
        public CPTask()
        {
        }
    }
}
