using UnityEngine;

public static class StaticHelpers 
{
	public static void SendCustomMessage(GameObject receiver_, string fn, GameObject sender)
	{
		if(string.IsNullOrEmpty(fn))
		{
			return;
		}
		
		if (receiver_ != null && receiver_.gameObject.activeInHierarchy)
		{
			receiver_.SendMessage(fn, sender, SendMessageOptions.DontRequireReceiver);
		}		
	}



	public static float iOSVersion
    {
		get
        {
			float result = -1;
#if UNITY_IOS

			string _version = UnityEngine.iOS.Device.systemVersion;
			string[] _args = _version.Split(new char[]{'.'});

			int _digit1 = 0;
			int _digit2 = 0;

			if(_args != null && _args.Length > 0)
			{
				if(int.TryParse(_args[0], out _digit1));
				
				if(_args.Length>1)
				{
					int.TryParse(_args[1], out _digit2);
				}
			}
			
			result = _digit1 + _digit2 * 0.1f;

#endif
			return result;
		}
	}

	public static void Log(string txt)
	{
	}
}
