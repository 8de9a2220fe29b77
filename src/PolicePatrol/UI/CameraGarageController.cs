/*
 * Moves this camera through a list of configured states, each giving a target point and either a
 * fixed pose or an orbit around that point. Update records whether orbit input is active, and
 * LateUpdate then runs the current state's logic. Until camArriveTarget is set, the camera eases
 * toward the state's pose. After that, a fixed state stops moving, while an orbit state turns drag
 * input into target yaw, pitch and zoom and eases the camera toward them. Changing IndexNow clears
 * arrival and reloads the orbit defaults, so the next LateUpdate starts a new transition.
 */
using UnityEngine;
using System;

namespace PolicePatrol.UI
{
    public class CameraGarageController : MonoBehaviourSinglton<CameraGarageController>
    {
        #region Variables
        /// <summary>
        /// Caps each frame's mouse X or touch delta at ±0.75 before scaling, so with xSpeed 120 one
        /// frame adds at most 90 degrees of target yaw.
        /// </summary>
        private const float ClampOrbitSpeed = 0.75f;
        private const string Fire1Axis = "Fire1";
        private const string MouseXAxis = "Mouse X";
        private const string MouseYAxis = "Mouse Y";
        private const string MouseScrollWheelAxis = "Mouse ScrollWheel";

        #region Structs

        [Serializable]
        public class StateDataClass
        {
            public string name;

            public Transform camPoint;
            public bool orbitMode;

            public OrbitDataClass OrbitData;
        }

        [Serializable]
        public class OrbitDataClass
        {
            [Tooltip("orbitRoot == null => orbitRoot = Cam , Just Rotate on Y")]
            public Transform orbitRoot;
            /// <summary>
            /// Copied into CurPropertyOrbitData each time this state is selected.
            /// </summary>
            public PropertyOrbitDataStruct defaultValues;
            public float zoomMultiplier = 8f;
            public float xSpeed = 120f;
            public float ySpeed = 120f;
            
            /// <summary>
            /// Pitch limits in degrees, applied to the target pitch through ClampAngle.
            /// </summary>
            public float yMinLimit = -20f;
            public float yMaxLimit = 80f;
            public float distanceMin = .5f;
            public float distanceMax = 15f;
        }

        [Serializable]
        public struct PropertyOrbitDataStruct
        {
            public float distance;
            public float x;
            public float y;

            public void Reset()
            {
                distance = x = y = 0;
            }
            public void Reset(OrbitDataClass data)
            {
                // Replaces distance, x and y together with the given state's defaults.
                this = data.defaultValues;
            }
        }
        #endregion
        /// <summary>
        /// Local Euler angles captured in Awake and restored by ResetRotation.
        /// </summary>
        Vector3 resetEuler;
        public StateDataClass[] States;

        [SerializeField]
        private int indexNow;
        public int indexStarter;

        public int IndexNow
        {
            get
            {
                return indexNow;
            }
            // No bounds check here; NextState, PreviusState and SelectIndex keep the index in
            // range. The reset makes the camera travel again and zeroes the target yaw and pitch.
            // newDistance is left as it is, so zoom carries over between states.
            set
            {
                indexNow = value;
                camArriveTarget = false;
                CurPropertyOrbitData = States[indexNow].OrbitData.defaultValues;
                orbitVelocity = new Vector2();
            }
        }
        /// <summary>
        /// Does the same as the IndexNow setter, but also seeds newDistance from the default
        /// distance and leaves orbitVelocity untouched.
        /// </summary>
        public void Init()
        {
            indexNow = indexStarter;
            camArriveTarget = false;
            CurPropertyOrbitData = States[indexNow].OrbitData.defaultValues;
            newDistance = CurPropertyOrbitData.distance;
        }
        #region Input
        /// <summary>
        /// One threshold for both checks: world units for position and degrees for rotation.
        /// </summary>
        public float targetAwareness = 0.2f;

        private float newDistance;

        private bool orbit;
        /// <summary>
        /// Changed only by MouseOverRecttr; when false, new drag input is ignored but easing
        /// continues.
        /// </summary>
        private bool canOrbit = true;
        /// <summary>
        /// True from Start on, so input is then read from touches; the mouse branch runs only while
        /// this is false.
        /// </summary>
        private bool allowTouchOrbit;
        private Touch touch;

        /// <summary>
        /// Gates orbit input and decides whether a state is still transitioning or has arrived.
        /// </summary>
        private bool camArriveTarget;
        #endregion
        private FlareLayer flareLayer;
        [Separator("FlareManager")]
        public Vector2 flareYLimit = new Vector2(160f, 300f);

        [Separator("Transition Setting")]
        public float transitionMoveSpeed;
        public float transitionAngularSpeed;
        public float accOrbitSpeed = 2;
        /// <summary>
        /// Holds target yaw (x) and pitch (y) in degrees, which the current values ease toward; it
        /// is not a rate.
        /// </summary>
        private Vector2 orbitVelocity;

        public PropertyOrbitDataStruct CurPropertyOrbitData;
        protected Transform tr;
        #endregion

