/*
 * StartGlitch records the current local position and a countdown; each Update then places the
 * object at a random offset from that origin, scaled by intensity, until the time runs out.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Jolts the object around its place for a while, then puts it back.
/// </summary>
public class GlitchEffect : MonoBehaviour
{
    private Vector3 origin;
    private float timeLeft, intensity;
    private Vector2 maxOffset;
    private UnityAction onEnd;

    public void StartGlitch(float duration, float intensity, Vector2 maxOffset, UnityAction onStart = null, UnityAction onEnd = null)
    {
        origin = transform.localPosition;
        timeLeft = duration;
        this.intensity = intensity;
        this.maxOffset = maxOffset;
        this.onEnd = onEnd;
        onStart?.Invoke();
    }

    private void Update()
    {
        if (timeLeft <= 0)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        if (timeLeft > 0)
        {
            // Each offset is drawn fresh from the origin rather than added to the last one, so the
            // object never drifts; maxOffset (5, 2) at intensity 2 reaches up to 10 and 4.
            transform.localPosition = origin + new Vector3(Random.Range(-maxOffset.x, maxOffset.x), Random.Range(-maxOffset.y, maxOffset.y), 0) * intensity;
        }
        else
        {
            // Runs once per glitch: timeLeft is now 0 or below, so later Updates return early.
            transform.localPosition = origin;
            onEnd?.Invoke();
        }
    }
}
