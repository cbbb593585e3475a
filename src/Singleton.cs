using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	// The one object of this type: found in the scene, or else made on a new object that is kept across scenes.
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
			}
			if (instance == null)
			{
				GameObject obj = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(obj);
				instance = obj.AddComponent<T>();
			}
			return instance;
		}
	}
}
