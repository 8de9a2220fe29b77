/*
 * Runs parameterless callbacks after a delay, measured against the time last passed to Update. Add
 * stamps each entry with that stored time. Update runs and removes every entry whose start plus
 * delay is below the new time. Stop drops all pending entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public abstract class InvokerManual
{
  [Serializable]
  public struct FuncData
  {
    public float startTime;
    public float playTime;
    public Action Event;

    public bool ApplyPlay( ref float time )
    {
      // The comparison is strict: with start 2 and delay 3, the event fires on the first Update
      // whose time is above 5, not at exactly 5.
      if( ( startTime + playTime ) < time )
      {
        Event.Invoke();
        return true;
      }
      return false;
    }
  }

  [SerializeField]
  List<FuncData> lst;

  [SerializeField]
  float timeNow;

  public void Add( Action func , float time )
  {
    if( lst == null )
    {
      lst = new List<FuncData>();
    }
    FuncData fun = new FuncData();
    fun.Event = func;
    fun.playTime = time;
    fun.startTime = timeNow;

    lst.Add( fun );
  }
  public void Update( float timeNow )
  {
    this.timeNow = timeNow;

    if( lst == null || lst.Count == 0 )
      return;

    for( int i = 0 ; i < lst.Count ; i++ )
    {
      if( lst [ i ].ApplyPlay( ref timeNow ) )
      {
        // After removal the index steps back so the next item is not skipped.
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
