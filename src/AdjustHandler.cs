using UnityEngine;
#if UNITY_IPHONE || UNITY_XCODE || UNITY_EDITOR
#endif

public class AdjustHandler : MonoBehaviour
{

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
