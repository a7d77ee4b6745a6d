using UnityEngine;

public static class StaticHelpers 
{
	public static void SendCustomMessage(GameObject receiver, string fn, GameObject sender)
	{
		if(string.IsNullOrEmpty(fn))
		{
			return;
		}
		
		if (receiver != null && receiver.gameObject.activeInHierarchy)
		{
			receiver.SendMessage(fn, sender, SendMessageOptions.DontRequireReceiver);
		}		
	}



	public static float iOSVersion
    {
		get
        {
			float result = -1;
#if UNITY_IOS

			string version = UnityEngine.iOS.Device.systemVersion;
			string[] versionParts = version.Split(new char[]{'.'});

			int major = 0;
			int minor = 0;

			if(versionParts != null && versionParts.Length > 0)
			{
				int.TryParse(versionParts[0], out major);
				
				if(versionParts.Length>1)
				{
					int.TryParse(versionParts[1], out minor);
				}
			}
			
			result = major + minor * 0.1f;

#endif
			return result;
		}
	}

	public static void Log(string txt)
	{
	}
}