        #region Functions
        protected void OnDisable()
        {
            // Clears any roll left on the camera when it is disabled.
            tr.eulerAngles = new Vector3(tr.eulerAngles.x, tr.eulerAngles.y, 0);
        }
        protected  void Awake()
        {
            tr = transform;
            indexNow = indexStarter;
            flareLayer = GetComponent<FlareLayer>();

            resetEuler = tr.localEulerAngles;
        }
        protected void Start()
        {
            canOrbit = true;
            // Starts the orbit target at yaw -4 and pitch 18.
            SetValues(-4, 18);
            allowTouchOrbit = true;
        }

        // Update is called once per frame
        protected void Update()
        {
            // Input counts only after arrival: the Fire1 button held in mouse mode, or exactly one
            // touch in touch mode.
            orbit = camArriveTarget && (!allowTouchOrbit ? Input.GetButton(Fire1Axis) : Input.touchCount == 1);
        }

        protected  void LateUpdate()
        {
            // A state without camPoint leaves the camera, its roll and the flare layer untouched.
            if (!States[indexNow].camPoint)
                return;
            if (States[indexNow].orbitMode)
            {
                OrbitState();
            }
            else
            {
                DefaultState();
            }
            // Roll is forced to zero after every move, so any roll on a camPoint is dropped.
            tr.eulerAngles = new Vector3(tr.eulerAngles.x, tr.eulerAngles.y, 0);
            flareLayer.enabled = tr.eulerAngles.y > flareYLimit.x && tr.eulerAngles.y < flareYLimit.y;
        }

        public void ResetRotation()
        {
            transform.localEulerAngles = resetEuler;
        }
        #region DefaultState

        void DefaultState()
        {
            if (!camArriveTarget)
                TransitionDefault();
        }

        void TransitionDefault()
        {
            // Same fractional easing as in orbit mode, so the camera slows as it nears camPoint
            // and never lands on it exactly.
            tr.position = Vector3.Lerp(tr.position, States[indexNow].camPoint.position, transitionMoveSpeed * TimeManager.deltaTimeUnscaleTime);
            tr.rotation = Quaternion.Lerp(tr.rotation, States[indexNow].camPoint.rotation, transitionAngularSpeed * TimeManager.deltaTimeUnscaleTime);

            // Rotations are compared by the angle between them, so angles on either side of the
            // 0/360 wrap count as close.
            if (Vector3.Distance(tr.position, States[indexNow].camPoint.position) < targetAwareness &&
                Quaternion.Angle(tr.rotation, States[indexNow].camPoint.rotation) < targetAwareness)
            {
                // From here DefaultState does nothing, so the camera stays put even if camPoint
                // moves later.
                camArriveTarget = true;
            }
        }
        #endregion

        #region OrbitState

        void OrbitState()
        {
            if (camArriveTarget)
                OrbitProccess();
            else
                TransitionToOrbit();
        }


        void OrbitProccess()
        {
            if (canOrbit && orbit)
            {
                if (!allowTouchOrbit)
                {
                    // Mouse Y is not clamped and is subtracted, so moving the mouse up lowers the
                    // target pitch.
                    orbitVelocity.x += Mathf.Clamp(Input.GetAxis(MouseXAxis), -ClampOrbitSpeed, ClampOrbitSpeed) * States[indexNow].OrbitData.xSpeed;
                    orbitVelocity.y -= Input.GetAxis(MouseYAxis) * States[indexNow].OrbitData.ySpeed;
                }
                else
                {
                    // Only touches in the Moved phase add rotation; a stationary finger adds
                    // nothing.
                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        touch = Input.GetTouch(0);
                        // Touch delta is in pixels and gets the same ±0.75 clamp, so slow and fast
                        // swipes add similar yaw and pitch.
                        orbitVelocity.x += Mathf.Clamp(touch.deltaPosition.x, -ClampOrbitSpeed, ClampOrbitSpeed) * States[indexNow].OrbitData.xSpeed;
                        orbitVelocity.y -= Mathf.Clamp(touch.deltaPosition.y, -ClampOrbitSpeed, ClampOrbitSpeed) * States[indexNow].OrbitData.ySpeed;
                    }
                }
            }

            if (States[indexNow].OrbitData.orbitRoot)
            {
                // Smooths the root's yaw separately in accOrbitValue and keeps the root's own x
                // and z angles.
                accOrbitValue = Mathf.Lerp(accOrbitValue, orbitVelocity.x, TimeManager.deltaTimeUnscaleTime);
                Quaternion Rot = Quaternion.Euler(new Vector3(States[indexNow].OrbitData.orbitRoot.eulerAngles.x, accOrbitValue, States[indexNow].OrbitData.orbitRoot.eulerAngles.z));
                States[indexNow].OrbitData.orbitRoot.rotation = Rot;
            }
            else
            {
                CurPropertyOrbitData.x = Mathf.Lerp(CurPropertyOrbitData.x, orbitVelocity.x, TimeManager.deltaTimeUnscaleTime);
            }

            // The target pitch is clamped every frame; with limits -20 to 80, a target of 95
            // becomes 80.
            orbitVelocity.y = ClampAngle(orbitVelocity.y, States[indexNow].OrbitData.yMinLimit, States[indexNow].OrbitData.yMaxLimit);

