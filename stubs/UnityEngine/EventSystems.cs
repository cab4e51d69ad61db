// Stand-in for Unity's event system (UnityEngine.EventSystems): the host sends a pointer entering
// an object through the scene's EventSystem, as the engine's raycast would.
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }

    public class EventSystem : Behaviour
    {
        /// <summary>
        /// Calls OnPointerEnter on the target's enabled handlers.
        /// </summary>
        public void PointerEnter(GameObject target)
        {
            foreach (IPointerEnterHandler handler in target.components.OfType<IPointerEnterHandler>().ToList())
            {
                if (((Behaviour)handler).enabled)
                {
                    handler.OnPointerEnter(new PointerEventData());
                }
            }
        }
    }

    public class StandaloneInputModule : Behaviour
    {
        public bool forceModuleActive;
    }
}
