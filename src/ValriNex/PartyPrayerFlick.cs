/*
 * Raises onFlick once per press when the pointer moves fast enough upward. The component stays
 * disabled until it receives OnPress(true). The first Update after the press records the start
 * position. Each later Update compares it with the new position to get a velocity in this object's
 * local units per second. OnPress(false) disables it and resets the state for the next press.
 */
using UnityEngine;
using System;

namespace ValriNex
{
	public  class PartyPrayerFlick : MonoBehaviour
	{
        Camera inputCamera;

        /// <summary>
        /// Set when onFlick fires; it blocks further events until release.
        /// </summary>
        bool flickFlg = false;
        bool pressCollider = false;
        bool isPress = false;

        Vector3 pressPosition = default(Vector3);

        public event Action onFlick;

        /// <summary>
        /// Minimum velocity per axis in local units per second. z is always zeroed by
        /// MousePressPosition, so the z test always passes. The x test requires the pointer not to
        /// be moving left.
        /// </summary>
        Vector3 deltaSpeed = new Vector3(0.0f, 500.0f, 0.0f);

		
		public PartyPrayerFlick()        {
        }

        /// <summary>
        /// Returns the existing component, or adds one when the object has none.
        /// </summary>
        public static PartyPrayerFlick Get(GameObject go)
        {
            return Prirerex.Util.AddComponentIfNotExist<PartyPrayerFlick>(go);
        }
		
		void Awake()        {
            Clear();
            enabled = false;
        }

		void Clear()        {
            pressCollider = false;
            flickFlg = false;
            isPress = false;
            pressPosition = Vector3.zero;

			if (inputCamera == null)			{
				// Finds the camera for this object's layer once and keeps it for the
				// screen-to-world conversion.
				inputCamera = Prirerex.Util.FindLayerCamera(null, gameObject.layer);
			}
        }
        
		void OnPress(bool state)        {
            if (state)
            {
                enabled = true;
                pressCollider = true;
            }
            else
            {
                enabled = false;
                pressCollider = false;
                flickFlg = false;
                isPress = false;
            }
        }

        void Update()
        {
            if (isPress && pressCollider)
            {
                isPress = true;
                Vector3 position = MousePressPosition();
                Vector3 deltaP = (position - pressPosition) / Time.deltaTime;

                // Example: a 10-unit upward move in a 0.016 s frame gives 625 per second, which is
                // over 500, so onFlick fires if the x velocity is not negative.
                if (deltaP.x >= deltaSpeed.x && deltaP.y >= deltaSpeed.y  && deltaP.z >= deltaSpeed.z && !flickFlg)
                {
                    flickFlg = true;

                    if (onFlick != null)
                    {
                        onFlick();
                    }
                }

                // The baseline moves forward each frame, so the velocity is measured frame to
                // frame, not from the press point.
                pressPosition = position;
            }
            else if (!isPress && pressCollider)
            {
                isPress = true;
                pressPosition = MousePressPosition();
            }
            else
            {
                isPress = false;
                flickFlg = false;
            }
        }

        Vector3 MousePressPosition()
        {
            Vector3 tempVector;

            // Inputは動的に名前を変えてしまうようなので注意。
            tempVector.x = Input.mousePosition.x;
            tempVector.y = Input.mousePosition.y;
            tempVector.z = 0.0f;  

            // Screen point to world space through the layer camera, then into this transform's
            // space, so the velocity is in local units.
            Vector3 nearVec = inputCamera.ScreenToWorldPoint(tempVector);
            Vector3 localPos = transform.worldToLocalMatrix.MultiplyPoint3x4(nearVec);
            localPos.z = 0.0f;

            return localPos;
        }
    }
}
