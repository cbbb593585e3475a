/*
 * Initializes NetworkChecker, then loads HomeScreen after two seconds, or at once if Escape is
 * pressed.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour
{
    // Use this for initialization
    IEnumerator Start()
    {
        Singleton<NetworkChecker>.Instance.Initialize();

        yield return new WaitForSeconds(2f);
        Application.LoadLevel("HomeScreen");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("HomeScreen");
        }
    }
}
