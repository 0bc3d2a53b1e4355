// Stand-in for the Unity engine (UnityEngine): AndroidJavaObject, AndroidJavaClass standing in for the device's Java side. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Keeps what is put in (constructor args, Intent action/type/extras);
    // startActivity prints the intent it receives to standard output.
    public class AndroidJavaObject
    {
        internal readonly string className;
        internal readonly object[] args;
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        readonly List<KeyValuePair<string, object>> extras = new List<KeyValuePair<string, object>>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; this.args = args ?? new object[0]; }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) => As<T>(Invoke(methodName, args), className + "." + methodName);

        object Invoke(string name, object[] a)
        {
            a = a ?? new object[0];
            if (name == "startActivity") { Console.WriteLine("startActivity: " + Describe(a.FirstOrDefault())); return null; }
            if (name == "setAction" && a.Length == 1) { fields["action"] = a[0]; return this; }
            if (name == "setType" && a.Length == 1) { fields["type"] = a[0]; return this; }
            if (name == "putExtra" && a.Length == 2) { extras.RemoveAll(e => e.Key == (string)a[0]); extras.Add(new KeyValuePair<string, object>((string)a[0], a[1])); return this; }
            // Any other method is ignored and gives null, where Unity would run the Java method.
            return null;
        }

        // A missing object result is a new object standing for what the device returns.
        internal static T As<T>(object v, string origin)
        {
            if (v == null && typeof(T) == typeof(AndroidJavaObject)) v = new AndroidJavaObject(origin);
            return v == null ? default(T) : (T)v;
        }

        internal static string Describe(object o)
        {
            var j = o as AndroidJavaObject;
            if (j == null) return o == null ? "null" : o.ToString();
            if (j.className == "android.content.Intent")
            {
                var parts = new List<string>();
                if (j.fields.TryGetValue("action", out var act)) parts.Add("act=" + act);
                if (j.fields.TryGetValue("type", out var typ)) parts.Add("typ=" + typ);
                if (j.extras.Count > 0) parts.Add("extras={" + string.Join(", ", j.extras.Select(e => e.Key + "=" + Describe(e.Value))) + "}");
                return "Intent { " + string.Join(" ", parts) + " }";
            }
            if (j.className == "android.net.Uri" && j.args.Length == 1) return j.args[0].ToString();
            return j.className + "(" + string.Join(", ", j.args.Select(Describe)) + ")";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        // Static fields per class; the device's constants are there from the start.
        static readonly Dictionary<string, Dictionary<string, object>> statics = new Dictionary<string, Dictionary<string, object>>();

        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName) => As<T>(Static(fieldName, typeof(T) == typeof(AndroidJavaObject)), className + "." + fieldName);
        public T CallStatic<T>(string methodName, params object[] args)
        {
            args = args ?? new object[0];
            // Uri.parse keeps the string as given, with no parsing or checks.
            if (className == "android.net.Uri" && methodName == "parse") return As<T>(new AndroidJavaObject("android.net.Uri", args), null);
            if (className == "android.content.Intent" && methodName == "createChooser")
            {
                var chooser = new AndroidJavaObject("android.content.Intent");
                chooser.Call<AndroidJavaObject>("setAction", "android.intent.action.CHOOSER");
                chooser.Call<AndroidJavaObject>("putExtra", "android.intent.extra.INTENT", args[0]);
                chooser.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TITLE", args[1]);
                return As<T>(chooser, null);
            }
            return As<T>(null, className + "." + methodName);
        }

        Dictionary<string, object> Statics()
        {
            if (statics.TryGetValue(className, out var d)) return d;
            d = statics[className] = new Dictionary<string, object>();
            if (className == "android.content.Intent")
            {
                foreach (var n in new[] { "ACTION_SEND", "ACTION_VIEW", "ACTION_CHOOSER" }) d[n] = "android.intent.action." + n.Substring(7);
                foreach (var n in new[] { "EXTRA_STREAM", "EXTRA_TEXT", "EXTRA_SUBJECT", "EXTRA_TITLE", "EXTRA_INTENT" }) d[n] = "android.intent.extra." + n.Substring(6);
            }
            if (className == "com.unity3d.player.UnityPlayer") d["currentActivity"] = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            return d;
        }
        // An object field nobody set is created once and then kept.
        object Static(string name, bool makeObject)
        {
            var d = Statics();
            // A non-object field not in the table gives the type's default here, while Unity
            // throws when the Java class has no such field.
            if (!d.TryGetValue(name, out var v) && makeObject) v = d[name] = new AndroidJavaObject(className + "." + name);
            return v;
        }

        static AndroidJavaClass() { Host.ResetHooks += statics.Clear; }
    }
}
