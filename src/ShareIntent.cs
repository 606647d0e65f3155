/*
 * Builds an Android ACTION_SEND intent carrying plain text through Unity's Java bridge and starts
 * it from the current Unity activity, so the user can pick an app to share with. Both methods
 * build the same intent and differ only in the message, which ends with a store page address built
 * from Application.identifier.
 */
using UnityEngine;
public class ShareIntent
{
	public static void ShareScore(string score)
	{
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
        
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		// The Intent setters return the Intent, hence Call<AndroidJavaObject>; the returned
		// objects are unused.
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "I got score "+score+". Beat me at "+"https://play.google.com/store/apps/details?id=" + Application.identifier + "&hl=en");
 
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// The running activity is read from UnityPlayer's static currentActivity field and used to
		// launch the intent.
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        
		currentActivity.Call ("startActivity", intentObject);
	}
	public static void shareApp()
	{
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Download "+Application.productName+" from "+"https://play.google.com/store/apps/details?id=" + Application.identifier + "&hl=en");
		
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		
		currentActivity.Call ("startActivity", intentObject);
	}
}
