/*
 * Shows a smoothed frame time and frame rate in a Text every frame.
 */
using UnityEngine;
using JetBrains.Annotations;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
  [SerializeField]
  private Text txt;

  private float deltaTime = 0.0f;

  void Awake()
  {
    if( ! txt )
    {
      txt = GetComponent<Text>();
    }
  }

  void Update()
  {
    // Moving average that shifts the estimate 10% toward the latest frame time, e.g. 0.02 followed
    // by a 0.03 frame gives 0.021.
    deltaTime += ( Time.deltaTime - deltaTime ) * 0.1f;
    
    float msec = deltaTime * 1000.0f;
    float fps = 1.0f / deltaTime;
    string text = string.Format( "{0:0.0} ms ({1:0.} fps)" , msec , fps );

    txt.text = text;
  }
}
