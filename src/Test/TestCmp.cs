/*
 * Base for scene test components: Initialize sets enabled, TestReady stores the owning scene
 * object and calls MainReady, and TestStart calls MainStart or destroys the component when it is
 * disabled.
 */
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test
{
	public abstract class TestCmp<T> : MonoBehaviour
	{
		public T m;

		public TestCmp<T> Initialize(bool enableflg)
		{
			enabled = enableflg;
			return this;
		}

		public void TestReady(T t)
		{
			if (!enabled) return;
			m = t;
			MainReady();
		}

		public void TestStart()
		{
			if (!enabled)
			{
				Destroy(this);
				return;
			}
			MainStart();
		}

		public virtual void MainReady() { }
		public virtual void MainStart() { }

		public virtual void Start() { }
		public virtual void End() { }
	}
}
