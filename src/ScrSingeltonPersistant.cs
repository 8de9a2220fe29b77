/*
 * Two generic singleton bases, each with one static field per type T. Instance returns the last
 * enabled T, or searches the scene when none is stored, and disabling clears the field. The Full
 * variant also keeps its instance's GameObject across scene loads and creates a new GameObject
 * holding T when the search finds nothing.
 */
using UnityEngine;

public class SingltonPersistantMonoBehaviour<T> : MonoBehaviour where T : Component
{
  private static T m_instance;
  public static T Instance
  {
    get
    {
      if ( SingltonPersistantMonoBehaviour<T>.m_instance == null )
      {
        SingltonPersistantMonoBehaviour<T>.m_instance = FindObjectOfType( typeof( T ) ) as T;
      }

      return SingltonPersistantMonoBehaviour<T>.m_instance;
    }
  }

  protected virtual void OnEnable ()
  {
    // If the subclass is not T this stores null, so the next Instance read searches the scene
    // again.
    SingltonPersistantMonoBehaviour<T>.m_instance = this as T;
  }

  protected virtual void OnDisable ()
  {
    SingltonPersistantMonoBehaviour<T>.m_instance = null;
  }
}
/// <summary>
/// Unlike the class above, Instance falls back to creating an object, and both a found and a
/// created instance survive scene loads.
/// </summary>
public class SingltonPersistantFullMonoBehaviour<T> : MonoBehaviour where T : Component
{
  private static T m_instance;
  public static T Instance
  {
    get
    {
      if ( SingltonPersistantFullMonoBehaviour<T>.m_instance == null )
      {
        InitInstanceStatic();
      }

      return SingltonPersistantFullMonoBehaviour<T>.m_instance;
    }
  }

  static void InitInstanceStatic ()
  {
    SingltonPersistantFullMonoBehaviour<T>.m_instance = FindObjectOfType( typeof( T ) ) as T;
		 
    if ( SingltonPersistantFullMonoBehaviour<T>.m_instance != null )
    {
      DontDestroyOnLoad( SingltonPersistantFullMonoBehaviour<T>.m_instance.gameObject );
      return;
    }
		 
    // The created object is named New GameObject whatever T is.
    SingltonPersistantFullMonoBehaviour<T>.m_instance = new GameObject( "New GameObject" ).AddComponent<T>();
    DontDestroyOnLoad( SingltonPersistantFullMonoBehaviour<T>.m_instance.gameObject );
  }

  protected virtual void OnEnable ()
  {
    SingltonPersistantFullMonoBehaviour<T>.m_instance = this as T;
    DontDestroyOnLoad( gameObject );
  }

  protected virtual void OnDisable ()
  {
    SingltonPersistantFullMonoBehaviour<T>.m_instance = null;
  }

  protected virtual void InitInstance ()
  {

  }
}
