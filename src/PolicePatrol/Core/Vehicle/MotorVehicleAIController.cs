/*
 * Drives an AI vehicle by combining a NavMeshAgent's path with the vehicle's own speed data. Each
 * speed step checks waypoints, then rescales the arrival radius by speed and picks a speed from
 * the steering gap, the chase tier or the vehicle maximum. Waypoints come either from a chain of
 * WayPointController points, where a chain that yields no new point fails the mission, or from a
 * looping Transform list. Chase behaviour moves through an array of tiers: being seen advances the
 * tier, losing sight starts an escape timer at high speed, and EnemyBehaviourUpdate drops back to
 * low speed when it expires. Sharp turns on a chained route start a coroutine that overrides agent
 * speed, angular speed and acceleration, and flagAITurnState keeps the speed step from undoing
 * those overrides.
 */
using System;
using System.Collections;
using PolicePatrol.Core.Managers.GamePlay.GameType;
using PolicePatrol.Core.Ui;
using UnityEngine;
using UnityEngine.UI;

namespace PolicePatrol.Core.Vehicle
{
    public class MotorVehicleAIController : MonoBehaviour
    {
        /// <summary>
        /// One chase tier per SeenData entry; seenIndex picks the active tier, and the hidden
        /// fields carry the escape timer between SeenStateExit and EnemyBehaviourUpdate.
        /// </summary>
        [Serializable]
        public struct EnemyBehaviourDataStruct
        {
            [Serializable]
            public struct SeenDataStruct
            {
                public float acc;
                public float speedHigh;
                public float speedLow;
                /// <summary>
                /// Seconds the high speed holds after sight is lost, counted from
                /// startTimeSeenState.
                /// </summary>
                public float escapeTime;

                public float MinBrake;
            }

            public SeenDataStruct[] SeenData;

            public int seenIndex;

            [HideInInspector] public float startTimeSeenState;

            [HideInInspector] public bool TimerSeenState;
            [HideInInspector] public float targetSpeed;


            /// <summary>
            /// Indexes SeenData directly, so seenIndex must lie inside the array; ManageSpeedAI
            /// checks for a non-empty array and a non-negative index before using it.
            /// </summary>
            public SeenDataStruct GetIndexNow()
            {
                return SeenData[seenIndex];
            }
        }

        [Serializable]
        public struct AccelerationDataStruct
        {
            /// <summary>
            /// When set, SeenStateExit sets agent acceleration to factor times the tier's high
            /// speed, e.g. 0.5 × 40 = 20.
            /// </summary>
            public bool auto;
            public float factor;
        }

        [Serializable]
        public struct WayPointStruct
        {
            /// <summary>
            /// Looping route, used only while pointStartFindingPath is empty.
            /// </summary>
            public Transform[] points;
            public WayPointController pointStartFindingPath;
            /// <summary>
            /// Arrival radius; ManageSpeedAI overwrites it each step from tempwareness scaled by
            /// speed.
            /// </summary>
            public float targetAwareness;
            [HideInInspector] public int indexNow;
        }

        /*********************** Variables *******************************/
        protected MotorVehicleController vehicle;

        protected UnityEngine.AI.NavMeshAgent agent;

        public WayPointStruct WayPoint;
        public float minimumRotateAI; //minimum angle to steer vehicle

        [HideInInspector] public float angularSpeedDefault;

        public float navMeshSyncRotSpeed;
        public AccelerationDataStruct AccelerationData;
        public EnemyBehaviourDataStruct EnemyBehaviourData;

        private float tempwareness;

        private float AudioSettingVolume = 1;

        /// <summary>
        /// True while ComputeTurnSpeed runs; blocks a second turn coroutine and the clamp in
        /// ManageSpeedAI.
        /// </summary>
        private bool flagAITurnState;
        private float tempInitAngSpeed;
        private float tempInitACC;
        private float tempInitMinBrake;


        /*********************** Functions *******************************/

        public void SetEnemyBehaviourData(EnemyBehaviourDataStruct newData)
        {
            EnemyBehaviourData = newData;
        }

        public void SeenStateEnter()
        {
            // Moves to the next tier each time the vehicle is seen and stays on the last entry
            // once reached.
            if (EnemyBehaviourData.seenIndex < EnemyBehaviourData.SeenData.Length - 1) EnemyBehaviourData.seenIndex ++;

        }

        public void SeenStateExit()
        {
            // Starts the escape timer at the tier's high speed; EnemyBehaviourUpdate ends it
            // later.
            EnemyBehaviourData.startTimeSeenState = Time.time;
            EnemyBehaviourData.targetSpeed = EnemyBehaviourData.GetIndexNow().speedHigh;
            EnemyBehaviourData.TimerSeenState = true;
            if (AccelerationData.auto) agent.acceleration = AccelerationData.factor * EnemyBehaviourData.GetIndexNow().speedHigh;

        }

