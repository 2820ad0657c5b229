// Stand-in for the Android framework (Mono.Android): the layout inflater's reader of the app's embedded
// Resources/layout/<Name>.axml, and the app's resource names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace StandIn
{
    internal static class Layouts
    {
        /// <summary>
        /// Android reads compiled layouts packed in the APK, while this stub parses the app's
        /// embedded .axml text, looked up by the constant's name in Resource.Layout.
        /// </summary>
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static Dictionary<string, Type> _viewTypes;
        static readonly Dictionary<string, Dictionary<int, string>> _names = new Dictionary<string, Dictionary<int, string>>();

        static readonly Dictionary<string, int> FrameworkIds = typeof(Android.Resource.Id)
            .GetFields().ToDictionary(f => f.Name.ToLowerInvariant(), f => (int)f.GetValue(null));

        /// <summary>Constants of the app's Resource.{kind}, found through its ResourceDesigner attribute.</summary>
        internal static Dictionary<int, string> Names(string kind)
        {
            lock (_names)
                return _names.TryGetValue(kind, out var known) ? known : (_names[kind] = ReadNames(kind));
        }

        static Dictionary<int, string> ReadNames(string kind)
        {
            var designer = Device.App.GetCustomAttribute<Android.Runtime.ResourceDesignerAttribute>();
            var type = Device.App.GetType(designer.FullName + "+" + kind);
            var names = new Dictionary<int, string>();
            if (type != null)
                foreach (var f in type.GetFields().Where(f => f.IsLiteral && f.FieldType == typeof(int)))
                    names[(int)f.GetValue(null)] = f.Name;
            return names;
        }

        internal static string IdName(int id)
        {
            if (id == 0) return null;
            var framework = FrameworkIds.FirstOrDefault(kv => kv.Value == id);
            if (framework.Key != null) return framework.Key;
            return Names("Id").TryGetValue(id, out var name) ? name : null;
        }

        internal static View Inflate(Context context, int resource)
        {
            switch (resource)
            {
                case Android.Resource.Layout.SimpleListItem1:
                case Android.Resource.Layout.SimpleSpinnerItem:
                case Android.Resource.Layout.SimpleSpinnerDropDownItem:
                case Android.Resource.Layout.SelectDialogItem:
                    // Android builds simple_list_item_2 as a TwoLineListItem, while this stub uses
                    // a plain LinearLayout holding text1 and text2.
                    return new TextView(context) { Id = Android.Resource.Id.Text1 };
                case Android.Resource.Layout.SimpleListItem2:
                    var two = new LinearLayout(context);
                    two.AddView(new TextView(context) { Id = Android.Resource.Id.Text1 });
                    two.AddView(new TextView(context) { Id = Android.Resource.Id.Text2 });
                    return two;
            }
            if (!Names("Layout").TryGetValue(resource, out var name))
                throw new InvalidOperationException("no layout " + resource);
            using (var stream = Device.App.GetManifestResourceStream("Resources/layout/" + name + ".axml"))
            {
                if (stream == null) throw new FileNotFoundException("Resources/layout/" + name + ".axml");
                return Build(context, XDocument.Load(stream).Root);
            }
        }

        static View Build(Context context, XElement element)
        {
            var type = ViewType(element.Name.LocalName);
            var view = (View)Activator.CreateInstance(type, context, null);
            var id = (string)element.Attribute(AndroidNs + "id");
            if (id != null)
            {
                var name = id.Substring(id.IndexOf('/') + 1);
                view.Id = id.StartsWith("@android:") ? FrameworkIds[name.ToLowerInvariant()]
                    : Names("Id").First(kv => kv.Value == name).Key;
            }
            // Only android:id, android:text and android:visibility are applied here; other
            // attributes, such as sizes, margins and styles, are ignored, while Android's inflater
            // applies them all.
            var text = (string)element.Attribute(AndroidNs + "text");
            if (text != null && view is TextView textView) textView.Text = text;
            var visibility = (string)element.Attribute(AndroidNs + "visibility");
            if (visibility != null) view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), visibility, true);
            foreach (var child in element.Elements()) ((ViewGroup)view).AddView(Build(context, child));
            return view;
        }

        /// <summary>A widget class by its name, or a view class of the app or the support library by its full name, in any case.</summary>
        static Type ViewType(string name)
        {
            if (_viewTypes == null)
            {
                var types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                foreach (var t in typeof(View).Assembly.GetTypes().Concat(Device.App.GetTypes()).Where(t => typeof(View).IsAssignableFrom(t)))
                {
                    types[t.FullName] = t;
                    if (t.Namespace == "Android.Widget" || t.Namespace == "Android.Views") types[t.Name] = t;
                }
                _viewTypes = types;
            }
            return _viewTypes[name];
        }
    }
}
