/*
 * Sets position or scale at once, or glides the object from its current local position to a
 * target, with Update advancing progress each frame until it reaches 1.
 */
using UnityEngine;
using UnityEngine.Events;

public class Moveable : MonoBehaviour
{
    private Vector3 start, target;
    /// <summary>
    /// Progress starts at 1, so Update does nothing until SmoothMovement resets it to 0.
    /// </summary>
    private float speed, progress = 1;
    private UnityAction onEnd, afterEnd;

    public void MoveInstantly(Vector3 position)
    {
        transform.localPosition = position;
    }

    public void ScaleInstantly(Vector3 scale)
    {
        transform.localScale = scale;
    }

    /// <summary>
    /// Moves to the target in 1/speed seconds, then calls onEnd and afterEnd in that order.
    /// </summary>
    public void SmoothMovement(Vector3 target, float speed, UnityAction onEnd, UnityAction afterEnd)
    {
        start = transform.localPosition;
        this.target = target;
        this.speed = speed;
        this.onEnd = onEnd;
        this.afterEnd = afterEnd;
        progress = 0;
    }

    private void Update()
    {
        if (progress >= 1)
        {
            return;
        }
        // Speed 2 with 0.02 s frames adds 0.04 a frame and arrives after 25 frames; Lerp clamps
        // any overshoot to the target.
        progress += Time.deltaTime * speed;
        transform.localPosition = Vector3.Lerp(start, target, progress);
        if (progress >= 1)
        {
            onEnd?.Invoke();
            afterEnd?.Invoke();
        }
    }
}
