/*
 * Base class whose four lifecycle hooks do nothing unless overridden.
 */
namespace ValriNex{
	public class Ctl {
		public virtual void PreReady() {}
		public virtual void Ready() {}
		public virtual void Start() {}
		public virtual void End() {}
	}
}
