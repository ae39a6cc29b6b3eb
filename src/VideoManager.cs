/*
 * Plays the clip at an index of its clips array and, when the player reaches the end of that clip,
 * calls the onEnd passed to the latest PlayVideo.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;

/// <summary>
/// Plays a video clip and calls back when it ends.
/// </summary>
public class VideoManager : MonoBehaviour
{
    private static VideoManager instance;

    public static VideoManager MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<VideoManager>();
            }
            return instance;
        }
    }

    [SerializeField]
    private VideoPlayer videoPlayer;
    [SerializeField]
    private VideoClip[] clips;
    private UnityAction onEnd;

    private void Awake()
    {
        // Subscribed once here, so videoPlayer must already be set when Awake runs.
        videoPlayer.loopPointReached += OnVideoEnd;
    }

    public void PlayVideo(int index, UnityAction onEnd)
    {
        this.onEnd = onEnd;
        videoPlayer.clip = clips[index];
        videoPlayer.Play();
    }

    private void OnVideoEnd(VideoPlayer source)
    {
        onEnd?.Invoke();
    }
}
