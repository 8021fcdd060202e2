// Stand-in for Unity's UI members that the scripts call (UnityEngine.UI.Image, EventSystems,
// SceneManagement) and TextMeshPro's TextMeshProUGUI: not Unity. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// Its screen rectangle, in pixels, is centred on its transform's position and as wide and
    /// high as its transform's localScale.
    /// </summary>
    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        /// <summary>
        /// Reports the active, enabled images whose screen rectangle holds the pointer.
        /// </summary>
        public void RaycastAll(PointerEventData p_eventData, List<RaycastResult> p_raycastResults)
        {
            foreach (UI.Image image in EngineLoop.Active<UI.Image>())
            {
                Vector3 center = image.transform.position;
                Vector3 size = image.transform.localScale;
                if (image.enabled && System.Math.Abs(p_eventData.position.x - center.x) <= size.x / 2f && System.Math.Abs(p_eventData.position.y - center.y) <= size.y / 2f)
                {
                    p_raycastResults.Add(new RaycastResult { gameObject = image.gameObject });
                }
            }
        }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem p_eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene loads at the end of the frame.
        /// </summary>
        public static void LoadScene(string p_sceneName)
        {
            EngineLoop.LoadAtFrameEnd(p_sceneName);
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text { get; set; }
    }
}
