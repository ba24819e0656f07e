// Stand-in for Unity's bridge to the Android device (UnityEngine.AndroidJavaObject, AndroidJavaClass) and
// for the device behind it. Not Unity and not a device: no Java runs here. It answers the calls that
// AndroidManager makes: model, version name, device id and MAC address from the settings DEVICE_MODEL,
// DEVICE_VERSION, DEVICE_ID and DEVICE_MAC (and the package name from DEVICE_PACKAGE); the storage is the
// real folder DEVICE_STORAGE (by default the system's temp folder) with its real free space; the network
// state and the garbage collector are this machine's; startActivity and Log print a line each.
using System;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private const int BLOCK_SIZE = 4096;

        private readonly string className;
        /// <summary>What the Java object holds: a string, a path, or an intent's action and data.</summary>
        private string value;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            // Arguments past the second are dropped, and the first two are kept only as text;
            // Unity passes every argument to the Java constructor.
            if (args.Length > 0)
                value = Text(args[0]) + (args.Length > 1 ? " " + Text(args[1]) : "");
        }

        private static AndroidJavaObject Of(string className, string value)
        {
            AndroidJavaObject o = new AndroidJavaObject(className);
            o.value = value;
            return o;
        }

        private static string Text(object arg)
        {
            AndroidJavaObject o = arg as AndroidJavaObject;
            return o != null ? o.value : Convert.ToString(arg);
        }

        private static string Setting(string name, string plain)
        {
            string set = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(set) ? plain : set;
        }

        public T Call<T>(string methodName, params object[] args) { return (T)Answer(methodName, args); }

        public void Call(string methodName, params object[] args) { Answer(methodName, args); }

        public T Get<T>(string fieldName) { return (T)Answer(fieldName, new object[0]); }

        public T CallStatic<T>(string methodName, params object[] args) { return (T)Answer(methodName, args); }

        public void CallStatic(string methodName, params object[] args) { Answer(methodName, args); }

        public T GetStatic<T>(string fieldName) { return (T)Answer(fieldName, new object[0]); }

        private object Answer(string member, object[] args)
        {
            switch (className + "." + member) {
            case "com.unity3d.player.UnityPlayer.currentActivity":
                return new AndroidJavaObject("android.app.Activity");
            case "android.app.Activity.getPackageName":
                return Of("java.lang.String", Setting("DEVICE_PACKAGE", "game"));
            case "android.app.Activity.getPackageManager":
                return new AndroidJavaObject("android.content.pm.PackageManager");
            case "android.content.pm.PackageManager.getPackageInfo":
                return new AndroidJavaObject("android.content.pm.PackageInfo");
            case "android.content.pm.PackageInfo.versionName":
                return Setting("DEVICE_VERSION", "1.0");
            case "android.app.Activity.getSystemService":
                return new AndroidJavaObject("android.app.Service." + args[0]);
            case "android.app.Service.phone.getDeviceId":
                return Setting("DEVICE_ID", "000000000000000");
            case "android.app.Service.wifi.getConnectionInfo":
                return new AndroidJavaObject("android.net.wifi.WifiInfo");
            case "android.net.wifi.WifiInfo.getMacAddress":
                return Setting("DEVICE_MAC", "02:00:00:00:00:00");
            case "android.app.Service.connectivity.getActiveNetworkInfo":
                return NetworkInterface.GetIsNetworkAvailable() ? new AndroidJavaObject("android.net.NetworkInfo") : null;
            case "android.net.NetworkInfo.isConnected":
                return NetworkInterface.GetIsNetworkAvailable();
            case "android.os.Environment.getExternalStorageDirectory":
                return Of("java.io.File", Setting("DEVICE_STORAGE", Path.GetTempPath()));
            case "java.io.File.getAbsolutePath":
                return Path.GetFullPath(value);
            case "android.os.StatFs.getAvailableBlocks":
                return (int)Math.Min(int.MaxValue, new DriveInfo(value).AvailableFreeSpace / BLOCK_SIZE);
            case "android.os.StatFs.getBlockSize":
                return BLOCK_SIZE;
            case "android.net.Uri.parse":
                return Of("android.net.Uri", Text(args[0]));
            case "android.net.Uri.fromParts":
                return Of("android.net.Uri", Text(args[0]) + ":" + Text(args[1]) + "#" + Text(args[2]));
            case "android.content.Intent.setData":
                value = value.Split(' ')[0] + " " + Text(args[0]);
                return null;
            case "android.app.Activity.startActivity":
                Engine.Print("startActivity " + Text(args[0]));
                return null;
            case "android.util.Log.d":
                string line = "D/" + Text(args[0]) + ": " + Text(args[1]);
                Engine.Print(line);
                return line.Length;
            case "java.lang.System.gc":
                GC.Collect();
                return null;
            case "android.os.Build.MODEL":
                return Setting("DEVICE_MODEL", "Android");
            }
            // A member that is not in this table throws NotSupportedException; Unity looks the
            // member up in Java and throws an AndroidJavaException only when Java has no such
            // member.
            throw new NotSupportedException("the device does not answer " + className + "." + member);
        }

        /// <summary>
        /// Empty in this stub; Unity's Dispose releases the reference to the Java object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
