/*
 * Wraps Android platform queries and actions behind DeviceInterface by calling Java APIs through
 * Unity's JNI bridge. The constructor fetches the current activity from UnityPlayer once and keeps
 * it. Most methods then go through that activity to reach system services, the package manager or
 * startActivity. Every temporary Java reference is wrapped in a using block, so its local
 * reference is released when the call returns.
 */
using System;
using UnityEngine;
 
/** Android実機専用の関数群 */
public class AndroidManager : DeviceInterface {
 
	/** JVM から Android 機構を呼び出す Activity インスタンスを用意しておく */
	private AndroidJavaObject activity;
	
	public AndroidManager() {
		// The class handle is disposed at once, but the activity it returned stays in the field
		// for the object's lifetime, and every activity-based method below depends on it.
		using(AndroidJavaClass jcls = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			activity = jcls.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}
	
	/** バージョンを返します */
	public string GetVersion() {
		// Chains getPackageName and getPackageManager into getPackageInfo with flags 0, then reads
		// the public versionName field rather than calling a getter.
		using(AndroidJavaObject pkg = activity.Call<AndroidJavaObject>("getPackageName"))
		using (AndroidJavaObject pm = activity.Call<AndroidJavaObject> ("getPackageManager"))
		using(AndroidJavaObject pkgObj = pm.Call<AndroidJavaObject>("getPackageInfo", pkg, 0)) {
			return pkgObj.Get<string>("versionName");
		}
	}
	
	/** デバイスIDを返します */
	public String GetDeviceId() {
		// Asks the telephony system service for its device ID and returns the Java string as is,
		// with no null check here.
		using(AndroidJavaObject o = activity.Call<AndroidJavaObject>("getSystemService", "phone")) {
			return o.Call<string>("getDeviceId");
		}
	}
	
	/** MACアドレスを返します */
	public string GetMacAddress() {
		// Goes from the wifi system service to its current connection info, then asks that for the
		// MAC address string.
		using(AndroidJavaObject o = activity.Call<AndroidJavaObject>("getSystemService", "wifi")) {
		using(AndroidJavaObject connectionInfo = o.Call<AndroidJavaObject>("getConnectionInfo")) {
			return connectionInfo.Call<string>("getMacAddress");
		}
		}
	}
	
	/** SDカードパスを返します */
	public string GetSdPath() {
		// Static call on Environment for the external storage root, returned as an absolute path
		// string; HasReqSize uses it as the volume to measure.
		using(AndroidJavaClass jc = new AndroidJavaClass("android.os.Environment")) {
		using(AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("getExternalStorageDirectory")) {
			return jo.Call<string>("getAbsolutePath");
		}
		}
	}
	
	/** 空きディスク容量が引数のメガバイトより多く空いているかを返す */
	public bool HasReqSize(double reqSize) {
		
		// Builds a StatFs on the external storage path and multiplies free block count by block
		// size; both are read as 32-bit ints, but the product is formed in double, so it cannot
		// overflow int.
		using (AndroidJavaObject statFs = new AndroidJavaObject("android.os.StatFs", this.GetSdPath())) {
			int availableBlocks = statFs.Call<Int32>("getAvailableBlocks");
			Int32 blockSize = statFs.Call<Int32>("getBlockSize");

			// Bytes to megabytes, e.g. 50,000 blocks × 4096 bytes = 204,800,000 bytes ≈ 195.3 MB,
			// so HasReqSize(100) is true and HasReqSize(200) false; a request exactly equal to the
			// free space counts as not enough.
			double availableSize = (double)availableBlocks * blockSize / 1024.0 / 1024.0;
			return reqSize < availableSize;
		}
	}
	
	/** ネットワーク接続できる状態かを返します */
	public Boolean CanConnectNW() {

		// The null check makes a missing active network report false before isConnected would be
		// called on it.
		using(AndroidJavaObject o = activity.Call<AndroidJavaObject>("getSystemService", "connectivity")) {
		using(AndroidJavaObject jo = o.Call<AndroidJavaObject>("getActiveNetworkInfo")) {
			return jo != null && jo.Call<bool>("isConnected");
		}
		}
	}
	
	/** WebBrowserを起動して指定したURLを開かせます。 */
	public void StartWebBrowser(string uri) {
		using (AndroidJavaClass jc = new AndroidJavaClass("android.net.Uri")) {
		using (AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("parse", uri)) {
		// The intent gets ACTION_VIEW with the parsed Uri, and setData sets that same Uri again
		// before the activity launches it.
		using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", 
				"android.intent.action.VIEW", jo)) {
			intent.Call("setData", jo);
 
			activity.Call("startActivity", intent);
		}
		}
		}
	}
	
	/** アンインストーラを起動して本アプリをアンインストールさせます。 */
	public void StartUninstaler() {
		using (AndroidJavaObject packName = activity.Call<AndroidJavaObject> ("getPackageName")) {
		using (AndroidJavaClass jc = new AndroidJavaClass("android.net.Uri")) {
		// Builds a Uri with the package scheme from this app's own package name, passing the text
		// "null" as the fragment argument.
		using (AndroidJavaObject packUri = jc.CallStatic<AndroidJavaObject>("fromParts", 
				"package", packName, "null")) {
		// ACTION_DELETE with that package Uri asks the system to show its uninstall prompt for
		// this app.
		using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", 
				"android.intent.action.DELETE", packUri)) {
			activity.Call("startActivity", intent);
		}
		}
		}
		}
	}
	
	/** logcat -d -v time SeldaTor:V *:S と同じ。ログを出力 */
	public void Log(string msg) {
		using (AndroidJavaClass jc = new AndroidJavaClass("android.util.Log")) {
			// Logs at debug level under the SeldaTor tag.
			jc.CallStatic<int>("d", "SeldaTor", msg);
		}
	}
	
	/** ガベージコレクタを実行するように通知します。  */
	public void GC() {
		// Requests a collection on the Java side through System.gc; it does not run the C#
		// collector.
		using (AndroidJavaClass jc = new AndroidJavaClass("java.lang.System")) {
			jc.CallStatic("gc");
		}
	}
	
	/** 端末モデル名を返します */
	public String GetModel() {
		// Reads the static Build.MODEL field; LayoutControl compares this string to choose
		// per-device layout offsets.
		using (AndroidJavaClass jc = new AndroidJavaClass("android.os.Build")) {
			return jc.GetStatic<string>("MODEL");
		}
	}
}
