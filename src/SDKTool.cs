/*
 * Lazily created singleton component that survives scene loads. It schedules and cancels Android
 * local notifications through a Java plugin class, reports an affiliate conversion whenever the
 * app resumes, and its Init parents TwitterAPI's transform under its own.
 */
using UnityEngine;

public class SDKTool : MonoBehaviour {



	private static SDKTool _instance = null;

	public static SDKTool Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject obj = new GameObject ();
				obj.name = "SDKTool";
				GameObject.DontDestroyOnLoad (obj);
				_instance = obj.AddComponent<SDKTool>();

				obj.SetActive (true);
			}
			return _instance;
		}
	}



	public void Init(){


		TwitterAPI.Instance.transform.parent = this.transform;

	}

	public void  InitZucksAffiliate()
	{
		ZucksMeasurePlugin.setConversionWithcode("YOUR_ZUCKS_CONVERSION_CODE", "YOUR_ZUCKS_CONVERSION_KEY");


	}

	public void AddNotification(string message,double second,int id)
	{
		// One second is added before the value is truncated to int, so 2.7 becomes 3.
		second = second + 1;
		using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using (AndroidJavaObject obj_plugin = new AndroidJavaObject("com.sdk.PushPlugin"))
				{
					// An id of 0 is replaced by a random id in [0, 10000000).
					if (id == 0) {
						id = UnityEngine.Random.Range (0, 10000000);
					}
					obj_plugin.CallStatic ("AddNotification", obj_Activity,message,(int)second,id);
				}
			}
		}
	}

	public void  RemoveLocalNotification(string ids = "")
	{
		// An empty or null argument removes every id returned by PushManager.AllEventStr.
		if (string.IsNullOrEmpty (ids)) {
			ids = Scripts.Manager.PushManager.AllEventStr ();

		}
		using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using (AndroidJavaObject obj_plugin = new AndroidJavaObject("com.sdk.PushPlugin"))
				{
					obj_plugin.CallStatic ("RemoveNotification",obj_Activity,ids);
				}
			}
		}
	}

	/// <summary>
	/// Runs only on resume (pause is false), not when the app is paused.
	/// </summary>
	void OnApplicationPause( bool pause  ){
		if (!pause) {
			InitZucksAffiliate ();  
		}
	}
}
