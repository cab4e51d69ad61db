/*
 * After each scene load, adds a GameObject carrying an EventSystem and a StandaloneInputModule if
 * the new scene has no EventSystem.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemChecker : MonoBehaviour
{
    void OnLevelWasLoaded()
    {
        if (!FindObjectOfType<EventSystem>())
        {
            var eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();
			var module = eventSystem.AddComponent<StandaloneInputModule>();
            module.forceModuleActive = true;
        }
    }
}
