using UnityEngine;

namespace Game
{
	/// <summary>
	/// A relation line between two boxes on a page, drawn in one of two forms: the line of a
	/// relation already met, or the line of one not yet met.
	/// </summary>
	public class PRRelationLine : MonoBehaviour
	{
		[SerializeField]
		private GameObject mHasRelationLine;

		[SerializeField]
		private GameObject mNoRelationLine;

		public void SetHasRelation(bool flg)
		{
			if (this.mHasRelationLine != null)
			{
				this.mHasRelationLine.SetActive(flg);
			}
			if (this.mNoRelationLine != null)
			{
				this.mNoRelationLine.SetActive(!flg);
			}
		}
	}
}
