/*
 * Scrolls a RawImage's texture sideways by moving uvRect x from MinMax.x toward MinMax.y at Speed
 * units per second. Once x reaches or passes MinMax.y, it jumps back to MinMax.x.
 */
using UnityEngine;
using UnityEngine.UI;

public class UVImageRawMoveController : MonoBehaviour
{
  protected RawImage Rectangle;

  public float Speed = 1;
  public Vector2 MinMax = new Vector2( -1 , 1 );

  protected void Start ()
  {
    Rectangle = GetComponent<RawImage>();
    SetRectangleX( MinMax.x );
  }

  protected void Update ()
  {
    // With the defaults Speed 1 and range -1 to 1, the offset climbs for about two seconds and
    // then snaps back to -1.
    if ( Rectangle.uvRect.x < MinMax.y )
    {
      AddRectangleX( Speed * Time.deltaTime );
    }
    else
    {
      SetRectangleX( MinMax.x );
    }
  }

  void AddRectangleX( float v )
  {
    Rectangle.uvRect = new Rect( Rectangle.uvRect.x + v ,
                                 Rectangle.uvRect.y ,
                                 Rectangle.uvRect.width ,
                                 Rectangle.uvRect.height );
  }
  void SetRectangleX( float v )
  {
    Rectangle.uvRect = new Rect( v ,
                                 Rectangle.uvRect.y ,
                                 Rectangle.uvRect.width ,
                                 Rectangle.uvRect.height );
  }
}
