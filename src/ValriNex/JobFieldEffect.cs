/*
 * Wraps a FieldEffect as a job. Start plays it with auto-destroy, and its end clears the wrapper
 * and then reports completion. Skip stops and destroys the effect object without reporting an end.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	// FieldEffect 君をジョブキューで管理出来る様にするクラスだ。
	// FieldEffect は Play が終わったら MonoBehaviour が残らないように
	// Destory（完全には消せないけど）するので。
	// ジョブ管理層での確実な破棄を実行出来る。
    public class JobFieldEffect : Job
	{
		private bool isStarted;
		
		public JobFieldEffect( FieldEffect effect )
		{
			isStarted = false;
			fieldEffect = effect;
		}
		
		public FieldEffect fieldEffect { get; set; }

		public void Clear()
		{
			if ( isStarted )
			{
				fieldEffect.Stop();
				Object.Destroy( fieldEffect.gameObject );
				isStarted = false;
			}
			fieldEffect = null;
		}
		
		// @Override
		public override void Start()
		{
			// Clear nulls the effect, so a job can run Start only once.
			Log.Assert( ! isStarted );
			Log.Assert( fieldEffect != null, "エフェクトが指定されていない" );
			
			isStarted = true;
			
			fieldEffect.PlayAndDestroy( OnEnd );
		}

		// @Override
		public override void Skip()
		{
			Clear();
       	}
		
		private void OnEnd()
		{
			Clear();
			
			InvokeEndCallback();
		}

	}
}
