using UnityEngine;

namespace ValriNex{
	/// <summary>
	/// An uru placed on the stage. UruSpecialCtl marks some of them special before the quest starts.
	/// </summary>
	public class ArticleUru : Article {
		/// <summary>
		/// The uru's matter. None takes the stage's default matter.
		/// </summary>
		public MatterType matterType = MatterType.None;

		/// <summary>
		/// Whether it is a special uru
		/// </summary>
		public bool isSpecial { get; set; }

		public MatterType GetMatterType(MatterType defmatter){
			return (matterType == MatterType.None) ? defmatter : matterType;
		}
	}
}
