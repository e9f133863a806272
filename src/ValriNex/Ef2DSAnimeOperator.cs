/*
 * Plays a one-shot 2D sprite effect on targetObj. Play picks a ratio and flip state. SetupParams
 * then blends Animator speed, sprite color, rotation and scale between minVal and maxVal by that
 * ratio, and Play activates the target. Update ends the effect once liveTime seconds have passed,
 * raising onEnd and destroying this GameObject when autoDestroy is set.
 */
using UnityEngine;

namespace ValriNex
{
    public class Ef2DSAnimeOperator : EfAnim
    {
        public	GameObject targetObj ;
        public	Ef2DSAnimeOperatorParams minVal ;
        public	Ef2DSAnimeOperatorParams maxVal ;
        public	float liveTime = 1.0f ;
        public	float nowRatio = 0.5f ;
        public	bool flipX ;

        Animator	tAnime ;
        SpriteRenderer	tSRend ;
        Transform tTransf ;
        float	dTime ;
        bool	animEnable ;

        void Start()
        {
            if(playOnAwake)
            {
                // A ratio of -1 keeps the nowRatio set in the inspector.
                Play (-1.0f, false) ;
            }
        }
        void  Update ()
        {
            if(animEnable == false) { return; }

            // Ends on the first frame after Time.time passes the deadline set by SetupParams.
            if(0 < dTime && dTime < Time .time)
            {
                animEnable = false ;

                InvokeOnEnd();

                if(autoDestroy)
                {
                    Destroy (gameObject) ;
                }
            }
        }
        public override void Play (float ratio = -1.0f, bool flipHorizontal = false)
        {
            // When targetObj is null nothing happens and animEnable stays false, so Update returns
            // early every frame.
            if(targetObj != null)
            {
                tAnime = targetObj .GetComponent<Animator>() ;
                tSRend = targetObj .GetComponent<SpriteRenderer>() ;
                tTransf = targetObj .GetComponent<Transform>() ;
                
                if(0 <= ratio)
                {
                    nowRatio = ratio;
                }
                
                if(flipHorizontal)
                {
                    // Toggles rather than sets, so flipX persists across calls and two flipped
                    // plays cancel each other out.
                    flipX = flipX == false ? true : false;
                }
                
                SetupParams ( );

                targetObj .SetActive (true) ;
                animEnable = true ;
            }
        }
        public void SetupParams ( )
        {
            // The ratio is clamped to the range 0 to 1 before any blend.
            if(nowRatio < 0.0f)
            {
                nowRatio = 0.0f ;
            }
            else if(1.0f < nowRatio)
            {
                nowRatio = 1.0f ;
            }
            dTime = Time .time + liveTime ;
            // Only minVal's enable flags are checked. Each blend is min + (max - min) * ratio; for
            // example, timeScale 1 to 3 at ratio 0.5 gives speed 2.
            if(minVal.timeScaleEnable)
            {
                tAnime .speed = (maxVal.timeScale - minVal.timeScale) * nowRatio + minVal.timeScale ;
            }
            if(minVal.baseColorEnable)
            {
                Color mC ;
                mC = new Color ( );
                mC.r = (maxVal.baseColor.r - minVal.baseColor.r) * nowRatio + minVal.baseColor.r ;
                mC.g = (maxVal.baseColor.g - minVal.baseColor.g) * nowRatio + minVal.baseColor.g ;
                mC.b = (maxVal.baseColor.b - minVal.baseColor.b) * nowRatio + minVal.baseColor.b ;
                mC.a = (maxVal.baseColor.a - minVal.baseColor.a) * nowRatio + minVal.baseColor.a ;
                tSRend .color = mC ;
            }
            if(minVal.setRotEnable)
            {
                tTransf .localEulerAngles = (maxVal.setRot - minVal.setRot) * nowRatio + minVal.setRot ;
            }
            if(minVal.setScaleEnable)
            {
                tTransf .localScale = (maxVal.setScale - minVal.setScale) * nowRatio + minVal.setScale ;
            }
            // Mirrors horizontally by negating scale x. The Euler y and z are negated too, so the
            // rotation mirrors along with it; that step is skipped when both are zero.
            if(flipX)
            {
                var scale = tTransf .localScale ;
                scale.x *= -1 ;
                tTransf .localScale = scale ;
                
                if(0 != tTransf .localEulerAngles.y || 0 != tTransf .localEulerAngles.z)
                {
                    var rot = tTransf .localEulerAngles ;
                    rot.y *= -1 ;
                    rot.z *= -1 ;
                    tTransf .localEulerAngles = rot ;
                }
            }
        }
    }

    /// <summary>
    /// Holds the values for one end of the blend; only the instance in minVal decides which
    /// properties are applied.
    /// </summary>
    [System.Serializable]
    public class Ef2DSAnimeOperatorParams
    {
        public	bool	timeScaleEnable ;
        public	float	timeScale = 1.0f ;

        public	bool	baseColorEnable ;
        public	Color	baseColor = new Color (1.0f, 1.0f, 1.0f, 0.5f) ;

        public	bool	setRotEnable ;
        public	Vector3 setRot = new Vector3 (0.0f, 0.0f, 0.0f) ;

        public	bool	setScaleEnable ;
        public	Vector3 setScale = new Vector3 (1.0f, 1.0f, 1.0f) ;
    }
}
