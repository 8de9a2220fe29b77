/*
 * Delays callbacks that take two arguments, which are stored with each entry when it is added.
 * Each Update passes in the current time and runs every entry whose start plus delay is below it.
 * Unlike the single-argument versions, Update creates the list when it is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class InvokerManual<T0 , T1>
{
  struct FuncData
  {
    public float startTime;
    public float playTime;
    public Action<T0 , T1> Event;

    public T0 value1;
    public T1 value2;

    public bool ApplyPlay( float time )
    {
      // With start 1 and delay 0.5, an Update at 1.5 does nothing and one at 1.6 runs the callback
      // with the stored values.
      if( ( startTime + playTime ) < time )
      {
        Event.Invoke( value1 , value2 );
        return true;
      }
      return false;
    }
  }
  List<FuncData> lst;
  float timeNow;

  public void Add( Action<T0 , T1> func , T0 value1 , T1 value2 , float time )
  {
    if( lst == null )
    {
      lst = new List<FuncData>();
    }

    FuncData fun = new FuncData();
    fun.Event = func;
    fun.playTime = time;
    fun.startTime = timeNow;

    fun.value1 = value1;
    fun.value2 = value2;

    lst.Add( fun );
  }
  public void Update( float timeNow )
  {
    this.timeNow = timeNow;

    if( lst == null )
    {
      lst = new List<FuncData>();
    }

    if( lst.Count == 0 )
      return;

    for( int i = 0 ; i < lst.Count ; i++ )
    {
      if( lst[ i ].ApplyPlay( timeNow ) )
      {
        // RemoveAt shifts later entries down one slot, so stepping i back makes the loop check the
        // entry that moved into this index.
        lst.RemoveAt( i );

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
