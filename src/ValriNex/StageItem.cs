namespace ValriNex
{
	using UnityEngine;

	/// <summary>
	/// Base of every object on the stage that others hit or touch (figures, bullets, items). A
	/// StageItemWeakPoint below it finds it with GetComponentFromParent.
	/// </summary>
	public abstract class StageItem : MonoBehaviour
	{
		public abstract StageItemType stageItemType
		{
			get;
		}

		/// <summary>
		/// Where the item's own transform is on the stage plane.
		/// </summary>
		public Vector2 stageItemPosition
		{
			get
			{
				return this.transform.position;
			}
		}

		/// <summary>
		/// The item's body on the stage plane; by default its transform. Setting it keeps z.
		/// </summary>
		public virtual Vector2 bodyPosition
		{
			get
			{
				return this.stageItemPosition;
			}
			set
			{
				this.transform.position = new Vector3(value.x, value.y, this.transform.position.z);
			}
		}
	}
}
