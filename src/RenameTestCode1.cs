using UnityEngine;

/// <summary>
/// Has no behaviour; both Unity messages are empty.
/// </summary>
public class RenameTestCode1 : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
