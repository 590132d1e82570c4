// Stand-in for the Unity engine (not Unity's code): the event system's selection, which calls
// OnSelect on the newly selected object's handlers.
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public class EventSystem : Behaviour
    {
        public GameObject firstSelectedGameObject;
        GameObject selected;

        /// <summary>
        /// The active event system of the scene.
        /// </summary>
        public static EventSystem current
        {
            get { return Object.FindObjectOfType<EventSystem>(); }
        }

        public GameObject currentSelectedGameObject
        {
            get { return selected; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == this.selected)
            {
                return;
            }
            this.selected = selected;
            foreach (var handler in selected == null ? new ISelectHandler[0] : selected.components.OfType<ISelectHandler>().ToArray())
            {
                handler.OnSelect(new BaseEventData());
            }
        }
    }
}
