/*
 * Velocity control test for a 2D rigidbody. Horizontal input ramps a target x velocity. A
 * proportional-integral term on the error between the target and actual x velocity gives the force
 * applied to the Sphere body. Applying that force is toggled through a KeyPush fed from the attack
 * input.
 */
using UnityEngine;
using ValriNex;

namespace Test.MoveTestNamespace
{
    /// <summary>
    /// 移動テスト
    /// </summary>
    public class MoveTest : MonoBehaviour
    {
		private Prirerex.DebugGUI 	debugGUI;
		private Prirerex.LabelGUI 	labelGUI;

		public float acceleration = 0.1f;
		public float kp = 0.5f;
		public float ki = 0.1f;
		public float maxVelocity =8.0f;
		public float velocitySetPoint = 0.0f;
		public float esum = 0.0f;
		public float maxForce = 0.0f;
		public bool addForceFlg = false;
		
		private Rigidbody2D circle;
		
		private KeyPush keyPushEnter;
		
		
		void Awake()
		{
			this.keyPushEnter = new KeyPush();

			this.circle = Prirerex.Util.FindAndGetComponent<Rigidbody2D>(gameObject, "Sphere", true);
			this.debugGUI = Prirerex.Util.AddComponentIfNotExist<Prirerex.DebugGUI>(gameObject);
			this.labelGUI = Prirerex.Util.AddComponentIfNotExist<Prirerex.LabelGUI>(gameObject);
		}
		
		
		void FixedUpdate()
		{

			this.keyPushEnter.Update();
			if (this.keyPushEnter.push)
			{
				this.addForceFlg = !this.addForceFlg;
			}
			
			// The attack state is fed after push has been read for this step.
			this.keyPushEnter.Press( KeyInput.attack);
			
			if (KeyInput.horizontal > 0)
			{
				// The setpoint changes by acceleration per second, so 0.1 with a 0.02 second step
				// adds 0.002 per step. It is then clamped to ±maxVelocity.
				velocitySetPoint += acceleration * Time.fixedDeltaTime;
			}
			else if (KeyInput.horizontal < 0)
			{
				velocitySetPoint -= acceleration * Time.fixedDeltaTime;
			}
			
			if (velocitySetPoint > maxVelocity)
			{
				velocitySetPoint = maxVelocity;
			}

			if (velocitySetPoint < -maxVelocity)
			{
				velocitySetPoint = -maxVelocity;
			}
			
			float e = velocitySetPoint - this.circle.velocity.x;
			esum += e;
			// Example: a setpoint of 2, velocity 0 and esum 0 give e = 2, esum = 2 and v = 0.5×2 +
			// 0.1×2 = 1.2. esum keeps growing even while no force is applied.
			float v = kp * e + ki * esum;
			
			this.maxForce = Mathf.Max(this.maxForce, v);
			
			if (this.addForceFlg)
			{
				this.circle.AddForce(new Vector2(v, 0));
			}
			
			string s = string.Empty;
			s += string.Format("r:{0}\n", this.velocitySetPoint);
			s += string.Format("v:{0}\n", this.circle.velocity.x);
			
			this.labelGUI.text = s;
		}

    }
}
