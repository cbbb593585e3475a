/*
 * Keeps the static isInternetConnected flag current by reading Application.internetReachability
 * every frame in Update; the InternetCheck coroutine, when started, sets it instead from a web
 * request repeated every ten seconds.
 */
using UnityEngine;
using System.Collections;

public class NetworkChecker : Singleton<NetworkChecker>
{
	public static bool isInternetConnected = false;
	
	public void Initialize()
	{
		
	}
	
	void Start()
	{
	}
	
	void Update()
	{
		isInternetConnected = !(Application.internetReachability == NetworkReachability.NotReachable);
	}
	
	IEnumerator InternetCheck()
	{
		while(true)
	    {
	        WWW www = new WWW("http://www.google.com");
			yield return www;
			if (www.error != null)
			{
				isInternetConnected = false;
			}
			else
			{
				isInternetConnected = true;
			}
	        
	        yield return new WaitForSeconds(10.0f);
	        yield return null;
	    }
	}
}
