/*
 * Pairs a counting total with a label for the added amount. SetParam shows the start total
 * instantly and the addition as text, and StartAnimation counts the total up to start plus
 * addition, e.g. 120 and 30 count to 150 over min(maxDulation, 30 × perDulation). SkipAnimation
 * and nowAnimation pass through to the ScoreCountAnim on the TotalNum child, which is added there
 * if it is missing.
 */
using UnityEngine;

namespace ValriNex.Result
{
	public class ScoreCounter : MonoBehaviour
	{
		private UILabel labelAddNum;
		private ScoreCountAnim totalNumAnim;
		private int startNum;
		private int addNum;
		private float maxDulation;
		private float perDulation;

		private void Awake()
		{
			totalNumAnim = Prirerex.Util.FindAndAddComponentIfNotExist<ScoreCountAnim>(gameObject, "TotalNum");
			labelAddNum = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "AddNum", true);
		}

		public void SetParam(int startnum, int addnum, float maxdulation, float perdulation)
		{
			startNum = startnum;
			addNum = addnum;
			labelAddNum.text = string.Format("{0}", addnum);
			maxDulation = maxdulation;
			perDulation = perdulation;
			totalNumAnim.SetValue(startnum, 0f, 0f, false);
		}

		public void StartAnimation()
		{
			totalNumAnim.SetValue(startNum + addNum, maxDulation, perDulation, true);
		}

		public void SkipAnimation()
		{
			totalNumAnim.SkipAnimation();
		}

		public bool nowAnimation
		{
			get
			{
				return(totalNumAnim.nowAnimation);
			}
		}
	}
}
