using System;
using UnityEngine;

public static class Sylevo
{
    /// <summary>
    /// Each helper builds an Android intent through Java interop and starts it from the current
    /// Unity activity.
    /// </summary>
    public static class Intent
    {
        public static void Action_Application_Settings(string packageName)
        {
            new AndroidJavaClass("android.content.Intent");
            // Opens the system settings page for the given package via its package: URI.
            AndroidJavaObject obj3 = new AndroidJavaObject("android.content.Intent", new object[] { "android.settings.APPLICATION_DETAILS_SETTINGS" });
            AndroidJavaObject obj4 = new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("parse", new object[] { "package:" + packageName });
            obj3.Call<AndroidJavaObject>("setData", new object[] { obj4 });
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("startActivity", new object[] { obj3 });
        }

        public static void Action_Send(string path, string type, string title = "")
        {
            AndroidJavaClass class2 = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject obj3 = new AndroidJavaObject("android.content.Intent", new object[0]);
            obj3.Call<AndroidJavaObject>("setAction", new object[] { class2.GetStatic<string>("ACTION_SEND") });
            obj3.Call<AndroidJavaObject>("setType", new object[] { type + "/*" });
            obj3.Call<AndroidJavaObject>("putExtra", new object[] { class2.GetStatic<string>("EXTRA_TITLE"), title });
            AndroidJavaClass class3 = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject obj4 = new AndroidJavaObject("java.io.File", new object[] { path });
            AndroidJavaObject obj5 = class3.CallStatic<AndroidJavaObject>("fromFile", new object[] { obj4 });
            obj3.Call<AndroidJavaObject>("putExtra", new object[] { class2.GetStatic<string>("EXTRA_STREAM"), obj5 });
            AndroidJavaObject obj6 = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject obj7 = class2.CallStatic<AndroidJavaObject>("createChooser", new object[] { obj3, "Share Via" });
            obj6.Call("startActivity", new object[] { obj7 });
        }

        /// <summary>
        /// Same as the chooser overload but sends directly to one package, with no chooser shown.
        /// </summary>
        public static void Action_Send(string path, string type, string packageName, string title = "")
        {
            AndroidJavaClass class2 = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject obj3 = new AndroidJavaObject("android.content.Intent", new object[0]);
            obj3.Call<AndroidJavaObject>("setAction", new object[] { class2.GetStatic<string>("ACTION_SEND") });
            obj3.Call<AndroidJavaObject>("setType", new object[] { type + "/*" });
            obj3.Call<AndroidJavaObject>("putExtra", new object[] { class2.GetStatic<string>("EXTRA_TITLE"), title });
            AndroidJavaClass class3 = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject obj4 = new AndroidJavaObject("java.io.File", new object[] { path });
            AndroidJavaObject obj5 = class3.CallStatic<AndroidJavaObject>("fromFile", new object[] { obj4 });
            obj3.Call<AndroidJavaObject>("putExtra", new object[] { class2.GetStatic<string>("EXTRA_STREAM"), obj5 });
            obj3.Call<AndroidJavaObject>("setPackage", new object[] { packageName });
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("startActivity", new object[] { obj3 });
        }

        /// <summary>
        /// Sends plain text to the given package only; startActivity receives no chooser.
        /// </summary>
        public static void Action_Send_Text(string message, string packageName)
        {
            AndroidJavaClass class2 = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject obj3 = new AndroidJavaObject("android.content.Intent", new object[0]);
            obj3.Call<AndroidJavaObject>("setAction", new object[] { class2.GetStatic<string>("ACTION_SEND") });
            obj3.Call<AndroidJavaObject>("setType", new object[] { "text/plain" });
            obj3.Call<AndroidJavaObject>("putExtra", new object[] { class2.GetStatic<string>("EXTRA_TEXT"), message });
            obj3.Call<AndroidJavaObject>("setPackage", new object[] { packageName });
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("startActivity", new object[] { obj3 });
        }

        public static void Action_View(string path, string type)
        {
            AndroidJavaClass class2 = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject obj3 = new AndroidJavaObject("android.content.Intent", new object[0]);
            AndroidJavaClass class3 = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject obj4 = new AndroidJavaObject("java.io.File", new object[] { path });
            AndroidJavaObject obj5 = class3.CallStatic<AndroidJavaObject>("fromFile", new object[] { obj4 });
            obj3.Call<AndroidJavaObject>("setAction", new object[] { class2.GetStatic<string>("ACTION_VIEW") });
            // Data and type are set together because setting them separately would clear the one
            // set first.
            obj3.Call<AndroidJavaObject>("setDataAndType", new object[] { obj5, type + "/*" });
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("startActivity", new object[] { obj3 });
        }

        /// <summary>
        /// Treats an app as installed when the package manager returns a launch intent for it, so
        /// installed apps without a launcher entry report false.
        /// </summary>
        public static bool IsAppInstalled(string bundleID)
        {
            AndroidJavaObject obj2 = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getPackageManager", new object[0]);
            UnityEngine.Debug.Log(" ********LaunchOtherApp ");
            AndroidJavaObject obj3 = null;
            try
            {
                obj3 = obj2.Call<AndroidJavaObject>("getLaunchIntentForPackage", new object[] { bundleID });
            }
            catch (Exception exception)
            {
                UnityEngine.Debug.Log("exception" + exception.Message);
            }
            return (obj3 != null);
        }
    }

    /// <summary>
    /// Shows an Android toast; a length of 0 is short and any other value is long.
    /// </summary>
    public static void MakeToast(string message, int length)
    {
        string toastLength = string.Empty;
        if (length == 0)
        {
            toastLength = "LENGTH_SHORT";
        }
        else
        {
            toastLength = "LENGTH_LONG";
        }
        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext", new object[0]);
        // Toasts must be created on the Android UI thread, not the Unity thread.
        currentActivity.Call("runOnUiThread", new object[] { new AndroidJavaRunnable(delegate {
            AndroidJavaClass class2 = new AndroidJavaClass("android.widget.Toast");
            // The field name selects the Toast duration constant by reflection.
            class2.CallStatic<AndroidJavaObject>("makeText", new object[] { context, message, class2.GetStatic<int>(toastLength) }).Call("show", new object[0]);
        }) });
    }
}