        public void EnemyBehaviourUpdate()
        {
            // Once escapeTime has passed since SeenStateExit, the timer stops and the target drops
            // to low speed. Example: exit at 10 s with escapeTime 5 ends on the first call after
            // 15 s.
            if (EnemyBehaviourData.TimerSeenState)
                if (EnemyBehaviourData.startTimeSeenState + EnemyBehaviourData.GetIndexNow().escapeTime <
                    Time.time)
                {
                    EnemyBehaviourData.TimerSeenState = false;
                    EnemyBehaviourData.targetSpeed = EnemyBehaviourData.GetIndexNow().speedLow;
                }
        }

        public float GetTargetSpeed()
        {
            // High speed while the escape timer runs or while MissionController reports the enemy
            // as seen; MissionController.Instance must exist.
            if (EnemyBehaviourData.TimerSeenState || MissionController.Instance.Enemy.seenEnter)
                return EnemyBehaviourData.GetIndexNow().speedHigh;
            return EnemyBehaviourData.GetIndexNow().speedLow;
        }

        public float GetTargetMinBrake()
        {
            // Both branches return the active tier's MinBrake.
            if (EnemyBehaviourData.TimerSeenState || MissionController.Instance.Enemy.seenEnter)
                return EnemyBehaviourData.GetIndexNow().MinBrake;
            return EnemyBehaviourData.GetIndexNow().MinBrake;
        }

        private float GetHorizontalAI()
        {
            // Aims at the agent's next corner on its path rather than its final destination.
            Quaternion rot = Quaternion.LookRotation(agent.steeringTarget - vehicle.tr.position);
            // Inside the dead zone no steering is applied. Outside it, the magnitude is clamped to
            // 1, so any gap above 1 degree steers fully. The gap is taken the short way round
            // the 0/360 wrap.
            float gap = Mathf.DeltaAngle(vehicle.tr.eulerAngles.y, rot.eulerAngles.y);
            if (Mathf.Abs(gap) < minimumRotateAI) return 0;

            if (gap > 0)
                return Mathf.Clamp(Mathf.Abs(gap), 0, 1);
            return -Mathf.Clamp(Mathf.Abs(gap), 0, 1);
        }

        private void CheckWayPoints()
        {
            // Chained mode: a WayPointController target takes priority over the Transform list.
            if (WayPoint.pointStartFindingPath)
            {
                if (Vector2.Distance(ScrController.ConvertV3toV2_Z(vehicle.tr.position),
                    ScrController.ConvertV3toV2_Z(WayPoint.pointStartFindingPath.position)) <
                    WayPoint.targetAwareness)
                {
                    // Kept to detect whether GetNextPoint moved the target on.
                    WayPointController tempWay = WayPoint.pointStartFindingPath;
                    if (MissionController.Instance)
                        ApplyDestinationDynamic(WayPoint.pointStartFindingPath.GetNextPoint(true,
                            MissionController.Instance.Enemy.turnPercent));

                    // An unchanged target means the chain offered no new point, which fails the
                    // mission when one exists.
                    if (WayPoint.pointStartFindingPath == tempWay)
                        if(MissionController.Instance) MissionController.Instance.Failed();

                    // A turn already running keeps going toward the new point.
                    if (WayPoint.pointStartFindingPath && !flagAITurnState)
                        DecreasSpeedOnTurn();
                }
            }
            else if (WayPoint.points != null)
            {
                // Looping mode: on arrival, step to the next point, wrap to 0 after the last, then
                // re-path.
                if (Vector3.Distance(vehicle.tr.position, WayPoint.points[WayPoint.indexNow].position) < WayPoint.targetAwareness)
                {
                    if (WayPoint.indexNow < WayPoint.points.Length - 1)
                    {
                        WayPoint.indexNow++;
                    }
                    else
                    {
                        WayPoint.indexNow = 0;
                    }

                    agent.SetDestination(WayPoint.points[WayPoint.indexNow].position);
                }
            }
        }

        /// <summary>
        /// Clamps value into the input range and maps it linearly onto the output range. Example:
        /// 35 in (10,60) gives ratio 0.5, so output (1,4) yields 0.5 × 3 + 1 = 2.5.
        /// </summary>
        public float GetRangeMapper(float value, Vector2 rangeInput, Vector2 rangeOutput)
        {
            value = Mathf.Clamp(value, rangeInput.x, rangeInput.y);
            float inputSpan = Mathf.Abs(rangeInput.y - rangeInput.x);
            float ratio = (value - rangeInput.x) / inputSpan;
            float outputSpan = Mathf.Abs(rangeOutput.y - rangeOutput.x);
            return ratio * outputSpan + rangeOutput.x;
        }

        private void DecreasSpeedOnTurn()
        {
            // The angle runs 0 to 180 degrees, so percent equals angle/180: a point straight ahead
            // gives 0, one at 90 degrees gives 0.5.
            float angle = Vector3.Angle(transform.forward, WayPoint.pointStartFindingPath.position - transform.position);
            float percent = 1 - ((180 - angle) / 180);
            StartCoroutine(ComputeTurnSpeed(1, percent));
        }

