/*
 * Declares a class around a private WayPin list whose constructors, Add and Convert leave all
 * state unchanged.
 */
namespace ValriNex
{
	using UnityEngine;
	using System.Collections.Generic;
	using Prirerex;

	/// <summary>
	/// Pinが紐付けているデータを検索するためのものです。
	/// </summary>
	public class ConvertPins
	{
		private List<WayPin> pinList;

		public ConvertPins()
		{
		}

		public ConvertPins(WayPin pin)
			: this()
		{
		}

		public void Add(WayPin pin)
		{
		}

		public void Convert(WayPin createdpin, DynamicWayPoint d)
		{
		}
	}
}
