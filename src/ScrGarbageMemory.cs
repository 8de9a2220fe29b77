using UnityEngine;
using System;

public class ScrGarbageMemory : MonoBehaviour
{
  // Use this for initialization
  void Start ()
  {
  }

  // Update is called once per frame
  void Update ()
  {
    // Forces a full collection every 30th frame, about twice a second at 60 fps.
    if ( Time.frameCount % 30 == 0 )
    {
      GC.Collect();
    }
  }
}
