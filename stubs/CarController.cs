// Stand-in for the CarController of Unity's standard car asset, which cannot be had here: it does
// not drive, it only holds the steer angle that the Mudguard reads and whoever steers sets.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarController : MonoBehaviour
    {
        public float CurrentSteerAngle;
    }
}
