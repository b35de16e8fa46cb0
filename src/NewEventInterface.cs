using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Click routing by callback. "ButtononClick" adds to the object's Button.onClick; "onClick" sets
/// this component's callback, replacing an earlier one.
/// </summary>
public class NewEventInterface : MonoBehaviour, IPointerClickHandler {
	public delegate void EventCallback(Transform tr);
	//运行时设置，不会被 Instantiate 复制
	private EventCallback callback;

	public static void AddOnEvent(Transform tr, EventCallback cb, string type = "onClick"){
		if (type == "ButtononClick") {
			tr.GetComponent<Button> ().onClick.AddListener (() => cb (tr));
			return;
		}
		NewEventInterface ev = tr.GetComponent<NewEventInterface> ();
		if (ev == null) {
			ev = tr.gameObject.AddComponent<NewEventInterface> ();
		}
		ev.callback = cb;
	}

	public void OnPointerClick(PointerEventData eventData){
		if (callback != null) {
			callback (transform);
		}
	}
}
