/*
 * Steps through a list of camera filter components, keeping one enabled and showing its name in a
 * Text. ChangeFilter disables the current filter, moves the index forward or back with wraparound,
 * and enables the new one. ChangeState toggles the current filter. filters must not be empty when
 * Awake runs.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ScrTestCamFilterController : MonoBehaviour
{
	[Serializable]
	public struct FilterStruct
	{
		public string name;
		public MonoBehaviour filter;

		public void Enable( Text text )
		{
			text.text = name;
			filter.enabled = true;
		}
		public void Disable()
		{
			filter.enabled = false;
		}

		public void ChangeState()
		{
			filter.enabled = ( filter.enabled ) ? false : true;
		}
	}
	public Text nameFilter;
	public FilterStruct[] filters;

	private int now = 0;

	void Awake()
	{
		filters[ now ].Enable( nameFilter );
	}

	public void ChangeFilter( bool next )
	{
		if( next )
		{
			filters [ now ].Disable();
			// With 3 filters, going next from index 2 wraps to 0, and going back from 0 moves to
			// 2.
			if( now < filters.Length - 1 )
			{
				now++;
			}
			else
			{
				now = 0;
			}
			filters [ now ].Enable( nameFilter );
		}
		else
		{
			filters [ now ].Disable();
			if( 0 < now )
			{
				now--;
			}
			else
			{
				now = filters.Length - 1;
			}
			filters [ now ].Enable( nameFilter );
		}
	}

	public void ChangeState()
	{
		filters[ now ].ChangeState();
	}
}
