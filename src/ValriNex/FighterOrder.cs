/*
 * Abstract source of an order number for each FighterInfo; subclasses call InvokeUpdate to notify
 * any onUpdate subscribers.
 */
using System;
using Prirerex;
using UnityEngine;

namespace ValriNex
{

public abstract class FighterOrder
{

	public abstract int GetFighterOrder(FighterInfo info);


	public event System.Action onUpdate;

	protected void InvokeUpdate()
	{
		if(this.onUpdate != null)
		{
			this.onUpdate();
		}
	}
}

}
