// Stand-in for Unity's Android Java bridge: a tiny model of the few Java objects the game touches (not the engine's code).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // What the stand-in device reports; set by the host.
    public static class AndroidStandIn
    {
        public static string LaunchData;
        public static int PlayServicesStatus;
        public static int PlayGamesVersion = 52250036;
    }

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        const string Intent = "android.content.Intent", PlayGames = "com.google.android.play.games", Extra = "android.intent.extra.";
        internal readonly string m_Class;
        readonly Dictionary<string, object> m_Fields = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            m_Class = className;
            // Only an Intent constructed with no arguments succeeds in this stub; every other
            // class or argument list throws NoSuchMethodError, whereas Unity's AndroidJavaObject
            // calls any matching Java constructor through JNI.
            if (GetType() == typeof(AndroidJavaObject) && (className != Intent || args.Length > 0))
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor for " + className);
        }

        AndroidJavaObject(string className, string field, object value) { m_Class = className; m_Fields[field] = value; }

        /// <summary>
        /// Dispose does nothing in this stub, whereas Unity's releases the object's Java reference.
        /// </summary>
        public void Dispose() { }

        public T Call<T>(string methodName, params object[] args) { return Cast<T>(Invoke(methodName, args)); }
        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Cast<T>(InvokeStatic(methodName, args)); }
        public T GetStatic<T>(string fieldName) { return Cast<T>(Static(fieldName)); }

        public T Get<T>(string fieldName)
        {
            object v;
            // Only PackageInfo fields set by this stub can be read; Unity's Get reads any Java
            // field of the object.
            if (m_Class == "android.content.pm.PackageInfo" && m_Fields.TryGetValue(fieldName, out v)) return Cast<T>(v);
            throw Missing("field " + fieldName);
        }

        static T Cast<T>(object v) { return v == null ? default(T) : (T)v; }

        AndroidJavaException Missing(string what) { return new AndroidJavaException("java.lang.NoSuchMethodError: " + what + " in " + m_Class); }

        T Arg<T>(object[] args, int i) where T : class
        {
            if (args.Length <= i || (args[i] != null && !(args[i] is T))) throw Missing("signature of a call");
            return (T)args[i];
        }

        object Static(string field)
        {
            if (this is AndroidJavaClass)
            {
                if (m_Class == "com.unity3d.player.UnityPlayer" && field == "currentActivity") return new AndroidJavaObject("android.app.Activity", "", null);
                if (m_Class == Intent && field == "ACTION_SEND") return "android.intent.action.SEND";
                if (m_Class == Intent && field.StartsWith("EXTRA_")) return Extra + field.Substring(6);
            }
            throw Missing("static field " + field);
        }

        object InvokeStatic(string method, object[] args)
        {
            if (this is AndroidJavaClass)
            {
                if (m_Class == "com.google.android.gms.common.GoogleApiAvailability" && method == "getInstance")
                    return new AndroidJavaObject(m_Class, "", null);
                if (m_Class == "android.net.Uri" && method == "parse") return new AndroidJavaObject(m_Class, "uri", Arg<string>(args, 0));
                if (m_Class == Intent && method == "createChooser")
                {
                    var chooser = new AndroidJavaObject(Intent, "action", "android.intent.action.CHOOSER");
                    chooser.m_Fields[Extra + "INTENT"] = Arg<AndroidJavaObject>(args, 0);
                    chooser.m_Fields[Extra + "TITLE"] = Arg<string>(args, 1);
                    return chooser;
                }
            }
            throw Missing("static method " + method);
        }

        /// <summary>
        /// Only the class-and-method pairs listed below are answered, and any other call throws
        /// NoSuchMethodError, where Unity invokes whatever Java method the object has.
        /// </summary>
        object Invoke(string method, object[] args)
        {
            if (!(this is AndroidJavaClass))
                switch (m_Class + "." + method)
                {
                    case "android.app.Activity.getIntent": return new AndroidJavaObject(Intent, "data", AndroidStandIn.LaunchData);
                    case "android.app.Activity.getPackageManager": return new AndroidJavaObject("android.content.pm.PackageManager", "", null);
                    // startActivity only prints a description of the intent to the console in this
                    // stub, instead of launching an activity as Android does.
                    case "android.app.Activity.startActivity": Console.WriteLine(Arg<AndroidJavaObject>(args, 0).Describe()); return null;
                    case "com.google.android.gms.common.GoogleApiAvailability.isGooglePlayServicesAvailable":
                        Arg<AndroidJavaObject>(args, 0);
                        return AndroidStandIn.PlayServicesStatus;
                    case "android.content.pm.PackageManager.getLaunchIntentForPackage":
                        return Arg<string>(args, 0) == PlayGames && AndroidStandIn.PlayGamesVersion != 0 ? new AndroidJavaObject(Intent, "", null) : null;
                    case "android.content.pm.PackageManager.getPackageInfo":
                        if (Arg<string>(args, 0) == PlayGames && AndroidStandIn.PlayGamesVersion != 0)
                            return new AndroidJavaObject("android.content.pm.PackageInfo", "versionCode", AndroidStandIn.PlayGamesVersion);
                        throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + args[0]);
                    case "android.net.Uri.toString": return m_Fields["uri"];
                    case Intent + ".getDataString": return m_Fields.ContainsKey("data") ? m_Fields["data"] : null;
                    case Intent + ".setAction": m_Fields["action"] = Arg<string>(args, 0); return this;
                    case Intent + ".setType": m_Fields["type"] = Arg<string>(args, 0); return this;
                    case Intent + ".putExtra":
                        if (args.Length != 2) throw Missing("putExtra signature");
                        m_Fields[Arg<string>(args, 0)] = args[1];
                        return this;
                }
            throw Missing("method " + method);
        }

        // e.g. INTENT android.intent.action.SEND type=text/plain subject="..." text="..." (chooser "title")
        string Describe()
        {
            object target, title;
            if (m_Fields.TryGetValue(Extra + "INTENT", out target) && target is AndroidJavaObject)
            {
                m_Fields.TryGetValue(Extra + "TITLE", out title);
                return ((AndroidJavaObject)target).Describe() + " (chooser \"" + title + "\")";
            }
            object action, type;
            m_Fields.TryGetValue("action", out action);
            string s = "INTENT " + (action ?? "(no action)");
            if (m_Fields.TryGetValue("type", out type)) s += " type=" + type;
            foreach (var kv in m_Fields.Where(f => f.Key.StartsWith(Extra)))
            {
                var uri = kv.Value as AndroidJavaObject;
                s += " " + kv.Key.Substring(Extra.Length).ToLowerInvariant() + "=" + (uri != null ? uri.m_Fields["uri"] : "\"" + kv.Value + "\"");
            }
            return s;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly string[] s_Known = { "com.unity3d.player.UnityPlayer", "com.google.android.gms.common.GoogleApiAvailability", "android.content.Intent", "android.net.Uri" };

        public AndroidJavaClass(string className) : base(className)
        {
            if (Array.IndexOf(s_Known, className) < 0) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }
    }
}
