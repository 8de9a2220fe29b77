/*
 * Generic singleton base. Instance returns the stored T, or a T found in the scene, or creates a
 * GameObject named after T and adds T to it. Enabling stores the component, and disabling clears
 * the field so the next read looks again.
 */
using UnityEngine;

public class SingltonFullMonoBehaviour<T> : MonoBehaviour where T : Component
{
  private static T m_instance;
  public static T Instance
  {
    get
    {
      if ( SingltonFullMonoBehaviour<T>.m_instance == null )
      {
        InitInstanceStatic();
      }
		 
      return SingltonFullMonoBehaviour<T>.m_instance;
    }
  }

  static void InitInstanceStatic ()
  {
    SingltonFullMonoBehaviour<T>.m_instance = ( FindObjectOfType( typeof( T ) ) as T );

    if ( SingltonFullMonoBehaviour<T>.m_instance != null )
    {
      return;
    }
		 
    // Named after the type, e.g. a TimeManager created here appears as a GameObject called
    // TimeManager.
    SingltonFullMonoBehaviour<T>.m_instance = new GameObject( typeof( T ).Name ).AddComponent<T>();
  }

  protected virtual void OnEnable ()
  {
    SingltonFullMonoBehaviour<T>.m_instance = this as T;
  }

  protected virtual void OnDisable ()
  {
    SingltonFullMonoBehaviour<T>.m_instance = null;
  }

  protected virtual void InitInstance ()
  {
  }
}
