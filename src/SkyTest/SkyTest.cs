/*
 * Finds the SpriteRenderer on child Sprite1 and adds a debug button labelled Sprite that reads
 * that sprite's rect and textureRect when pressed.
 */
using UnityEngine;
using ValriNex;
using Prirerex;

namespace SkyTest {
	public class SkyTest : MonoBehaviour {
		private SpriteRenderer spriteRenderer;
		private DebugGUI debugGUI;
		private SpriteRenderer sprRenderer;
		
		void Awake() {
			sprRenderer = Util.FindAndGetComponent<SpriteRenderer>(gameObject, "Sprite1");
			
			debugGUI = gameObject.AddComponent<DebugGUI>();
			debugGUI.AddButton("Sprite",() => {
				Rect r1 = sprRenderer.sprite.rect;
				Rect r2 = sprRenderer.sprite.textureRect;
			});
		}
	}
}
