using UnityEngine;

namespace ValriNex{
	/// <summary>
	/// ステージに置くうる. UruSpecialCtl marks some of them special before the quest starts.
	/// </summary>
	public class ArticleUru : Article {
		/// <summary>
		/// うるの属性. None takes the stage's default matter.
		/// </summary>
		public MatterType matterType = MatterType.None;

		/// <summary>
		/// スペシャルうるか
		/// </summary>
		public bool isSpecial { get; set; }

		public MatterType GetMatterType(MatterType defmatter){
			return (matterType == MatterType.None) ? defmatter : matterType;
		}
	}
}
