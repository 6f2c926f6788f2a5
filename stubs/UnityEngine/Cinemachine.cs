// Stand-in for Cinemachine's impulse source (Cinemachine cannot be had here): there is no camera,
// so an impulse is only counted.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineImpulseSource : MonoBehaviour
    {
        /// <summary>
        /// How many camera shakes were generated.
        /// </summary>
        public static int impulses;

        public void GenerateImpulse()
        {
            impulses++;
        }
    }
}
