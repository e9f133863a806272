/*
 * Bobs the object around its starting local position with separate sine waves on x and y. A random
 * phase per instance keeps several objects from moving in step.
 */
using UnityEngine;

using Prirerex;

namespace ValriNex {
    public class UruControllerSingle : MonoBehaviour
    {
        public Vector2 moveRange = new Vector2(0.01f,0.05f);

        public Vector2 sinValue = new Vector2 (0.3f, 0.9f);
        
        public float timeScale = 0.09f;
        
        float timeDiff;
        
        Vector3 posBase;
        Vector3 posDiff;

        Vector2 mulVal;
        
        // Use this for initialization
        void Start ()
        {
            // A random phase offset of 0 to 5 seconds, so instances started in the same frame
            // still move out of step.
            timeDiff = UnityEngine.Random.Range (0f, 5f);
            posBase = transform.localPosition;
            posDiff = Vector3.zero;
            
            // Angular speeds in radians per second; with the defaults, x gets 0.3 × 0.09 × 90 =
            // 2.43 and y gets 0.9 × 0.09 × 90 = 7.29.
            mulVal = new Vector2(sinValue.x * timeScale * 90f, sinValue.y * timeScale * 90f);
        }
        
        // Update is called once per frame
        void Update ()
        {
            UruSinMove ();
        }
        
        void UruSinMove()
        {
            // An axis whose range is 0 or below keeps its offset at 0, so it stays fixed.
            if(moveRange.x > 0f)
                posDiff.x = Mathf.Sin ((Time.time + timeDiff) * mulVal.x) * moveRange.x;
            
            if(moveRange.y > 0f)
                posDiff.y = Mathf.Sin ((Time.time + timeDiff) * mulVal.y) * moveRange.y;
            
            // The offset is added to the local position captured in Start, so the object still
            // follows its parent while it bobs.
            transform.localPosition = posBase + posDiff;
        }
    }
}
