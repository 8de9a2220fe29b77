/*
 * Holds the player's driving and visual vehicles. The enable and disable calls switch the driving
 * vehicle's component on and off, which starts or stops its Update movement. TurnBackActive adds a
 * 180° turn about the vertical axis.
 */
using PolicePatrol.Vehicles;
using UnityEngine;

namespace PolicePatrol.Core.Player
{
    public class PlayerManager : MonoBehaviourSinglton<PlayerManager>
    {
        public VehicleController vehicle;
        public VehicleController visualVehicle;

        public void DisableVehicleKeepCamera()
        {
            vehicle.enabled = false;
        }

        public void EnableVehicle()
        {
            vehicle.enabled = true;
        }

        /// <summary>
        /// Turns the vehicle round.
        /// </summary>
        public void TurnBackActive()
        {
            vehicle.transform.rotation *= Quaternion.Euler(0, 180, 0);
        }
    }
}
