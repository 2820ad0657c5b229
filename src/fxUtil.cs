/*
 * Static helpers shared by the app: lookups over the Area, Cell and Door tree by label, REST calls
 * through RestSharp with digest authentication, small string and number conversions, version
 * comparison, option storage through OptionManager, and debugging aids built on StackTrace. The
 * REST methods build a new RestClient per call against the host that Server returns, so the
 * DOOR_SERVER environment variable redirects every request. The tree lookups scan linearly and
 * take the first element whose Content equals the key.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Json;
using JsonObject = System.Json.JsonObject;
using System.Security;
using Android.App;
using Android.Content;
using Android.Telephony;
using Android.Util;
using Java.IO;
using RestSharp;
using Uri = System.Uri;
using System.Text;
using DoorAndroid.BL.Managers;

namespace DoorAndroid
{
    public class fxUtil
    {
        public static string RemoveDQ(string str)
        {
            // Strips every double quote, e.g. the text "abc" with its quotes becomes abc; a null
            // str throws.
            return str.Replace("\"", "");
        }

        public static int GetLineNum()
        {
            // Skipping one frame makes frame 0 the caller, so the caller's line is returned; it is
            // 0 when no file information is available.
            StackTrace t = new StackTrace(1, true);
            return t.GetFrame(0).GetFileLineNumber();
        }

        public static string GetBreakInfo(string msg = null)
        {
            // A one-frame trace, built from a StackFrame created here with file information.
            StackTrace t = new StackTrace(new StackFrame(true));
            StackFrame frame = t.GetFrame(0);

            string file =   string.Format(" File: {0}",            frame.GetFileName());
            string method = string.Format(" Method: {0}",          frame.GetMethod().Name);
            string line =   string.Format(" Line Number: {0}",     frame.GetFileLineNumber());
            string colum =  string.Format(" Column Number: {0}",   frame.GetFileColumnNumber());

            // A non-empty msg comes first on its own line, followed by a fixed marker line and
            // then the method, line and column lines.
            return (string.IsNullOrEmpty(msg) ? "" : msg + "\n") +
                "rt1\n" +
                method + "\n" + line + "\n" + colum;
        }

        public static List<string> GetAreas(Area[] areas)
        {
            // Keeps the array order; a null areas throws.
            List<string> vares = new List<string>();
            for (int i = 0; i < areas.Length; i++)
            {
                vares.Add(areas[i].Content);
            }

            return vares;
        }

        public static List<string> GetCells(Area[] areas, string key)
        {
            // Rejects a null or empty array and an empty key before any lookup.
            if (areas == null || areas.Length == 0 ||
                string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("GetCells Empty arguments!");
            }
			Area area = areas.Where(itor => itor.Content == key).FirstOrDefault();
            // Projects the matched area's cells to their labels, in array order.
            List<string> res = area.Cells.Select(i => i.Content).ToList();
            return res;
        }

        public static Door[] GetDoors(Area[] areas, string key_area, string key_cell)
        {
            if (areas == null || areas.Length == 0 ||
                string.IsNullOrEmpty(key_area))
            {
                throw new ArgumentNullException("GetCells Empty arguments!");
            }
            // Stops at the first area whose label matches, so later areas with the same label are
            // never reached.
            Area area = null;
            foreach (var ar in areas)
            {
                if(ar.Content == key_area)
                {
                    area = ar;
                    break;
                }
            }
            if (area != null)
            {
                Cell cell = null;
                // key_cell is not validated; a null key matches only a cell whose Content is null.
                foreach (Cell cc in area.Cells)
                {
                    if (cc.Content == key_cell)
                    {
                        cell = cc;
                        break;
                    }
                }
                if (cell != null)
                {
                    // Returns the cell's own array, not a copy, so changes the caller makes to it
                    // show in the tree.
                    return cell.Doors;
                }
                else
                {
                    // Either miss logs a warning and ends in null rather than an exception.
                    Log.Warn("GET DOORS", "Empyt cell");
                }
            }
            else
            {
                Log.Warn("GET DOORS", "Empty area");
            }

            return null;
        }

        /// <summary>
        /// Same search as GetDoors, but returns a new list of door labels, e.g. doors labelled A
        /// and B give ["A", "B"].
        /// </summary>
        public static List<string> GetDoorsList(Area[] areas, string key_area, string key_cell)
        {
            if (areas == null || areas.Length == 0 ||
                string.IsNullOrEmpty(key_area))
            {
                throw new ArgumentNullException("GetCells Empty arguments!");
            }
            Area area = null;
            foreach (var ar in areas)
            {
                if (ar.Content == key_area)
                {
                    area = ar;
                    break;
                }
            }
            if (area != null)
            {
                Cell cell = null;
                foreach (Cell cc in area.Cells)
                {
                    if (cc.Content == key_cell)
                    {
                        cell = cc;
                        break;
                    }
                }
                if (cell != null)
                {
                    List<string> doors = new List<string>();
                    foreach (Door door in cell.Doors)
                    {
                        doors.Add(door.Content);
                    }
                    return doors;
                }
                else
                {
                    Log.Warn("GET DOORS", "Empyt cell");
                }
            }
            else
            {
                Log.Warn("GET DOORS", "Empty area");
            }

            return null;
        }

        public static JsonObject ParseResponseStr(string json_str)
        {
            // The cast throws InvalidCastException when the text parses to an array or a plain
            // value rather than an object.
            return (JsonObject)JsonValue.Parse(json_str);
        }

        public static string DoRestful(string name,
                                       string password,
                                       string uri,
                                       Dictionary<string, string> dic = null,
                                       Method method = Method.GET,
                                       int timeout = 30500)
        {
            // new Uri(string) needs an absolute URI and throws UriFormatException otherwise; only
            // its path and query are used later.
            return DoRestful(name, password, new Uri(uri), dic, method, timeout);
        }

        public static string DoRestful(string name,
                                       string password,
                                       Uri uri,
                                       Dictionary<string, string> dic,
                                       Method method = Method.GET,
                                       int timeout = 30500)
        {
            // The host is fixed here, unless the DOOR_SERVER setting names another; the request is
            // built from uri's path and query.
            var client = new RestClient(Server("http://www.appserver.example"));
            client.Authenticator = new DigestAuthenticator(name, password);
            // timeout is in milliseconds; the default is 30500.
            client.Timeout = timeout;
            var request = new RestRequest(uri.PathAndQuery);
            if (dic != null)
            {
                // GET puts each pair in the query string; any other method sends them as form
                // parameters with the explicit Content-Type header.
                if (method == Method.GET)
                {
                    foreach (var item in dic)
                    {
                        request.AddQueryParameter(item.Key, item.Value);
                    }
                }
                else // POST
                {
                    request.AddHeader("Content-Type", "application/form-data;charset=utf-8");
                    foreach (var item in dic)
                    {
                        request.AddParameter(item.Key, item.Value);
                    }
                }
            }
            request.Method = method;
			// Blocks until the response arrives and returns only its body text, so the caller gets
			// no status code.
			var response = client.Execute(request);
            return response.Content;
        }

		public static void DoRestfulAsync(string name,
		                                  string password,
		                                  string uri,
		                                  Dictionary<string, string> dic = null,
		                                  Method method = Method.GET,
		                                  Action<IRestResponse, RestRequestAsyncHandle> callback = null,
		                                  string domain = "http://www.appserver.example",
		                                  int timeout = 30500)
		{
			var client = new RestClient(Server(domain));
			client.Authenticator = new DigestAuthenticator(name, password);
			client.Timeout = timeout;
			// Unlike DoRestful, uri is used as the resource path as given, not parsed as a Uri,
			// and domain picks the host when DOOR_SERVER is unset.
			var request = new RestRequest(uri);
			if (dic != null)
			{
				if (method == Method.GET)
				{
					foreach (var item in dic)
					{
						request.AddQueryParameter(item.Key, item.Value);
					}
				}
				else // POST
				{
					request.AddHeader("Content-Type", "application/form-data;charset=utf-8");
					foreach (var item in dic)
					{
						request.AddParameter(item.Key, item.Value);
					}
				}
			}
			request.Method = method;
			// Returns at once; RestSharp later invokes callback with the response and the request
			// handle.
			client.ExecuteAsync(request, callback);
		}

        /// <summary>
        /// The DOOR_SERVER setting, read at each call, or else the host that the caller names.
        /// </summary>
        public static string Server(string host)
        {
            return System.Environment.GetEnvironmentVariable("DOOR_SERVER") ?? host;
        }

        public static uint ConvertStringToUInt(string Input)
        {
            // Packs the first four characters little-endian, one per byte: "ABCD" gives 0x41 +
            // (0x42 << 8) + (0x43 << 16) + (0x44 << 24) = 0x44434241. Needs at least four
            // characters, or indexing throws.
            uint Output = (uint)Input[0];
            Output += (uint)Input[1] << 8;
            Output += (uint)Input[2] << 16;
            Output += (uint)Input[3] << 24;
            return Output;
        }

        public static string ConvertUIntToString(uint Input)
        {
            // Reverse of ConvertStringToUInt, low byte first, so 0x44434241 gives "ABCD"; each
            // character is between 0 and 255.
            StringBuilder Output = new StringBuilder();
            Output.Append((char)(Input & 0xFF));
            Output.Append((char)((Input >> 8) & 0xFF));
            Output.Append((char)((Input >> 16) & 0xFF));
            Output.Append((char)((Input >> 24) & 0xFF));
            return Output.ToString();
        }

        public static void Pre2CallPhoneNumber(Context context, string mobile)
        {
            // Hands a tel: URI to whatever activity answers a view intent.
            var URL = Android.Net.Uri.Parse("tel:" + mobile);
            var intent = new Intent(Intent.ActionView, URL);
            context.StartActivity(intent);
        }

        public static bool IsLongPress(ref DateTime dt, long diff = 500)
        {
            // Measures milliseconds since dt, then moves dt to now on every call, so the next call
            // measures from this one. E.g. with dt 700 ms ago and diff 500 the result is true; a
            // second call right after returns false.
            DateTime now = DateTime.Now;
            TimeSpan ts = now - dt;
            long milisec = ts.Ticks / TimeSpan.TicksPerMillisecond;
            dt = now;
            if (milisec > diff)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 比较版本号
        /// </summary>
        /// <param name="src"></param>
        /// <param name="dst"></param>
        /// <returns>如果相等返回0； 如果大于返回1 ； 如果小于返回 -1</returns>
        public static int CompareVersion(string src, string dst)
        {
            // Equal strings, including both null, return 0 without parsing.
            if (src == dst)
            {
                return 0;
            }
            else
            {
                // E.g. "1.2" against "1.10": parts 1 and 1 tie, then 2 < 10 gives -1, since parts
                // compare as numbers, not text; "1.0" against "1" gives 0.
                string[] srcArray = src.Split('.');
                string[] dstArray = dst.Split('.');

                // Parts are compared in order and the first that differs decides; a missing part
                // counts as 0. Throws if a part is not an integer.
                for (int index = 0; index < Math.Max(srcArray.Length, dstArray.Length); index ++)
                {
                    int partial_src = index < srcArray.Length ? int.Parse(srcArray[index]) : 0;
                    int partial_dst = index < dstArray.Length ? int.Parse(dstArray[index]) : 0;

                    if (partial_src > partial_dst)
                    {
                        return 1;
                    }
                    if (partial_src < partial_dst)
                    {
                        return -1;
                    }
                }
                return 0;
            }
        }

        public static void SaveOption(string key, string val)
        {
            // Creates the option when none exists for the key, otherwise updates it; either way
            // the value is saved.
            DoorAndroid.BL.Option op = OptionManager.GetOption(key);
            if (op == null)
            {
                op = new BL.Option();
                op.KEY = key;
                op.Content = val;
                OptionManager.SaveOption(op);
            }
            else
            {
                op.Content = val;
                OptionManager.SaveOption(op);
            }
        }

        public static string NewGUID()
        {
            // A GUID's default text is 36 lowercase characters with hyphens; removing the first 26
            // leaves the last 10, all hex digits.
            string guid = Guid.NewGuid().ToString().Remove(0, 26);
            StringBuilder stringBuilder = new StringBuilder();
            foreach (char a in guid) 
            {
                // Digits pass through, and a letter a to f maps to its distance from 'a' mod 10,
                // e.g. 'c' gives 2, so the result is 10 decimal digits.
                var str = char.IsDigit(a) ? a.ToString() :
                    ((Convert.ToInt32(a) - Convert.ToInt32('a')) % 10).ToString();
                stringBuilder.Append(str);
            }
            return stringBuilder.ToString();
        }
    }
}
