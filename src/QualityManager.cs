/*
 * Applies one of three quality presets chosen from the saved resolution setting. On sets camera
 * far clipping, the vintage filter state and fog, then deactivates that preset's OffObjs. Each
 * Apply method also reactivates or deactivates the other presets' objects, and curData remembers
 * the last preset applied.
 */
using UnityEngine;

public class QualityManager : MonoBehaviourSinglton<QualityManager>
{
	[System.Serializable]
	public class QualityDataClass
	{
		public float clippingFar;
		public bool fogState;
		public Vector3 skyScale;
		public GameObject[] OffObjs;

		public bool TVVintage_CamEffect;

		/// <summary>
		/// The camera and the filter are skipped when their singleton is not found, but fog is set
		/// in every case.
		/// </summary>
		public void On()
		{
			// clipping
			if( PlayerCameraController.Instance )
			{
				PlayerCameraController.Instance.SetClippingFar( clippingFar );
			}

			// camera effect and fog state
			if( MonoBehaviourSinglton<CameraFilterPack_TV_Vintage>.Instance )
			{
				MonoBehaviourSinglton<CameraFilterPack_TV_Vintage>.Instance.enabled = TVVintage_CamEffect;
			}
			RenderSettings.fog = fogState;

			// other changes
			ChangeOffObjState( false );
		}

		public void Off()
		{
			ChangeOffObjState( true );
		}

		public void ChangeOffObjState( bool state )
		{
			if( OffObjs.Length == 0 ) return;

			for( int i = 0 ; i < OffObjs.Length ; i++ )
			{
				OffObjs [ i ].SetActive( state );
			}
		}
	}
	public QualityDataClass HighData;
	public QualityDataClass MediumData;
	public QualityDataClass LowData;

	private QualityDataClass curData;

	public void ApplySetQuallity()
	{
		// Resolution types not listed here change nothing.
		switch( DataBaseManager.Instance.SettingData.resolutionType )
		{
			case DataBaseManager.SettingDataStruct.ResolutionType.High:
				ApplyHigh();
				break;
			case DataBaseManager.SettingDataStruct.ResolutionType.Normal:
				ApplyMedium();
				break;
			case DataBaseManager.SettingDataStruct.ResolutionType.Low:
				ApplyLow();
				break;
			default:
				break;
		}
	}

	private void ApplyHigh()
	{
		HighData.On();
		MediumData.ChangeOffObjState( true );
		LowData.ChangeOffObjState( true );
		curData = HighData;
	}

	private void ApplyMedium()
	{
		MediumData.On();
		LowData.ChangeOffObjState( true );
		curData = MediumData;
	}

	private void ApplyLow()
	{
		LowData.On();
		// Low deactivates Medium's objects along with its own, while High reactivates both other
		// lists and Medium reactivates Low's.
		MediumData.ChangeOffObjState( false );
		curData = LowData;
	}
}
