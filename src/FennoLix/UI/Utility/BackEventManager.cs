/*
 * Keeps one back-callback stack that lasts across scene loads. Screens push actions with
 * AddAction, and Escape pops and runs the newest one. The instance is found or created on first
 * use of Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace FennoLix.UI.Utility{
	public class BackEventManager : MonoBehaviour {

		static BackEventManager m_instance;
		public List<UnityAction> actions;

		public static BackEventManager Instance{
			get{
				if (!m_instance)
				{
					InitInstance();
				}
				return m_instance;
			}
		}

		static void InitInstance(){
			// Init runs even on an instance found in the scene, so the list always starts empty
			// here.
			m_instance = FindObjectOfType<BackEventManager>();
			if (!m_instance)
			{
				m_instance = new GameObject("BackEventManager").AddComponent<BackEventManager>();
			}
			m_instance.Init();
			DontDestroyOnLoad(m_instance.gameObject);
		}


		void Init(){
			actions = new List<UnityAction> ();
		}
		public void AddAction(UnityAction newAction){
			actions.Add (newAction);
		}
		/// <summary>
		/// Drops the newest action without running it, and does nothing on an empty stack.
		/// </summary>
		public void RemoveLastAction(){
			if (actions.Count == 0) {
				return;
			}
			actions.RemoveAt (actions.Count-1);
		}
		public void RemoveAllActions(){
			actions = new List<UnityAction> ();
		}
		public void ApplyBack(){
			if (actions.Count == 0) {
				return;
			}
			// Removed before it runs, so a back action that it adds stays.
			UnityAction action = actions [actions.Count - 1];
			actions.RemoveAt (actions.Count-1);
			action ();
		}

		protected void Update(){
			if (Input.GetKeyDown (KeyCode.Escape)) {
				ApplyBack ();
			}
		}
	}
}
