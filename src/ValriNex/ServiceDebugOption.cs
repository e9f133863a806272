/*
 * Holds debug switches for a session, such as larger HP for figures, a changed start position and
 * facing, the debug key type and FPS or scene name display; the properties are read-only outside
 * and each has a Set method.
 */
using UnityEngine;

namespace ValriNex
{
	public class ServiceDebugOption
	{

		public bool			fighterHPLarge		{ get; private set; }	//	Figure の HPを大きくする．
		public bool			changeStartPosition	{ get; private set; }	//  スタート位置を変えるか true:スタート位置を変える
		public Vector2		startPosition		{ get; private set; }	//  スタート位置の座標
		public Facing		moveFacing			{ get; private set; }	//  移動方向
		public DebugKeyType	debugKeyType		{ get; private set; }	//	デバッグキーの利用タイプ
		public bool			showFPS				{ get; private set; }	//	FPSを表示する
		public bool			showSceneName		{ get; private set; }	//	シーン名を表示する



		public ServiceDebugOption()
		{
		}

		public void SetStartPosition( bool flg, Facing facing, Vector2 pos )
		{
		}

		public void SetDebugKeyType( DebugKeyType keytype )
		{
		}

		public void SetShowFPS( bool flg )
		{
		}

		public void SetShowSceneName( bool flg )
		{
		}

		public void SetFighterHPLarge( bool flg )
		{
		}
	}
}
