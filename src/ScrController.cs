using UnityEngine;
#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif

public class ScrController
{
	public delegate void VoidDelegate();
	public delegate void VoidDelegateBoolParameter( bool value );

	public static Vector2 ConvertV3toV2( Vector3 vec )
	{
		return new Vector2( vec.x , vec.y );
	}
	public static Vector2 ConvertV3toV2_Z( Vector3 vec )
	{
		return new Vector2( vec.x , vec.z );
	}

  public static T[] MergeTwoArray<T>( T[] a , T[] b )
  {
    T[] returnedArray = new T[ a.Length + b.Length ];

    for ( int i = 0 ; i < a.Length ; i++ )
    {
      returnedArray[ i ] = a[ i ];
    }

    for ( int i = 0 ; i < b.Length ; i++ )
    {
      returnedArray[ a.Length + i ] = b[ i ];
    }

    return returnedArray;
  }

  public static Transform FindChild( Transform t , string targetName )
  {
    for ( int i = 0 ; i < t.childCount ; i++ )
    {
      Transform result = t.GetChild( i );

      if ( result.name == targetName )
      {
        return result;
      }

      if ( result.childCount > 0 )
      {
        result = FindChild( result , targetName );

        if ( result )
        {
          return result;
        }
      }
    }

    return null;
  }
}
