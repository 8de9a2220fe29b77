/*
 * Opens URL through the platform handler when LoadURL is called and URL is not null.
 */
using UnityEngine;

public class ScrLoadURL : MonoBehaviour
{
  public string URL;

  public void LoadURL ()
  {
    if ( URL != null )
    {
      Application.OpenURL( URL );
    }
  }
}
