using UnityEngine;

namespace ValriNex
{
    /// <summary>
    /// Scrolls the main texture offset over time. Reading renderer.material gives this renderer its
    /// own material copy.
    /// </summary>
    public class AutoUVScroll : MonoBehaviour
    {
        public Vector2 scrollSpeed;

        Renderer rend;
        Vector2 baseUV;

        void Start()
        {
            rend = GetComponent<Renderer>();
            baseUV = rend.material.GetTextureOffset ("_MainTex");
        }
        
        void  Update ()
        {
            baseUV += scrollSpeed * Time .deltaTime;

            // Each axis is moved back by one whole unit when it passes 1 and forward by one when
            // it is below 0.
            if(baseUV.x > 1.0f)
            {
                baseUV.x--;
            }
            else if(baseUV.x < 0.0f)
            {
                baseUV.x++;
            }

            if(baseUV.y > 1.0f)
            {
                baseUV.y--;
            }
            else if(baseUV.y < 0.0f)
            {
                baseUV.y++;
            }

            rend.material.SetTextureOffset ("_MainTex", baseUV);
        }
    }
}
