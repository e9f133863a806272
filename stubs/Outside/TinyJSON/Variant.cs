// Stand-in for TinyJSON's Variant base class (the rest of TinyJSON is in src/TinyJSON): a plain replacement so the game's scripts run outside Unity.
using System;

namespace TinyJSON {
/// <summary>
/// Base of the JSON values (ProxyNumber, ProxyObject). A value that cannot convert to the type
/// asked for, or has no keys, throws InvalidCastException.
/// </summary>
public abstract class Variant {
	InvalidCastException CannotConvert(string to) {
		return new InvalidCastException(string.Format("{0} cannot be converted to {1}", GetType().Name, to));
	}
	public virtual bool ToBoolean(IFormatProvider provider) {
		throw CannotConvert("bool");
	}
	public virtual byte ToByte(IFormatProvider provider) {
		throw CannotConvert("byte");
	}
	public virtual char ToChar(IFormatProvider provider) {
		throw CannotConvert("char");
	}
	public virtual decimal ToDecimal(IFormatProvider provider) {
		throw CannotConvert("decimal");
	}
	public virtual double ToDouble(IFormatProvider provider) {
		throw CannotConvert("double");
	}
	public virtual short ToInt16(IFormatProvider provider) {
		throw CannotConvert("short");
	}
	public virtual int ToInt32(IFormatProvider provider) {
		throw CannotConvert("int");
	}
	public virtual long ToInt64(IFormatProvider provider) {
		throw CannotConvert("long");
	}
	public virtual sbyte ToSByte(IFormatProvider provider) {
		throw CannotConvert("sbyte");
	}
	public virtual float ToSingle(IFormatProvider provider) {
		throw CannotConvert("float");
	}
	public virtual string ToString(IFormatProvider provider) {
		throw CannotConvert("string");
	}
	public virtual ushort ToUInt16(IFormatProvider provider) {
		throw CannotConvert("ushort");
	}
	public virtual uint ToUInt32(IFormatProvider provider) {
		throw CannotConvert("uint");
	}
	public virtual ulong ToUInt64(IFormatProvider provider) {
		throw CannotConvert("ulong");
	}
	public virtual Variant this[string key] {
		get {
			throw CannotConvert("an object");
		}
		set {
			throw CannotConvert("an object");
		}
	}
}
}
