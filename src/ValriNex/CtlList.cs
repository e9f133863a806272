/*
 * Keeps Ctl objects in insertion order and forwards each lifecycle call to all of them. End runs
 * in reverse order, and only after PreReady, Ready or Start has been called since the last End.
 */
using System;
using System.Collections.Generic;

namespace ValriNex{
	public class CtlList {

		List<Ctl> ctlList;
		
		public CtlList() {
			ctlList = new List<Ctl>();
		}

		public void Add(Ctl ctl) {
			ctlList.Add(ctl);
		}

		bool needEndFlg;
		public void PreReady() {
			needEndFlg = true;
			ctlList.ForEach( (_ctl) => _ctl.PreReady() );
		}

		public void Ready() {
			needEndFlg = true;
			ctlList.ForEach( (_ctl) => _ctl.Ready() );
		}
		
		public void Start() {
			needEndFlg = true;
			ctlList.ForEach( (_ctl) => _ctl.Start() );
		}
		
		public void End() {
			if(!needEndFlg){ return; }

			// Reverses in place and then restores the list, so later calls still see insertion
			// order.
			ctlList.Reverse();
			ctlList.ForEach( (_ctl) => _ctl.End() );
			ctlList.Reverse();
			needEndFlg = false;
		}

		/// <summary>
		/// Matches the exact runtime type only, so a subclass of T is not found.
		/// </summary>
		public T GetCtl<T>() where T : Ctl{
			Type t = typeof(T);
			foreach(Ctl ctl in ctlList){
				if(t == ctl.GetType()){
					return ctl as T;
				}
			}
			Prirerex.Log.Warning("type:{0}",t.FullName);
			return null;
		}
	}

}
