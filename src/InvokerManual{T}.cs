/*
 * Abstract base that delays callbacks taking one stored value. Update runs and removes every entry
 * whose start plus delay is below the supplied time, and Stop discards the rest.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public abstract class InvokerManual<T>
{
  struct FuncData
  {
    public float startTime;
    public float playTime;
    public Action<T> Event;
    public T value;

    public bool ApplyPlay( ref float time )
    {
      if( ( startTime + playTime ) < time )
      {
        Event.Invoke( value );
        return true;
      }
      return false;
    }
  }
  List<FuncData> lst;
  float timeNow;

  public void Add( Action<T> func , T value , float time )
  {
    if( lst == null )
    {
      lst = new List<FuncData>();
    }

    FuncData fun = new FuncData();
    fun.Event = func;
    fun.playTime = time;
    // startTime comes from the last Update call, so an Add made before any Update measures its
    // delay from 0.
    fun.startTime = timeNow;

    fun.value = value;

    lst.Add( fun );
  }
  public void Update( float timeNow )
  {
    this.timeNow = timeNow;

    if( lst == null || lst.Count == 0 ) return;

    for( int i = 0 ; i < lst.Count ; i++ )
    {
      if( lst[ i ].ApplyPlay( ref timeNow ) )
      {
        // Stepping back keeps the loop from skipping the item that shifted into this slot.
        lst.Remove( lst[ i ] );

        if( lst.Count != 0 )
        {
          i--;
        }
      }
    }
  }
  public void Stop()
  {
    lst = new List<FuncData>();
  }
}
