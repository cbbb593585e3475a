/*
 * In Awake, turns emission off on this object's particle systems and those of its children. One
 * frame later it turns emission back on and calls Play(true) on each system.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour {

    private ParticleSystem[] systems;
    void Awake()
    {
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in systems)
        {
            ps.enableEmission = false;
        }
        StartCoroutine("WaitFrame");
    }

    private IEnumerator WaitFrame()
    {
        // Yielding null resumes the coroutine on the next frame.
        yield return null;
        foreach (ParticleSystem ps in systems)
        {
            ps.enableEmission = true;
            ps.Play(true);
        }
    }
}
