/*
 * Keeps one persistent instance whose Requirements are joined into the Facebook login permissions,
 * and reports the login outcome through LoginCallback as FB.IsLoggedIn.
 */
using UnityEngine;
using System.Text;
using System;

public class FBBridge : MonoBehaviour
{
	public string[] Requirements;

    private static FBBridge _instance;
	public static event Action<bool> LoginCallback;

    void Awake()
    {
        // A second instance destroys its object and leaves _instance as it was.
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        _instance = this;
    }

    public static void Authorize()
	{
		var builder = new StringBuilder();
		// Authorize needs an awakened instance; Requirements email and user_friends become
		// email,user_friends with no trailing comma.
		for(int i = 0; i < _instance.Requirements.Length; i++)
		{
			builder.Append(_instance.Requirements[i]);
			if(i < _instance.Requirements.Length -1)
			{
				builder.Append(",");
			}
		}
		FB.Login(builder.ToString(), OnAuthorized);
	}

	private static void OnAuthorized(FBResult result)
	{
		if(LoginCallback != null)
			LoginCallback(FB.IsLoggedIn);
	}
}
