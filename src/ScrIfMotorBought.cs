/*
 * At Start, destroys its GameObject if the player's motors include a bought entry whose name
 * matches MotorcycleName.
 */
using UnityEngine;

public class ScrIfMotorBought : MonoBehaviour
{
	public string MotorcycleName;

	void Start ()
	{
		for( int i = 0 ; i < DataBaseManager.Instance.Player.Motors.Length ; i++ )
		{
			if( DataBaseManager.Instance.Player.Motors [ i ].name == MotorcycleName && DataBaseManager.Instance.Player.Motors [ i ].bought )
			{
				Destroy( gameObject );
			}
		}
	}
}