            CurPropertyOrbitData.y = Mathf.Lerp(CurPropertyOrbitData.y, orbitVelocity.y, TimeManager.deltaTimeUnscaleTime);
            Quaternion rotation = Quaternion.Euler(CurPropertyOrbitData.y, CurPropertyOrbitData.x, 0);
            // Clamping happens before the scroll is added, so at distanceMax 15 a scroll of -0.1
            // times -8 gives 15.8 for one frame, which is clamped back on the next.
            newDistance = Mathf.Clamp(newDistance, States[indexNow].OrbitData.distanceMin, States[indexNow].OrbitData.distanceMax);
            newDistance += Input.GetAxis(MouseScrollWheelAxis) * -States[indexNow].OrbitData.zoomMultiplier;
            CurPropertyOrbitData.distance = Mathf.Lerp(CurPropertyOrbitData.distance, newDistance, TimeManager.deltaTimeUnscaleTime);
            Vector3 negDistance = new Vector3(0.0f, 0.0f, -CurPropertyOrbitData.distance);
            // Places the camera d units behind the rotated forward axis from camPoint; with no
            // rotation and d 5, that is 5 units along -z.
            Vector3 position = rotation * negDistance + States[indexNow].camPoint.position;
            // The already eased pose is eased again here, so orbit motion is smoothed twice.
            tr.position = Vector3.Lerp(tr.position, position, transitionMoveSpeed * TimeManager.deltaTimeUnscaleTime);
            tr.rotation = Quaternion.Lerp(tr.rotation, rotation, transitionAngularSpeed * TimeManager.deltaTimeUnscaleTime);
        }
        private float accOrbitValue;
        /// <summary>
        /// Eases toward the pose given by the current orbit values (the defaults after a state
        /// change) without reading input; pitch is clamped first.
        /// </summary>
        void TransitionToOrbit()
        {

            CurPropertyOrbitData.y = ClampAngle(CurPropertyOrbitData.y, States[indexNow].OrbitData.yMinLimit, States[indexNow].OrbitData.yMaxLimit);
            orbitVelocity.y = ClampAngle(orbitVelocity.y, States[indexNow].OrbitData.yMinLimit, States[indexNow].OrbitData.yMaxLimit);
            Quaternion rotation = Quaternion.Euler(new Vector3(CurPropertyOrbitData.y, CurPropertyOrbitData.x, 0));
            Vector3 negDistance = new Vector3(0.0f, 0.0f, -CurPropertyOrbitData.distance);
            Vector3 position = rotation * negDistance + States[indexNow].camPoint.position;
            tr.position = Vector3.Lerp(tr.position, position, transitionMoveSpeed * TimeManager.deltaTimeUnscaleTime);
            tr.rotation = Quaternion.Lerp(tr.rotation, rotation, transitionAngularSpeed * TimeManager.deltaTimeUnscaleTime);

            // On arrival OrbitProccess takes over on the next LateUpdate.
            if (Vector3.Distance(tr.position, position) < targetAwareness &&
                Quaternion.Angle(tr.rotation, rotation) < targetAwareness)
            {
                camArriveTarget = true;
            }
        }
        #endregion
        #region Base

        #region Events

        /// <summary>
        /// UI hook, for example pointer enter and exit over a region; false blocks new orbit input.
        /// </summary>
        public void MouseOverRecttr(bool isOver)
        {
            canOrbit = isOver;
        }

        #endregion

        /// <summary>
        /// Folds the angle by 360 once if it lies beyond ±360, then clamps it; 370 becomes 10
        /// before clamping.
        /// </summary>
        public static float ClampAngle(float angle, float min, float max)
        {
            if (angle < -360)
                angle += 360;
            if (angle > 360)
                angle -= 360;
            return Mathf.Clamp(angle, min, max);
        }

        public void SetValues(float xVal, float yVal)
        {
            // Sets the target yaw and pitch directly; the camera eases there on the following
            // orbit frames.
            orbitVelocity.x = xVal;
            orbitVelocity.y = yVal;
        }

        private float GetRealAngle(float value)
        {
            // Maps any angle into [0, 360); -30 gives 330 and 725 gives 5.
            for (; value <= -360;)
                value += 360;
            for (; value >= 360;)
                value -= 360;

            if (value < 0)
                value = 360 + value;

            return value;
        }

        private float Lerp(float value, float target, bool plus)
        {
            return 0;
        }

        public void NextState()
        {
            // Wraps from the last state back to the first; going through IndexNow resets the
            // transition.
            if (indexNow < States.Length - 1)
                IndexNow++;
            else
                IndexNow = 0;
        }
        public void PreviusState()
        {
            if (indexNow > 0)
                IndexNow--;
            else
                IndexNow = States.Length - 1;
        }
        public void SelectIndex(int index)
        {
            // Out-of-range indices are ignored and leave the current state unchanged.
            if (index < 0 || index >= States.Length)
                return;
            IndexNow = index;
        }
        #endregion
        #endregion
    }
}
