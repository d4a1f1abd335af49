/*
 * Forwards event and page-view strings to static methods of an Android Java plugin class, skipping
 * every call off Android. Init first passes the current UnityPlayer activity to the plugin, and
 * Dispose releases the Java class handle.
 */
using System;
using UnityEngine;

public class GANTracker : IDisposable
{
    private bool calledInit;

    private AndroidJavaClass cls_GANPlugin = new AndroidJavaClass("com.unity3d.Plugin.GANTracker");

    public GANTracker()
    {
    }

    public void Init()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    cls_GANPlugin.CallStatic("Init", activity);
                }
            }
        }

        // Set outside the platform check, so isInitialized returns true after Init on any
        // platform, even when no Java call was made.
        calledInit = true;
    }

    public void trackEvent(string s1, string s2, string s3)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            cls_GANPlugin.CallStatic("trackEvent", new object[] { s1, s2, s3 });
        }
    }

    public void trackPageview(string s)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            cls_GANPlugin.CallStatic("trackPageview", new object[] { s });
        }
    }

    public bool isInitialized()
    {
        return calledInit;
    }

    public String getLocale()
    {
        // Reads a static Java field without the platform check.
        return this.cls_GANPlugin.GetStatic<String>("country");
    }

    public void Dispose()
    {
        cls_GANPlugin.Dispose();
    }
}
