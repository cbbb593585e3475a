// Stands in for the analytics plug-in: logs the screens it is told of. It wakes in the first scene and is kept across scenes.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public static GoogleAnalytics instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LogScreen(string title)
    {
        Debug.Log("Analytics: " + title);
    }
}