        private IEnumerator ComputeTurnSpeed(float Timer, float TurnMultiplayer)
        {
            float tempCurrentSpeed = 0;
            tempCurrentSpeed = agent.speed;
            // At strength 0.5 angular speed rises by 250 and acceleration becomes 75; minBrake
            // becomes the current agent speed, the floor the steering branch brakes toward.
            agent.angularSpeed = agent.angularSpeed + (TurnMultiplayer * 500);
            agent.acceleration = TurnMultiplayer * 150;
            vehicle.MoveSpeedData.minBrake = agent.speed;
            flagAITurnState = true;
            float localTimer = 0;
            // Loops until the vehicle faces within 3 degrees of the point, the point is cleared,
            // or a limit mapped from strength onto 1 to 8 seconds passes; at 0.5 that is 4.5
            // seconds.
            while (WayPoint.pointStartFindingPath &&
                   Vector3.Angle(transform.forward, WayPoint.pointStartFindingPath.position - transform.position) >
                   3 &&
                   localTimer < GetRangeMapper(TurnMultiplayer, new Vector2(0, 1), new Vector2(1, 8)))
            {
                // Sharper turns go slower: 25 × (1 − 0.5) = 12.5, while 0.8 gives 5, which is
                // raised to 10.
                agent.speed = 25 * (1 - TurnMultiplayer);
                agent.speed = Mathf.Clamp(agent.speed, 10, 30);
                localTimer += Time.deltaTime;
                // Resumes after each physics step, so the checks repeat at the fixed rate.
                yield return new WaitForFixedUpdate();
            }

            // Speed returns to its value from before the turn; angular speed, acceleration and
            // minBrake come from the tempInit fields, not from values saved here.
            agent.speed = tempCurrentSpeed;
            agent.angularSpeed = tempInitAngSpeed;
            agent.acceleration = tempInitACC;
            vehicle.MoveSpeedData.minBrake = tempInitMinBrake;
            flagAITurnState = false;
        }

        public void ApplyDestinationDynamic(WayPointController target)
        {
            // A null target is stored too, which switches CheckWayPoints back to the Transform
            // list.
            WayPoint.pointStartFindingPath = target;
            if (WayPoint.pointStartFindingPath)
            {
                agent.SetDestination(WayPoint.pointStartFindingPath.position);
            }
        }

        public void ApplyDestinationStatic(Transform target)
        {
            // WayPoint is left alone, so a later arrival in CheckWayPoints can replace this
            // destination.
            if (target)
            {
                agent.SetDestination(target.position);
            }
        }

        private void ManageSpeedAI()
        {
            // Waypoints are checked before the radius is rescaled, so this step's arrival test
            // uses the previous step's radius.
            CheckWayPoints();
            // The radius grows with speed: at 35 the factor is 2.5, clamped to 1 at 10 or below
            // and 4 at 60 or above.
            WayPoint.targetAwareness = tempwareness * GetRangeMapper(vehicle.MoveSpeedData.current, new Vector2(10, 60), new Vector2(1,4));
            float rangeSite = GetHorizontalAI();
            //Get The angle between the AI and the navMeshAgent
            if (Mathf.Abs(rangeSite) > 0.2f)
            {
                // Hard steering brakes toward minBrake, faster for larger steering values and
                // returnToMinimumAcc; a speed already at or below the floor is left alone.
                if (vehicle.MoveSpeedData.current > vehicle.MoveSpeedData.minBrake)
                    vehicle.MoveSpeedData.current = Mathf.Lerp(vehicle.MoveSpeedData.current,
                        vehicle.MoveSpeedData.minBrake,
                        Mathf.Abs(rangeSite) * vehicle.MoveSpeedData.returnToMinimumAcc * Time.deltaTime);
            }
            else if (EnemyBehaviourData.SeenData.Length > 0 && EnemyBehaviourData.seenIndex > -1)
            {
                // With chase tiers set and little steering, ease toward the tier's high or low
                // speed at its acc rate and adopt its MinBrake.
                vehicle.MoveSpeedData.current = Mathf.Lerp(vehicle.MoveSpeedData.current, GetTargetSpeed(),
                    EnemyBehaviourData.GetIndexNow().acc * Time.deltaTime);
                vehicle.MoveSpeedData.minBrake = GetTargetMinBrake();
            }
            else
            {
                // Without chase tiers, ease toward the vehicle maximum at autoDecreaseSpeed.
                vehicle.MoveSpeedData.current = Mathf.Lerp(vehicle.MoveSpeedData.current, vehicle.MoveSpeedData.max,
                    vehicle.MoveSpeedData.autoDecreaseSpeed * Time.deltaTime);
            }

            // While the turn coroutine runs, the clamp and the acceleration reset are skipped so
            // they do not undo its speed and acceleration overrides. The reset also waits for the
            // escape timer, so the acceleration set when sight is lost holds until it ends.
            if (!flagAITurnState)
            {
                // For example, minBrake 15 and max 50 turn 12 into 15 and 60 into 50.
                vehicle.MoveSpeedData.current = Mathf.Clamp(vehicle.MoveSpeedData.current,
                    vehicle.MoveSpeedData.minBrake, vehicle.MoveSpeedData.max);
                if (!EnemyBehaviourData.TimerSeenState)
                    agent.acceleration = tempInitACC;
            }
        }
    }
}
