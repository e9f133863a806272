/*
 * Abstract base for one-shot effects. It holds the playOnAwake and autoDestroy switches, which
 * Ef2DSAnimeOperator and EfShurikenOperator read, and the onEnd event, which they raise through
 * InvokeOnEnd when an effect finishes.
 */
using UnityEngine;

namespace ValriNex
{
    public abstract class EfAnim : MonoBehaviour
    {
        public	bool	playOnAwake = true ;
        public	bool	autoDestroy = true ;

        public	 event	System.Action onEnd ;

        /// <summary>
        /// サブクラスがアニメの再生を受け付ける
        /// </summary>
        /// <param name="ratio">割合</param>
        /// <param name="fliphorizontal">左右反転</param>
        public abstract void Play (float ratio, bool fliphorizontal) ;

        public void	InvokeOnEnd ( )
        {
            if(onEnd != null)
            {
                onEnd() ;
            }
        }
    }
}
