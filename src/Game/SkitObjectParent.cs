/*
 * Keeps a skit's image and accessory objects under one panel. Each Create method instantiates a
 * prefab from resources, parents it here on this object's layer and registers its SkitObject. It
 * also hands out widget depths from one of two counters, so images and accessories stack in
 * separate ranges. Lookups search the registered objects by name, ignoring case. Clear destroys
 * them all and resets both counters, and SetVisible fades the whole group through the TweenAlpha
 * that Awake adds.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
	//--------------------------------------------------------
	/// <summary>
	/// Skit画面のオブジェクト親
	/// </summary>
	[RequireComponent(typeof(UIPanel))]
	public class SkitObjectParent : MonoBehaviour
	{
		/// <summary>
		/// Added in Awake only if the object lacks one; SetVisible is its only user here.
		/// </summary>
		TweenAlpha tweenAlpha;

		public List<SkitObject> skitObjects { get; private set; }
		/// <summary>
		/// Start depth for the next image; each create or reorder replaces it with the value
		/// SetStartAtWidgetDepth returns.
		/// </summary>
		int skitImageNextDepth;

		public List<SkitImage> skitImages { get; private set; }
		/// <summary>
		/// Start depth for the next accessory; Clear restarts it at 200 while images restart at 0,
		/// so the two ranges begin apart.
		/// </summary>
		int skitAccessoryNextDepth;

		//MARK:SkitObjectParent unity method----------------------
		private void Awake()
		{
			tweenAlpha = Prirerex.Util.AddComponentIfNotExist<TweenAlpha>(gameObject);

			skitObjects = new List<SkitObject>();
			skitImages = new List<SkitImage>();
			// The lists must exist before this call, because Clear returns early while skitObjects
			// is null.
			Clear();
		}

		//MARK:SkitObjectParent public method---------------------
		public void Clear()
		{
			// Lets Clear be called before Awake has built the lists.
			if( skitObjects == null ) return;
			// skitObjects holds accessories and images alike, so destroying through it covers
			// both; skitImages only needs emptying.
			foreach( var one in skitObjects ) Destroy( one.gameObject );
			skitObjects.Clear();
			skitImages.Clear();
			skitImageNextDepth = 0;
			skitAccessoryNextDepth = 200;
		}
	
		public SkitImage CreateSkitImage( string name )
		{
			GameObject go = Prirerex.Util.ResourceInstantiate<GameObject>("PrayerRelation/SkitImage");
			go.name = name;
			Prirerex.Util.AddChildIdentity( gameObject, go );
			Prirerex.Util.SetLayerRecursive( go, gameObject.layer );
			SkitObject skitObject = Prirerex.Util.GetComponent<SkitObject>(go);
			skitObjects.Add(skitObject);
			
			SkitImage skitImage = Prirerex.Util.GetComponent<SkitImage>(go);
			skitImage.Clear();		
			// The returned depth becomes the next start, so each new image is placed after the
			// previous image's widgets.
			skitImageNextDepth = Prirerex.PanelUtil.SetStartAtWidgetDepth( go, skitImageNextDepth );
			skitImages.Add( skitImage );
			return skitImage;
		}

		/// <summary>
		/// Gives fresh depths to every image whose prayerInfo is this same instance, placing it
		/// after all earlier depth assignments; several matches each get a new range in list order,
		/// and a null argument changes nothing.
		/// </summary>
		public void MoveImageDepthTop( PRPrayerInfo prayerinfo )
		{
			if( prayerinfo == null ) return;
			foreach( var one in skitImages ){
				if( one.prayerInfo == prayerinfo ){
					skitImageNextDepth = Prirerex.PanelUtil.SetStartAtWidgetDepth( one.gameObject, skitImageNextDepth );
				}
			}
		}

		public SkitAccessory CreateSkitAccessory( string name )
		{
			GameObject go = Prirerex.Util.ResourceInstantiate<GameObject>("PrayerRelation/SkitAccessory" );
			go.name = name;
			Prirerex.Util.AddChildIdentity( gameObject, go );
			Prirerex.Util.SetLayerRecursive( go, gameObject.layer );
			SkitObject skitObject = Prirerex.Util.GetComponent<SkitObject>(go);
			skitObjects.Add(skitObject);

			// Accessories are never added to skitImages, so MoveImageDepthTop cannot move them.
			SkitAccessory skitAccessory = Prirerex.Util.GetComponent<SkitAccessory>(go);
			skitAccessory.Clear();
			skitAccessoryNextDepth = Prirerex.PanelUtil.SetStartAtWidgetDepth( go, skitAccessoryNextDepth );
			return skitAccessory;
		}

		public SkitObject GetSkitObject(string name)
		{
			foreach( var one in skitObjects ){
				// Both names are lowered before comparing, so "Ruyan" and "ruyan" match; the first
				// match wins, so a later object with the same name is never returned.
				if( one.name.ToLower() == name.ToLower() ) return one;
			}
			return null;
		}

		public SkitImage GetImage(string name)
		{
			var skitObject = GetSkitObject( name );
			if( skitObject == null ) return null;
			return skitObject.GetComponent<SkitImage>();
		}

		public SkitAccessory GetAccessory(string name)
		{
			var skitObject = GetSkitObject( name );
			if( skitObject == null ) return null;
			return skitObject.GetComponent<SkitAccessory>();
		}

		/// <summary>
		/// flg picks fade-in or fade-out; when animation is false the tween is stopped and snapped
		/// to the end it was heading for.
		/// </summary>
		public void SetVisible( bool flg, bool animation )
		{
			if( flg ){
				tweenAlpha.PlayForward();
			} else{
				tweenAlpha.PlayReverse();
			}
			if( !animation ){
				tweenAlpha.enabled = false;
				tweenAlpha.ResetToBeginning();
				// A negative amountPerDelta means PlayReverse was just chosen, so the factor
				// becomes 0 (hidden end); otherwise it is 1, and Sample applies that alpha at
				// once.
				tweenAlpha.tweenFactor = (tweenAlpha.amountPerDelta <0.0f)? 0.0f : 1.0f ;
				tweenAlpha.Sample(tweenAlpha.tweenFactor, false);
			}
		}
	}
}
