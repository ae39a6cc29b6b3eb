// Stand-in for the Unity engine's events, UI, TextMeshPro, scene loading and video: only the
// members the game's scripts call. The video player is a device: it prints the clip it plays.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void RemoveAllListeners() => calls = null;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        /// <summary>
        /// A click reaches the button only when it and every CanvasGroup on it and its parents
        /// take it.
        /// </summary>
        public bool Clickable => interactable && gameObject.activeInHierarchy && GetComponentsInParent<CanvasGroup>().All(g => g.interactable && g.blocksRaycasts);

        public bool Click()
        {
            bool taken = Clickable;
            if (taken)
            {
                onClick.Invoke();
            }
            return taken;
        }
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;
        public VideoClip clip;
        private int playedAt = -1;

        public void Play()
        {
            playedAt = Time.frameCount;
            Engine.Log("video plays: " + clip.name);
        }

        // The clip is blank: it ends one frame after Play.
        private void Update()
        {
            if (playedAt >= 0 && Time.frameCount > playedAt)
            {
                playedAt = -1;
                loopPointReached?.Invoke(this);
            }
        }
    }
}
