/*
 * Drag-drop item carrying type, id, number and stage; Awake also records its starting local
 * position.
 */
using UnityEngine;
using Prirerex;

namespace Game {
public class TeamDragItem : UIDragDropItem
{
	public int type;
	public string id;
	public int no;
	public HomeStage stage;
	Vector3 org;

	protected override void Awake()
	{
		base.Awake();

		org = this.transform.localPosition;
	}
}

}
