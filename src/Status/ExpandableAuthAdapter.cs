/*
 * Feeds an ExpandableListView whose groups are NewGroupData titles and whose children are NewData
 * rows. For a row marked as a main ID, GetChildView rebuilds one sub-row per Children tuple with a
 * delete button, and wires the add button to an asynchronous ADDCHILD request that appends both a
 * tuple and a sub-row on success. Deletion goes through a password dialog and a blocking
 * DELETECHILD request on a worker thread, and only a successful reply removes the sub-row and its
 * tuple. SetRestApiInfo must be called before either action, since both send its credentials.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Util;
using System.Json;
using DoorAndroid.Config;

namespace DoorAndroid.Status
{
        public class ExpandableAuthAdapter : BaseExpandableListAdapter
        {
            /// <summary>
            /// Used for inflating layouts, building views, dialogs and toasts, and for posting work
            /// to the UI thread.
            /// </summary>
            private readonly Activity _context;
            /// <summary>
            /// Held by reference, so adding or deleting a child edits the caller's NewData.Children
            /// lists directly and later rebinds show the change.
            /// </summary>
            private readonly List<NewGroupData> _produce;
            private List<Tuple<string, string, string>> _deleteList = new List<Tuple<string, string, string>>();
            /// <summary>
            /// Remembers the handler last attached to each add button; because the list hands back
            /// recycled views, the old handler is detached before a new one is added, otherwise one
            /// tap would fire an add request per past binding.
            /// </summary>
            private Dictionary<Button, EventHandler> _addClicks = new Dictionary<Button, EventHandler>();
            private string _username;
            /// <summary>
            /// Compared with the text typed into the delete dialog as well as sent with each
            /// request; null until SetRestApiInfo runs.
            /// </summary>
            private string _password;

            /// <summary>
            /// One timestamp shared by every add button and passed by reference to
            /// fxUtil.IsLongPress; it starts at construction time.
            /// </summary>
            private DateTime old_datetime;

            public ExpandableAuthAdapter(Activity context, List<NewGroupData> produce)
            {
                _context = context;
                _produce = produce;
                old_datetime = DateTime.Now;
            }

            public void SetRestApiInfo(string username, string password)
            {
                _username = username;
                _password = password;
            }

            public override bool HasStableIds
            {
                // Ids are positions for groups and 0 for every child, so they cannot stay stable
                // across data changes.
                get { return false; }
            }

            public override long GetGroupId(int groupPosition)
            {
                return groupPosition;
            }

            public override int GroupCount
            {
                get { return _produce.Count; }
            }

            public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
            {
                var view = convertView;
                if (view == null)
                {
                    // Inflated without a parent, and only when no recycled view is supplied.
                    view = _context.LayoutInflater.Inflate(Resource.Layout.ExpandAuthGroupItemLayout, null);
                }
                // Read directly from _produce because GetGroup returns null.
                var item = _produce[groupPosition];

                TextView tView = view.FindViewById<TextView>(Resource.Id.txt_group_content);
                tView.Text = item.Title;
                return view;
            }

            public override Java.Lang.Object GetGroup(int groupPosition)
            {
                return null;
            }

            public override long GetChildId(int groupPosition, int childPosition)
            {
                return 0;
            }

            public override int GetChildrenCount(int groupPosition)
            {
                var g_item = _produce[groupPosition];
                // Datas must be non-null for every group, or counting children throws.
                return g_item.Datas.Count;
            }

            /// <summary>
            /// Blocks until the DELETECHILD POST returns, so it is only called from the worker
            /// thread started in deletedButton_clickEvent.
            /// </summary>
            private bool deleteChild(string id)
            {
                string resp = fxUtil.DoRestful(_username, _password,
                    API.DELETECHILD, new Dictionary<string, string>() { { "id", id } },
                    RestSharp.Method.POST, 30500);
                // An empty or null reply counts as failure; the toast is posted to the UI thread
                // because this runs on a worker thread.
                if (string.IsNullOrEmpty(resp))
                {
                    _context.RunOnUiThread(() =>
                        {
                            Toast.MakeText(_context, "删除" + id + "失败!", ToastLength.Short).Show();
                        });
                    return false;
                }

                try
                {
                    var jResp = fxUtil.ParseResponseStr(resp);
                    return (bool)jResp["success"];
                }
                catch (SystemException e)
                {
                    Log.Warn("DeletedChild", "Error:" + e.Message);
                    return false;
                }
            }

            /// <summary>
            /// Asks for the login password before deleting; the request is made only when the typed
            /// text equals _password, and afterAction runs on the UI thread only after the server
            /// reports success. Cancelling does nothing.
            /// </summary>
            private void deletedButton_clickEvent(string id, Action afterAction)
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(_context);

                alert.SetTitle("删除子ID权限");
                alert.SetMessage("为保障您的安全， 删除子ID前请输入您的登录密码");

                // Set an EditText view to get user input 
                EditText input = new EditText(_context);
                // The password variation masks the typed characters.
                input.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;
                alert.SetView(input);

                alert.SetPositiveButton("确定", (senderAlert, args) =>
                {
                    {
                        var value = input.Text;
                        if (_password == value)
                        {
                            // deleteChild waits for the server, so it runs off the UI thread.
                            new System.Threading.Thread(() =>
                            {
                                if (deleteChild(id))
                                {
                                    // afterAction comes from GetChildView and removes the sub-row
                                    // and its tuple.
                                    _context.RunOnUiThread(afterAction);
                                }
                                else
                                {
                                    _context.RunOnUiThread(() =>
                                    {
                                        Toast.MakeText(_context, "删除失败", ToastLength.Short).Show();
                                    });
                                }
                            }).Start();
                        }
                        else
                        {
                            // The click already runs on the UI thread, so this toast shows at
                            // once.
                            _context.RunOnUiThread(() =>
                                {
                                    Toast.MakeText(_context, "密码错误", ToastLength.Short).Show();
                                });
                        }
                    }
                });

                alert.SetNegativeButton("取消", (senderAlert, args) =>
                {
                    return;
                });

                alert.Show();
            }

            /// <summary>
            /// Binds a NewData row into a possibly recycled view: name and master id are always
            /// set, while the new-id image, the add button and the sub-rows appear only for main
            /// IDs.
            /// </summary>
            public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
            {
                Log.Debug("pos ", " group " + groupPosition + " child " + childPosition);
                var view = convertView;
                if (view == null)
                {
                    view = _context.LayoutInflater.Inflate(Resource.Layout.ExpandAuthListItemLayout, null);
                }
                var produceItem = _produce[groupPosition].Datas[childPosition];
                
                {
                    var txt_content = view.FindViewById<TextView>(Resource.Id.txt_content);
                    txt_content.Text = produceItem.Name;
                    TextView tView = view.FindViewById<TextView>(Resource.Id.txt_houseid); // master section
                    tView.Text = produceItem.MasterID;

                    ImageView imgView = view.FindViewById<ImageView>(Resource.Id.imgview_newid);
                    // Non-main rows hide the image with Invisible, so it still keeps its space in
                    // the layout.
                    imgView.Visibility = (produceItem.IsMainID == true) ? ViewStates.Visible : ViewStates.Invisible;
                    Button addButton = view.FindViewById<Button>(Resource.Id.button_add);
                    addButton.Visibility = (produceItem.IsMainID == true) ? ViewStates.Visible : ViewStates.Invisible; // only mainid can add new user,sonid can not add

                    string houseid = produceItem.ID; // id section
                    List<Tuple<string, string, string>> items = produceItem.Children;

                    LinearLayout root = view.FindViewById<LinearLayout>(Resource.Id.linear_child);
                    // Clears sub-rows left over from whatever item this view showed before, so
                    // rows are never doubled on rebind.
                    root.RemoveAllViews();
                    // Non-main rows end with an empty sub-row area.
                    if (produceItem.IsMainID == true)
                    {
                        // Each tuple becomes one horizontal sub-row: label, id text and a red
                        // delete button.
                        foreach (var i in items)
                        {
                            // add one row
                            LinearLayout row = new LinearLayout(_context);
                            row.Orientation = Orientation.Horizontal;
                            ViewGroup.LayoutParams rowLP = new ViewGroup.LayoutParams(
                                ViewGroup.LayoutParams.MatchParent,
                                 ViewGroup.LayoutParams.WrapContent
                                        );
                            LinearLayout.LayoutParams rowParams = new LinearLayout.LayoutParams(rowLP);
                            // SetMargins takes pixels, so the 8-unit margins are not scaled by
                            // screen density.
                            rowParams.SetMargins(8, 8, 8, 8);
                            row.LayoutParameters = rowParams;

                            TextView item_child1_view = new TextView(_context)
                            {
                                Text = i.Item1,
                            };
                            item_child1_view.Gravity = GravityFlags.CenterVertical;
                            item_child1_view.LayoutParameters = new LinearLayout.LayoutParams(
                                ViewGroup.LayoutParams.WrapContent,
                                ViewGroup.LayoutParams.MatchParent
                                );

                            row.AddView(item_child1_view);

                            TextView item_child2_view = new TextView(_context)
                            {
                                Text = i.Item2
                            };
                            // Weight 1 gives this text all spare width, pushing the delete button
                            // to the row's right end.
                            item_child2_view.LayoutParameters = new LinearLayout.LayoutParams(
                                ViewGroup.LayoutParams.WrapContent,
                                ViewGroup.LayoutParams.MatchParent,
                                1f
                                );
                            item_child2_view.Gravity = GravityFlags.CenterVertical;
                            row.AddView(item_child2_view);

                            Button item_child_button = new Button(_context)
                            {
                                Text = "删除",
                            };
                            item_child_button.SetBackgroundResource(Resource.Drawable.press_button_backgroud);
                            item_child_button.SetTextColor(Color.Red);
                            row.AddView(item_child_button);

                            root.AddView(row);
                            Log.Debug("delete ", "once");

                            // The handler captures this row and tuple; it deletes by Item3 and, on
                            // success, removes the row from root and the tuple from Children, so
                            // the next bind does not recreate it.
                            item_child_button.Click += (sender, e) =>
                            {
                                Action act = () =>
                                {
                                    // act already runs on the UI thread through
                                    // deletedButton_clickEvent, so this removal happens at once,
                                    // before the tuple is dropped.
                                    _context.RunOnUiThread(() =>
                                    {
                                        root.RemoveView(row);
                                    });
                                    items.Remove(i);
                                };
                                deletedButton_clickEvent(i.Item3, act);
                            };
                        }

                        // Detaches whatever handler a previous bind left on this recycled button,
                        // then stores and attaches the new one; the assignment yields the lambda
                        // that += adds.
                        if (_addClicks.ContainsKey(addButton)) { addButton.Click -= _addClicks[addButton]; }
                        addButton.Click += _addClicks[addButton] = (sender, e) =>
                        {
                            // If the view has since been rebound to another item, this stale
                            // handler ignores the tap.
                            if (txt_content.Text != produceItem.Name) { return; }
                            // The tap only proceeds when fxUtil.IsLongPress, given the shared
                            // timestamp and 500, returns true.
                            if (!fxUtil.IsLongPress(ref old_datetime, 500))
                            {
                                return;
                            }
                            // Refuses once the list is full: with a limit of 5 and 5 children, 6 >
                            // 5 shows the toast; with 4 children the add goes ahead.
                            if (items.Count + 1 > APP.MAXCHILDCOUNT)
                            {
                                Toast.MakeText(
                                    _context,
                                    "您最多能添加" + APP.MAXCHILDCOUNT + "个子ID",
                                    ToastLength.Short
                                    ).Show();
                                return;
                            }

                            // display a new row
                            Tuple<string, string, string> item;
                            // item, newid and nodeid are filled inside the reply callback and read
                            // later by the new row's delete handler.
                            string nodeid;
                            string newid;
                            // Fixed label shown for every child added from this button.
                            string newname = "子ID：";
                            {

                                nodeid = "";
                                // Non-blocking POST with the house id; the callback is moved to
                                // the UI thread because it shows toasts and creates views.
                                fxUtil.DoRestfulAsync(_username, _password,
                                    API.ADDCHILD, new Dictionary<string,string>() { { "id", houseid } },
                                    RestSharp.Method.POST, (r, h) => _context.RunOnUiThread(() =>
                                {
                                    string resp = r.Content;
                                    // An empty body adds nothing.
                                    if (string.IsNullOrEmpty(resp))
                                    {
                                        Toast.MakeText(_context, "添加子ID失败.", ToastLength.Short).Show();
                                        Log.Warn("Addchild", "Error.");
                                        return;
                                    }

                                    try
                                    {
                                        var jResp = fxUtil.ParseResponseStr(resp);
                                        if (!(bool)jResp["success"])
                                        {
                                            // A null message value falls back to an empty string
                                            // in the toast.
                                            JsonValue jErrorMessage = jResp["message"] ?? "";
                                            Toast.MakeText(_context, "添加子ID失败 " + (string)jErrorMessage, ToastLength.Short).Show();
                                            return;
                                        }
                                        // ToString gives the JSON text of each value, which passes
                                        // through fxUtil.RemoveDQ; cid becomes the shown id and id
                                        // the node id used for deletion.
                                        newid = fxUtil
                                            .RemoveDQ(jResp["data"]["cid"].ToString());
                                        nodeid = fxUtil
                                            .RemoveDQ(jResp["data"]["id"].ToString());
                                    }
                                    catch (SystemException se)
                                    {
                                        // Parse errors are logged and nothing is added.
                                        Log.Warn("Addchild", se.Message);
                                        return;
                                    }
                                    // Same (label, shown id, node id) layout as the existing
                                    // Children entries.
                                    item = new Tuple<string, string, string>(newname, newid, nodeid);

                                    // Added to the shared Children list first, so a later rebind
                                    // draws this child even though the row below is built by hand.
                                    items.Add(item); // new added item
                                    //add new row to current linearlayout
                                    LinearLayout row = new LinearLayout(_context);
                                    // Same sub-row layout as in the loop above.
                                    row.Orientation = Orientation.Horizontal;
                                    ViewGroup.LayoutParams rowLP = new ViewGroup.LayoutParams(
                                        ViewGroup.LayoutParams.MatchParent,
                                         ViewGroup.LayoutParams.WrapContent
                                                );
                                    LinearLayout.LayoutParams rowParams = new LinearLayout.LayoutParams(rowLP);
                                    rowParams.SetMargins(8, 8, 8, 8);
                                    row.LayoutParameters = rowParams;

                                    TextView item_child1_view = new TextView(_context)
                                    {
                                        Text = newname,
                                    };
                                    item_child1_view.Gravity = GravityFlags.CenterVertical;
                                    item_child1_view.LayoutParameters = new LinearLayout.LayoutParams(
                                        ViewGroup.LayoutParams.WrapContent,
                                        ViewGroup.LayoutParams.MatchParent
                                        );

                                    row.AddView(item_child1_view);

                                    TextView item_child2_view = new TextView(_context)
                                    {
                                        Text = newid
                                    };
                                    item_child2_view.LayoutParameters = new LinearLayout.LayoutParams(
                                        ViewGroup.LayoutParams.WrapContent,
                                        ViewGroup.LayoutParams.MatchParent,
                                        1f
                                        );
                                    item_child2_view.Gravity = GravityFlags.CenterVertical;
                                    row.AddView(item_child2_view);

                                    Button item_child_button = new Button(_context)
                                    {
                                        Text = "删除",
                                    };
                                    item_child_button.SetBackgroundResource(Resource.Drawable.press_button_backgroud);
                                    item_child_button.SetTextColor(Color.Red);
                                    row.AddView(item_child_button);

                                    root.AddView(row);

                                    item_child_button.Click += (sender2, e2) =>
                                    {
                                        Action act = () =>
                                        {
                                            _context.RunOnUiThread(() =>
                                            {
                                                root.RemoveView(row);
                                            });
                                            items.Remove(item);
                                        };
                                        // Deletes by the node id returned for this child.
                                        deletedButton_clickEvent(nodeid, act);
                                    };
                                }));
                            }
                        };
                    }
                }

                return view;
            }

            public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
            {
                // GetChildView reads _produce directly instead of going through this.
                return null;
            }

            public override bool IsChildSelectable(int groupPosition, int childPosition)
            {
                // Sub-rows are not selectable; taps are handled by their own buttons.
                return false;
            }

            public override void OnGroupExpanded(int groupPosition)
            {
                base.OnGroupExpanded(groupPosition);
            }

            public override void OnGroupCollapsed(int groupPosition)
            {
                base.OnGroupCollapsed(groupPosition);
            }
        }
}
