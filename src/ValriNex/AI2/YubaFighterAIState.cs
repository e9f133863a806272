/*
 * An AI state that starts its single controller on the fighter figure when activated and ends it
 * when deactivated.
 */
using Prirerex;

namespace ValriNex.AI2
{
	public class YubaFighterAIState : FighterAIState
	{
		YubaFighterController _controller;

		public YubaFighterAIState(FighterAI ai) 
			: base(ai)
		{
			this._controller = new YubaFighterController();
		}

		public override void OnActive (StateTransitionInfo info)
		{
			this._controller.Start(this.fighterPlug.fighterFigure);
		}

		public override void OnDeactive (StateTransitionInfo info)
		{
			this._controller.End();
		}
	}
}
