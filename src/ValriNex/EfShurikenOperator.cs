/*
 * Plays a particle-system effect on this GameObject. Play clamps a ratio, blends start color,
 * size, speed, emission rate and rotation between minVal and maxVal, and starts the system if it
 * is not already playing. Update then waits until particles have appeared and all have died. At
 * that point it raises onEnd and destroys the GameObject when autoDestroy is set.
 */
using UnityEngine;

namespace ValriNex
{
    public class EfShurikenOperator : EfAnim
    {
        public	EfShurikenOperatorParams minVal ;
        public	EfShurikenOperatorParams maxVal ;
        public	float nowRatio ;
        public	bool flipX ;

        void Awake()
        {
            // Turns off the particle system's own auto-play, so emission starts only through Play.
            particleSystem.playOnAwake = false;
        }

        void Start()
        {
            if(playOnAwake)
            {
                // A ratio of -1 keeps the inspector nowRatio.
                Play (-1.0f, false) ;
            }
        }
        void  Update ()
        {
            if(playFlg == false) { return; }
            
            // The effect must first reach a nonzero particle count; otherwise the count of 0
            // before emission would end it at once.
            if(destEnable == false && 0 < targetParticle .particleCount)
            {
                destEnable = true ;
            }
            if(destEnable && targetParticle .particleCount == 0)
            {
                playFlg = false ;
                
                InvokeOnEnd();
                
                if(autoDestroy)
                {
                    Destroy (gameObject) ;
                }
            }
        }
        public override void Play (float ratio, bool flipHorizontal)
        {
            // SetupParams relies on these two fields, so it needs Play to have run first.
            targetParticle = particleSystem ;
            tTransf = GetComponent<Transform>() ;
            if(0 <= ratio)
            {
                nowRatio = ratio;
            }
            if(flipHorizontal)
            {
                // Toggles, so the flip persists and a second flipped play undoes it.
                flipX = flipX == false ? true : false;
            }
            SetupParams ( );
            if(targetParticle .isPlaying == false)
            {
                targetParticle .Play ( );
            }
            // Resetting destEnable makes end detection wait for new particles again.
            destEnable = false ;
            playFlg = true ;
        }
        public void SetupParams ( )
        {
            if(nowRatio < 0.0f)
            {
                nowRatio = 0.0f ;
            }
            else if(1.0f < nowRatio)
            {
                nowRatio = 1.0f ;
            }
            // Only minVal's flags are read. Each value is min + (max - min) * ratio; for example,
            // startSize 1 to 2 at ratio 0.25 gives 1.25.
            if(minVal.startColorEnable)
            {
                Color mC ;
                mC = new Color ( );
                mC.r = (maxVal.startColor.r - minVal.startColor.r) * nowRatio + minVal.startColor.r ;
                mC.g = (maxVal.startColor.g - minVal.startColor.g) * nowRatio + minVal.startColor.g ;
                mC.b = (maxVal.startColor.b - minVal.startColor.b) * nowRatio + minVal.startColor.b ;
                mC.a = (maxVal.startColor.a - minVal.startColor.a) * nowRatio + minVal.startColor.a ;
                targetParticle .startColor = mC ;
            }
            if(minVal.startSizeEnable)
            {
                targetParticle .startSize = (maxVal.startSize - minVal.startSize) * nowRatio + minVal.startSize ;
            }
            if(minVal.startSpeedEnable)
            {
                targetParticle .startSpeed = (maxVal.startSpeed - minVal.startSpeed) * nowRatio + minVal.startSpeed ;
            }
            if(minVal.emissionRateEnable)
            {
                targetParticle .emissionRate = (maxVal.emissionRate - minVal.emissionRate) * nowRatio + minVal.emissionRate ;
            }
            if(minVal.setRotEnable)
            {
                tTransf .localEulerAngles = (maxVal.setRot - minVal.setRot) * nowRatio + minVal.setRot ;
            }
            if(flipX)
            {
                // Only the Euler y is negated here; the scale is left alone.
                var rot = tTransf .localEulerAngles ;
                rot.y *= -1 ;
                tTransf .localEulerAngles = rot ;
            }
        }

        ParticleSystem targetParticle ;
        Transform tTransf ;
        bool	destEnable ;
        bool	playFlg ;
    }

    /// <summary>
    /// Holds the values for one end of the blend; the flags in minVal decide which of them are
    /// applied.
    /// </summary>
    [System.Serializable]
    public class EfShurikenOperatorParams
    {
        public	bool	setRotEnable ;
        public	Vector3 setRot = new Vector3 (0.0f, 0.0f, 0.0f) ;

        public	bool	startColorEnable ;
        public	Color	startColor ;

        public	bool	startSizeEnable ;
        public	float	startSize ;

        public	bool	startSpeedEnable ;
        public	float	startSpeed ;

        public	bool	emissionRateEnable ;
        public	float	emissionRate ;
    }
}
