using UnityEngine;

namespace ValriNex
{
// 2Dエフェクト（WingGetEffect）のアンカー移動用の座標アンカー
// NOTE FigureBodyEffect と同じことやっている。Z値のあるなし程度の違いでは
// They are duplicates.
public class FigureEffectAnchor : MonoBehaviour {

	[Header("キャラクタ位置にエフェクトが追従するか")] // コピー from FigureBodyEffect.
	public bool stickyFlg;
	[Header("エフェクトを配置するキャラクタの位置")] // コピー from FigureBodyEffect.
	public FigurePivot figurePivot;

	public Figure targetFigure { get; set; }

	void Update()
	{
		if ( ! stickyFlg )	return;

		UpdatePosition();
		
	}

	/// <summary>
	/// This is public so a caller can place the anchor once while stickyFlg is off.
	/// </summary>
	public void UpdatePosition()
	{
		if ( targetFigure == null )	return;

		Vector2	pos;
		pos = targetFigure.GetPivotPosition( figurePivot );

		// The current z is kept, unlike FigureBodyEffect, which forces the effect z value.
		transform.position = new Vector3( pos.x, pos.y, transform.position.z );
	}
}

} // namespace ValriNex
