/*
 * Plain data holders: DistrictNode for a parent-linked place tree, and NewGroupData/NewData for
 * the titled groups and rows that ExpandableAuthAdapter draws.
 */
using System;
using System.Collections.Generic;

using Android.Content.Res;
using Android.Views;
using Android.Widget;
using Android.Text.Method;
using Android.Util;
using System.Json;

namespace DoorAndroid.Status
{
    public class DistrictNode
    {
        public int ID;
        public int ParentID;
        public string Name;
        public DistrictNode(int id, string name, int? parentid)
        {
            ID = id;
            Name = name;
            // A null parent id is stored as 0.
            ParentID = (parentid == null) ? 0 : (int)parentid;
        }
    }

    public class NewGroupData
    {
        public string Title { get; set; }
        public List<NewData> Datas { get; set; }
    }

    public class NewData
    {
        /// <summary>
        /// Each tuple is (label, shown child id, server node id); the adapter displays the first
        /// two, deletes by the third, and edits this list in place.
        /// </summary>
        public List<Tuple<string, string, string>> Children;

        public NewData()
        {
        }

        public NewData(string master_id, string content, string id, bool isMainID, List<Tuple<string,string,string>> children)
        {
            MasterID = master_id;
            ID = id;
            Name = content;
            Children = children;
            IsMainID = isMainID;
        }

        public string MasterID { get; set; }

        public string Name { get; set; }
        public string ID { get; set; }
        public bool IsMainID { get; set; }
    }
}
