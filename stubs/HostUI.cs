// Host-side UI controls of the Unity stand-in (no Unity API exists for these): point at, click and type into UI objects.
using System;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Calls the handler on every enabled MonoBehaviour of an active object, as Unity's event system would.</summary>
        static void Pointer<T>(GameObject go, Action<T, PointerEventData> call) where T : class
        {
            if (!go || !go.activeInHierarchy) return;
            RunStarts();
            foreach (var mb in go.GetComponents<MonoBehaviour>())
                if (mb && mb.enabled && mb is T h) call(h, new PointerEventData());
        }

        public static void PointerDown(GameObject go) => Pointer<IPointerDownHandler>(go, (h, e) => h.OnPointerDown(e));
        public static void PointerUp(GameObject go) => Pointer<IPointerUpHandler>(go, (h, e) => h.OnPointerUp(e));
        public static void PointerEnter(GameObject go) => Pointer<IPointerEnterHandler>(go, (h, e) => h.OnPointerEnter(e));
        public static void PointerExit(GameObject go) => Pointer<IPointerExitHandler>(go, (h, e) => h.OnPointerExit(e));

        /// <summary>Pointer down and up, then the Button's onClick when it is enabled on an active object.</summary>
        public static void Click(GameObject go)
        {
            PointerDown(go);
            PointerUp(go);
            if (!go || !go.activeInHierarchy) return;
            var button = go.GetComponent<Button>();
            if (button && button.enabled) button.onClick.Invoke();
        }

        /// <summary>Sets the text of the object's TMP_InputField.</summary>
        public static void Type(GameObject go, string text) => go.GetComponent<TMP_InputField>().text = text;
    }
}
