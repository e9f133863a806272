/*
 * Base class for skit script commands. command and skitRoot must be set before Start, because the
 * subclasses and these lookup helpers read both. Subclasses call InvokeEndCallback when they are
 * done.
 */
using UnityEngine;
namespace Game
{
	public abstract class JobSkitCommand : Prirerex.Job
	{
		protected JobSkitCommand() : base()
		{
		}
		public ADVCommand command
		{
			get;
			set;
		}
		public SkitRoot skitRoot
		{
			get;
			set;
		}
		public bool skipFlg
		{
			get
			{
				return skitRoot.skitJobSkipFlg;
			}
		}
		/// <summary>
		/// With force, a missing object throws JobSkitException; without it, the result may be
		/// null.
		/// </summary>
		public SkitObject GetSkitObject(string name, bool force = true)
		{
			SkitObject skitObject = skitRoot.skitObjectParent.GetSkitObject(name);
			// Unity's equality also counts a destroyed object as missing.
			if(force && skitObject == null)
			{
				throw new JobSkitException("不明なオブジェクト名 name:" + string.Format("{0}", name));
			}
			return skitObject;
		}
		/// <summary>
		/// A lookup miss creates a new image under the same name instead of failing;
		/// GetSkitAccessory does the same for accessories.
		/// </summary>
		public SkitImage GetSkitImage(string name)
		{
			SkitImage skitImage = skitRoot.skitObjectParent.GetImage(name);
			if(skitImage == null)
			{
				skitImage = skitRoot.skitObjectParent.CreateSkitImage(name);
			}
			return skitImage;
		}
		public SkitAccessory GetSkitAccessory(string name)
		{
			SkitAccessory skitAccessory = skitRoot.skitObjectParent.GetAccessory(name);
			if(skitAccessory == null)
			{
				skitAccessory = skitRoot.skitObjectParent.CreateSkitAccessory(name);
			}
			return skitAccessory;
		}
		public Transform GetPointTransform(string name, bool force = true)
		{
			// Point names are lowercased before the search, so scripts may use any case as long as
			// the point objects are named in lowercase.
			name = name.ToLower();
			GameObject pointObject = Prirerex.Util.Find(skitRoot.goSkitPoints, name, false);
			if(force && pointObject == null)
			{
				throw new JobSkitException("不明な基準点 name:" + string.Format("{0}", name));
			}
			if (pointObject != null)
				return pointObject.transform;
			else
				return null;
		}

	}
}
