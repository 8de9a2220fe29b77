/*
 * Lets one public Call method fire every listener set on the inspector's UnityEvent.
 */
using UnityEngine;

using UnityEngine.Events;

public class EventCaller : MonoBehaviour {

	public UnityEvent events;

	public void Call (){
		events.Invoke();
	}
}
