// Stands in for the tweening library (iTween): MoveTo moves an object to a position over a time, frame by frame.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from;
    Vector3 to;
    float duration;
    float elapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = position;
        tween.duration = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        transform.position = Vector3.Lerp(from, to, duration > 0 ? elapsed / duration : 1);
        if (elapsed >= duration)
            Destroy(this);
    }
}
