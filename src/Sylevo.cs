/*
 * Static helpers that drive Android Java APIs through Unity's AndroidJavaClass and
 * AndroidJavaObject bridge. Each method builds an Intent or a system call from its arguments and
 * runs it against the current activity, which it reads from UnityPlayer. The helpers open the app
 * settings screen, share a file or text, view a file, test whether a package can be launched, and
 * show a toast. None of them keeps any state between calls.
 */
using System;
using UnityEngine;

public static class Sylevo
{
    public static class Intent
    {
        /// <summary>
        /// Opens the system details screen for one app; for example, packageName "com.a.b" becomes
        /// the data Uri "package:com.a.b".
        /// </summary>
        public static void Action_Application_Settings(string packageName)
        {
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", new object[] { "android.settings.APPLICATION_DETAILS_SETTINGS" });
            AndroidJavaObject uri = new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("parse", new object[] { "package:" + packageName });
            // setData returns the Intent itself, so the generic Call is used and its result is
            // ignored.
            intent.Call<AndroidJavaObject>("setData", new object[] { uri });
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("startActivity", new object[] { intent });
        }

        public static void Action_Send(string path, string type, string title = "")
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", new object[0]);
            intent.Call<AndroidJavaObject>("setAction", new object[] { intentClass.GetStatic<string>("ACTION_SEND") });
            intent.Call<AndroidJavaObject>("setType", new object[] { type + "/*" });
            intent.Call<AndroidJavaObject>("putExtra", new object[] { intentClass.GetStatic<string>("EXTRA_TITLE"), title });
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            // The path is wrapped in a java.io.File so that Uri.fromFile can turn it into a file
            // Uri, which is attached as EXTRA_STREAM.
            AndroidJavaObject file = new AndroidJavaObject("java.io.File", new object[] { path });
            AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("fromFile", new object[] { file });
            intent.Call<AndroidJavaObject>("putExtra", new object[] { intentClass.GetStatic<string>("EXTRA_STREAM"), uri });
            AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            // The user picks the target app from a chooser titled "Share Via"; the title argument
            // goes only into EXTRA_TITLE.
            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", new object[] { intent, "Share Via" });
            currentActivity.Call("startActivity", new object[] { chooser });
        }

        /// <summary>
        /// Builds the same share Intent as the overload above, but setPackage sends it straight to
        /// one app without a chooser. Android throws an ActivityNotFoundException if that app
        /// cannot handle the Intent, so IsAppInstalled can be checked first.
        /// </summary>
        public static void Action_Send(string path, string type, string packageName, string title = "")
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", new object[0]);
            intent.Call<AndroidJavaObject>("setAction", new object[] { intentClass.GetStatic<string>("ACTION_SEND") });
            intent.Call<AndroidJavaObject>("setType", new object[] { type + "/*" });
            intent.Call<AndroidJavaObject>("putExtra", new object[] { intentClass.GetStatic<string>("EXTRA_TITLE"), title });
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject file = new AndroidJavaObject("java.io.File", new object[] { path });
            AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("fromFile", new object[] { file });
            intent.Call<AndroidJavaObject>("putExtra", new object[] { intentClass.GetStatic<string>("EXTRA_STREAM"), uri });
            intent.Call<AndroidJavaObject>("setPackage", new object[] { packageName });
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("startActivity", new object[] { intent });
        }

        /// <summary>
        /// Sends plain text as EXTRA_TEXT directly to the given package, with no chooser.
        /// </summary>
        public static void Action_Send_Text(string message, string packageName)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", new object[0]);
            intent.Call<AndroidJavaObject>("setAction", new object[] { intentClass.GetStatic<string>("ACTION_SEND") });
            intent.Call<AndroidJavaObject>("setType", new object[] { "text/plain" });
            intent.Call<AndroidJavaObject>("putExtra", new object[] { intentClass.GetStatic<string>("EXTRA_TEXT"), message });
            intent.Call<AndroidJavaObject>("setPackage", new object[] { packageName });
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("startActivity", new object[] { intent });
        }

        public static void Action_View(string path, string type)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", new object[0]);
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject file = new AndroidJavaObject("java.io.File", new object[] { path });
            AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("fromFile", new object[] { file });
            intent.Call<AndroidJavaObject>("setAction", new object[] { intentClass.GetStatic<string>("ACTION_VIEW") });
            // setDataAndType sets both values in one call because on Android setData clears the
            // type and setType clears the data.
            intent.Call<AndroidJavaObject>("setDataAndType", new object[] { uri, type + "/*" });
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("startActivity", new object[] { intent });
        }

        /// <summary>
        /// getLaunchIntentForPackage returns null for a package that is not installed or has no
        /// launcher activity, so only a non-null Intent gives true.
        /// </summary>
        public static bool IsAppInstalled(string bundleID)
        {
            AndroidJavaObject packageManager = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getPackageManager", new object[0]);
            UnityEngine.Debug.Log(" ********LaunchOtherApp ");
            AndroidJavaObject launchIntent = null;
            try
            {
                launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", new object[] { bundleID });
            }
            catch (Exception exception)
            {
                UnityEngine.Debug.Log("exception" + exception.Message);
            }
            return (launchIntent != null);
        }
    }

    /// <summary>
    /// A length of 0 selects a short toast; any other value selects a long one.
    /// </summary>
    public static void MakeToast(string message, int length)
    {
        string toastLength = string.Empty;
        if (length == 0)
        {
            // Stores the name of the Toast constant rather than its value; the runnable reads the
            // value with GetStatic.
            toastLength = "LENGTH_SHORT";
        }
        else
        {
            toastLength = "LENGTH_LONG";
        }
        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        // The application context is fetched here and captured by the runnable, which passes it to
        // makeText.
        AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext", new object[0]);
        // A Toast has to be created and shown on Android's UI thread, so the work is posted
        // through runOnUiThread instead of running on Unity's thread.
        currentActivity.Call("runOnUiThread", new object[] { new AndroidJavaRunnable(delegate {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            toastClass.CallStatic<AndroidJavaObject>("makeText", new object[] { context, message, toastClass.GetStatic<int>(toastLength) }).Call("show", new object[0]);
        }) });
    }
}
