/*
 * Advances this object's particleSystem by unscaled frame time whenever Time.timeScale is at or
 * below simulateThreshold, so it keeps playing while the game is paused or nearly so.
 */
using UnityEngine;

namespace Prirerex
{
    public class UnscaledTimeParticle : MonoBehaviour
    {
        /// <summary>
        /// particleSystem を simulate させる条件の閾値
        /// </summary>
        public float simulateThreshold = 0.01f;


        void Update()
        {
            if (Time.timeScale <= simulateThreshold)
            {
                particleSystem.Simulate(Time.unscaledDeltaTime, true, false);
            }
        }
    }
}
