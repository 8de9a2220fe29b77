/*
 * Moves a set of transforms toward stored target positions and rotations each frame. Awake calls
 * Init on every entry, and Init can capture the transform's current pose as its target. Update
 * then advances only the entries whose moving flag is set. ResetPoint either restarts that
 * movement or snaps the transform to its target at once. Local entries step with TimeManager's
 * unscaled delta, and world entries step with Time.deltaTime.
 */
using UnityEngine;

public class PointsManager : MonoBehaviour {

	[System.Serializable]
	public class PointDataClass{
		
		public string name;
		public Transform tr;
		/// <summary>
		/// When true, Init overwrites point and euler with the transform's pose, so a later
		/// ResetPoint brings it back there.
		/// </summary>
		public bool readDefaultValue;
		public bool moving;
		public bool local;
		
		public bool lerp = true;
		
		public float transitionSpeedPos = 1;
		public float transitionSpeedEuler = 1;
		/// <summary>
		/// Movement stops once the remaining distance drops below this value. At 0 the strict
		/// comparison never passes, so the entry keeps updating.
		/// </summary>
		public float targetAwareness;
		
		public Vector3 point;
		public Vector3 euler;
		
		public void Start () {
			moving = true;
		}
		
		public void Init () {
			
			
			if(!readDefaultValue)
				return;
			
			point = local ? tr.localPosition : tr.position;
			euler = local ? tr.localEulerAngles : tr.eulerAngles;
		}
		
		public void Update () {
			if(local){
				if(lerp){
					// Lerp uses speed times delta as a fraction. For example, speed 1 at 60 fps
					// closes about 1/60 of the remaining gap each frame, so motion slows near the
					// target.
					tr.localPosition = Vector3.Lerp (tr.localPosition,point ,transitionSpeedPos * TimeManager.deltaTimeUnscaleTime );
					tr.localRotation = Quaternion.Lerp (tr.localRotation , Quaternion.Euler(euler) ,transitionSpeedEuler * TimeManager.deltaTimeUnscaleTime );
				}else{
					// MoveTowards limits each step to speed times delta in units, and
					// RotateTowards limits it in degrees.
					tr.localPosition = Vector3.MoveTowards (tr.localPosition,point ,transitionSpeedPos * TimeManager.deltaTimeUnscaleTime );
					tr.localRotation = Quaternion.RotateTowards (tr.localRotation , Quaternion.Euler(euler) ,transitionSpeedEuler * TimeManager.deltaTimeUnscaleTime );
				}
				
				if(Vector3.Distance(tr.localPosition , point) < targetAwareness){
					moving = false;
					// Only the rotation is snapped on arrival. The position stays where the last
					// step left it.
					tr.localEulerAngles = euler;
				}
					
			}else{
				if(lerp){
					tr.position = Vector3.Lerp (tr.position,point ,transitionSpeedPos * Time.deltaTime );
					tr.rotation = Quaternion.Lerp (tr.rotation , Quaternion.Euler(euler) ,transitionSpeedEuler * Time.deltaTime );
				}else{
					tr.position = Vector3.MoveTowards (tr.position,point ,transitionSpeedPos * Time.deltaTime );
					tr.rotation = Quaternion.RotateTowards (tr.rotation , Quaternion.Euler(euler) ,transitionSpeedEuler * Time.deltaTime );
				}
				
				
				if(Vector3.Distance(tr.position , point) < targetAwareness){
					moving = false;
					tr.eulerAngles = euler;
				}
					
			}
		}

		/// <summary>
		/// Sets the pose directly and leaves the moving flag as it was.
		/// </summary>
		public void UpdateNow () {

			if(local){
				tr.localPosition = point ;
				tr.localEulerAngles = euler ;
				
			}else{
				tr.position =point;
				tr.eulerAngles = euler ;
			}
		}
		
	}

	public PointDataClass[] PointsData;

	// ======= UNITY FUNCTIONS
	
	protected void Awake () {
	
		// An empty array disables the component, so Update never runs for it.
		if(PointsData.Length == 0){
			this.enabled = false;
			return;
		}
		
		for ( int i = 0 ; i < PointsData.Length ; i ++ ) {
			
			PointsData[i].Init();
			
		}
		
	}
	
	protected void Update () {
	
		for ( int i = 0 ; i < PointsData.Length ; i ++ ) {
			
			if(PointsData[i].moving){
				
				PointsData[i].Update();
				
			}
			
		}
		
	}

	//========FUNCTIONS=======
	
	public void ResetPoint ( int index , bool now = false) {
		// An index outside the array is ignored.
		if(index < 0 || index > PointsData.Length - 1){
			return;
		}
			
		if(now){
			PointsData[index].UpdateNow();
		}else{
			PointsData[index].Start();
		}
		
	}
	
	
}
