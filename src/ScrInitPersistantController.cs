/*
 * When enabled, instantiates every prefab in objs and then calls DataBaseManager's Load with true.
 */
using UnityEngine;

public class ScrInitPersistantController : MonoBehaviour
{
	public GameObject[] objs;
	protected void OnEnable()
	{
		if( objs.Length > 0 )
		{
			for( int i = 0 ; i < objs.Length ; i++ )
			{
				Instantiate( objs [ i ] );
			}
		}

		DataBaseManager.Instance.Load( true );
	}

}
