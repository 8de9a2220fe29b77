/*
 * While enabled, moves its transform along its own forward axis by speed times the frame time, so
 * at speed 20 it covers 20 units a second. SetPoint copies a point's position and rotation.
 */
using UnityEngine;

namespace PolicePatrol.Vehicles
{
    /// <summary>
    /// Moves forward at speed while enabled.
    /// </summary>
    public class VehicleController : MonoBehaviour
    {
        public float speed;

        private void Update()
        {
            transform.position += transform.forward * speed * Time.deltaTime;
        }

        public void ZeroSpeed()
        {
            speed = 0;
        }

        public void SetPoint(Transform point)
        {
            transform.position = point.position;
            transform.rotation = point.rotation;
        }
    }
}
