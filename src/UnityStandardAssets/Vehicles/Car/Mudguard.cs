/*
 * Turns the mudguard about its local Y axis by the car's current steer angle, composed with the
 * local rotation captured in Start.
 */
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class Mudguard : MonoBehaviour
    {        
        public CarController carController;
        private Quaternion m_OriginalRotation;

        // Use this for initialization
        private void Start()
        {
            m_OriginalRotation = transform.localRotation;
        }


        // Update is called once per frame
        private void Update()
        {
            transform.localRotation = m_OriginalRotation*Quaternion.Euler(0, carController.CurrentSteerAngle, 0);
        }
    }
}
