/*
 * Fades every SpriteRenderer under this object by one alpha value, multiplying it into each
 * renderer's colour as recorded when the renderers were collected. The public mAlpha field is
 * watched in Update so that edits made to it directly take effect. The alpha property writes both
 * fields at once.
 */
using UnityEngine;

namespace ValriNex {
	using Prirerex;
	using System.Collections.Generic;
	public class SpriteRendererAlpha : MonoBehaviour, IAlpha
	{
		private SpriteRenderer[] spriteRenderes;
		/// <summary>
		/// Indexed in step with spriteRenderes; each entry is that renderer's colour at collection
		/// time.
		/// </summary>
		private List<Color> originalColors;

		
		[RangeAttribute(0f, 1f)]
		public float mAlpha = 1f;
		private float currentAlpha;


		void Awake()
		{
			this.CollectSpriteRenderer();

			// Applied once in Awake so the starting value takes effect before the first Update.
			this.UpdateCurrentAlpha(this.mAlpha);
		}


		void Update()
		{
			// Catches changes made to mAlpha directly, such as from the Inspector. Setting alpha
			// updates both fields, so this check does not fire for it.
			if (this.mAlpha != this.currentAlpha) {
				this.UpdateCurrentAlpha(mAlpha);
			}
		}

		public float alpha
		{
			get
			{
				return this.currentAlpha;
			}
			set
			{
				this.UpdateCurrentAlpha(value);
			}
		}

		public void CollectSpriteRenderer()
		{
			this.spriteRenderes = this.gameObject.GetComponentsInChildren<SpriteRenderer>(true);

			// Colours are recorded as they are now, so collecting again after a fade takes the
			// faded colours as the new originals.
			this.originalColors = new List<Color>();

			foreach (SpriteRenderer r in this.spriteRenderes) {
				this.originalColors.Add(r.color);
			}
		}

		private void UpdateCurrentAlpha(float talpha)
		{
			this.currentAlpha = talpha;
			this.mAlpha = talpha;

			for (int i = 0; i < this.spriteRenderes.Length; i++) {
				// Renderers destroyed since collection are skipped.
				if (this.spriteRenderes[i] == null) {
					continue;
				}

				Color c = this.originalColors[i];
				// Scales the original alpha rather than replacing it: original 0.8 with alpha 0.5
				// gives 0.4, and alpha 1 restores 0.8.
				c.a = c.a * this.currentAlpha;
				this.spriteRenderes[i].color = c;
			}	
		}
	}
}
