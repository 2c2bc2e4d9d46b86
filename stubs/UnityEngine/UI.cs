// Stand-in for the Unity engine's UI (not Unity's code): UnityEngine.UI's Text, Image and
// InputField and UnityEngine.EventSystems' pointer handlers, with only the members that the game
// calls.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;

        /// <summary>
        /// Sizes the image to its sprite; the stand-in has no sizes, so nothing changes.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class InputField : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
