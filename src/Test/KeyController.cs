/*
 * Turns held key states into single-frame press events. Each frame it feeds every watched key into
 * its own KeyPush edge detector. It then raises the event for at most one newly pressed key,
 * checked in a fixed priority from attack down to fatata. Held axes and flags are passed through
 * as properties for polling.
 */
using System;
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test
{
	public class KeyController : MonoBehaviour
	{
		public event Action onReset;
		public event Action onAttack;
		public event Action onJump;
		public event Action onDead;
		public event Action onRevival;
		public event Action onFixedFacing;
		public event Action onChantMagic;
		public event Action onDamage;
		public event Action onKneeling;
		public event Action onFatata;

		/// <summary>
		/// Detects a press edge: push is true only on the update where the key is held after not
		/// being held on the previous update.
		/// </summary>
		class KeyPush
		{
			bool prevPress = false;
			bool nextPress = false;
			bool pushFlg = false;

			public void Press(bool flg)
			{
				// Only a true input latches, and Update clears the latch, so Press must come
				// before Update within a frame.
				if (flg) nextPress = true;
			}

			public void Reset()
			{
				prevPress = false;
				nextPress = false;
				pushFlg = false;
			}

			public void Update()
			{
				// Example: a key held on frames 1 and 2 gives push on frame 1 only; releasing the
				// key re-arms it.
				pushFlg = !prevPress && nextPress;
				prevPress = nextPress;
				nextPress = false;
			}

			public bool push { get { return pushFlg; } }
		};
		KeyPush keyPushJump;
		KeyPush keyPushAttack;
		KeyPush keyPushDead;
		KeyPush keyPushRevival;
		KeyPush keyFixedFacing;
		KeyPush keyChantMagic;
		KeyPush keyDamage;
		KeyPush keyKneeling;
		KeyPush keyFatata;

		void Awake()
		{
			keyPushAttack = new KeyPush();
			keyPushJump = new KeyPush();
			keyPushDead = new KeyPush();
			keyPushRevival = new KeyPush();
			keyFixedFacing = new KeyPush();
			keyChantMagic = new KeyPush();
			keyDamage = new KeyPush();
			keyKneeling = new KeyPush();
			keyFatata = new KeyPush();
		}

		void Update()
		{
			keyPushAttack.Press(KeyInput.attack);
			keyPushJump.Press(KeyInput.jump);
			keyPushDead.Press(KeyInput.dead);
			keyPushRevival.Press(ValriNex.KeyInput.revival);
			keyFixedFacing.Press(ValriNex.KeyInput.fixedFacing);
			keyChantMagic.Press(ValriNex.KeyInput.chantMagic);
			keyDamage.Press(KeyInput.damage);
			keyKneeling.Press(KeyInput.kneeling);
			keyFatata.Press(KeyInput.fatata);

			keyPushAttack.Update();
			keyPushJump.Update();
			keyPushRevival.Update();
			keyPushDead.Update();
			keyFixedFacing.Update();
			keyChantMagic.Update();
			keyDamage.Update();
			keyKneeling.Update();
			keyFatata.Update();

			// If two keys are newly pressed in the same frame, only the first in this chain fires,
			// and the other presses are lost because their edges are already consumed.
			if (keyPushAttack.push)
			{
				if (onAttack != null) onAttack();
			}
			else if (keyPushJump.push)
			{
				if (onJump != null) onJump();
			}
			else if (keyPushDead.push)
			{
				if (onDead != null) onDead();
			}
			else if (keyPushRevival.push)
			{
				if (onRevival != null) onRevival();
			}
			else if (keyFixedFacing.push)
			{
				if (onFixedFacing != null) onFixedFacing();
			}
			else if (keyChantMagic.push)
			{
				if (onChantMagic != null) onChantMagic();
			}
			else if (keyDamage.push)
			{
				if (onDamage != null) onDamage();
			}
			else if (keyKneeling.push)
			{
				if (onKneeling != null) onKneeling();
			}
			else if (keyFatata.push && onFatata != null)
			{
				onFatata();
			}
		}

		public int horizontal { get { return KeyInput.horizontal; } }
		public int vertical { get { return KeyInput.vertical; } }
		public bool attackReady { get { return KeyInput.attackReady; } }
		public bool fixedHorizontalMoveFacing { get { return KeyInput.fixedHorizontalMoveFacing; } }
	}
}
