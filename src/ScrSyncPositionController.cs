/*
 * Each frame, copies the target's position onto this object for each axis whose flag is set and
 * keeps its own value on the others. It does nothing while target is missing.
 */
using UnityEngine;

public class ScrSyncPositionController : MonoBehaviourSinglton<ScrSyncPositionController>
{
	public Transform target;
	public bool X;
	public bool Y;
	public bool Z;

	protected Transform tr;

	protected void Awake()
	{
		tr = transform;
	}
	protected void Update ()
	{
		if( !target ) return;

		tr.position = new Vector3( X == true ? target.position.x : tr.position.x ,
		                           Y == true ? target.position.y : tr.position.y , 
		                           Z == true ? target.position.z : tr.position.z );
	}
}
