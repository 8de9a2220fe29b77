/*
 * Generic singleton base. Instance returns the stored component of type T, or searches the scene
 * when none is stored. Enabling stores this component, and disabling or destroying it clears the
 * field.
 */
using UnityEngine;

public class MonoBehaviourSinglton<T> : MonoBehaviour where T : Component
{
  private static T m_instance;

  public static T Instance
  {
    get
    {
      if ( MonoBehaviourSinglton<T>.m_instance == null )
      {
        MonoBehaviourSinglton<T>.m_instance = GameObject.FindObjectOfType<T>();
      }
      return MonoBehaviourSinglton<T>.m_instance;
    }
  }

  protected virtual void OnEnable()
  {
    // When the subclass is not T, this as T gives null and Instance falls back to searching.
    MonoBehaviourSinglton<T>.m_instance = ( this as T );
  }
  protected virtual void OnDisable()
  {
    MonoBehaviourSinglton<T>.m_instance = null;
  }
  protected virtual void OnDestroy()
  {
    MonoBehaviourSinglton<T>.m_instance = null;
  }
}
