/*
 * Hides a group of marker objects at start, then on request reactivates the group and shows only
 * the object found by name, hiding its cached children.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class SkitPoints : MonoBehaviour
    {
        List<GameObject> mPointObjects;

        public SkitPoints()
            : base()
        {
        }

        void Start()
        {
            // The group stays hidden until SetActivePoint is called.
            gameObject.SetActive(false);
        }

        public List<GameObject> pointObjects
        {
            get
            {
                // The child list is built once, on first access, so children added or removed
                // later are not reflected.
                if (mPointObjects == null)
                {
                    mPointObjects = new List<GameObject>();
                    mPointObjects.Clear();
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        mPointObjects.Add(transform.GetChild(i).gameObject);
                    }
                }
                return (mPointObjects);
            }
        }

        public void SetActivePoint(string pointname)
        {
            gameObject.SetActive(true);

            // Hide every cached child first, so a previously shown point does not stay visible.
            foreach (GameObject obj in pointObjects) obj.SetActive(false);
            // When the lookup returns null, the group is active but all its cached points stay
            // hidden.
            if (Prirerex.Util.Find(gameObject, pointname, false) != null)
            {
                Prirerex.Util.Find(gameObject, pointname, true).SetActive(true);
            }
        }
    }
}
