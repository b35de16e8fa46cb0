using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Click routing by message: a click on the target sends method to the receiver with the target
/// GameObject as argument (the panels route to their Click(GameObject)).
/// </summary>
public class EventInterface : MonoBehaviour, IPointerClickHandler {
	//运行时设置，不会被 Instantiate 复制
	private GameObject receiver;
	private string method;

	public static void AddOnEvent(GameObject target, GameObject receiver, string method, string type = "onClick"){
		EventInterface ev = target.GetComponent<EventInterface> ();
		if (ev == null) {
			ev = target.AddComponent<EventInterface> ();
		}
		ev.receiver = receiver;
		ev.method = method;
	}

	public void OnPointerClick(PointerEventData eventData){
		if (receiver != null) {
			receiver.SendMessage (method, gameObject);
		}
	}
}
