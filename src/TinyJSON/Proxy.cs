/*
 * Provides the JSON value nodes built on Variant. ProxyNumber holds one IConvertible number,
 * parsing strings into ulong, long or double, and passes every conversion on to it. ProxyObject
 * wraps a string-keyed dictionary of Variant values and exposes it for enumeration and indexing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
namespace TinyJSON {
public sealed class ProxyNumber : Variant {
	IConvertible value;
	public ProxyNumber(IConvertible value) {
		// A string is parsed once, at construction; any other IConvertible is stored as given.
		if (value is string) {
			this.value = this.Parse(value as string);
		} else {
			this.value = value;
		}
	}
	IConvertible Parse(string value) {
		// The chosen type depends on the characters present: "42" becomes ulong 42, "-7" becomes
		// long -7, and "3.5" becomes double 3.5. A failed TryParse leaves 0.
		if (value.IndexOf('.') == -1) {
			if (value.IndexOf('-') == -1) {
				ulong tmp_ulong;
				ulong.TryParse(value, out tmp_ulong);
				return tmp_ulong;
			} else {
				long tmp_long;
				long.TryParse(value, out tmp_long);
				return tmp_long;
			}
		} else {
			double tmp_double;
			// InvariantCulture makes '.' the decimal separator whatever the device locale is.
			double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out tmp_double);
			return tmp_double;
		}
	}
	/// <summary>
	/// Range checks come from the stored type; for example, a ulong above int.MaxValue throws
	/// OverflowException in ToInt32.
	/// </summary>
	public override bool ToBoolean(IFormatProvider provider) {
		return value.ToBoolean(provider);
	}
	public override byte ToByte(IFormatProvider provider) {
		return value.ToByte(provider);
	}
	public override char ToChar(IFormatProvider provider) {
		return value.ToChar(provider);
	}
	public override decimal ToDecimal(IFormatProvider provider) {
		return value.ToDecimal(provider);
	}
	public override double ToDouble(IFormatProvider provider) {
		return value.ToDouble(provider);
	}
	public override short ToInt16(IFormatProvider provider) {
		return value.ToInt16(provider);
	}
	public override int ToInt32(IFormatProvider provider) {
		return value.ToInt32(provider);
	}
	public override long ToInt64(IFormatProvider provider) {
		return value.ToInt64(provider);
	}
	public override sbyte ToSByte(IFormatProvider provider) {
		return value.ToSByte(provider);
	}
	public override float ToSingle(IFormatProvider provider) {
		return value.ToSingle(provider);
	}
	public override string ToString(IFormatProvider provider) {
		return value.ToString(provider);
	}
	public override ushort ToUInt16(IFormatProvider provider) {
		return value.ToUInt16(provider);
	}
	public override uint ToUInt32(IFormatProvider provider) {
		return value.ToUInt32(provider);
	}
	public override ulong ToUInt64(IFormatProvider provider) {
		return value.ToUInt64(provider);
	}
}
public sealed class ProxyObject : Variant, IEnumerable, IEnumerable<KeyValuePair<string, Variant>> {
	Dictionary<string, Variant> dict;
	public ProxyObject() {
		dict = new Dictionary<string, Variant>();
	}
	IEnumerator<KeyValuePair<string, Variant>> IEnumerable<KeyValuePair<string, Variant>>.GetEnumerator() {
		return dict.GetEnumerator();
	}
	IEnumerator IEnumerable.GetEnumerator() {
		return dict.GetEnumerator();
	}
	/// <summary>
	/// Add throws on a duplicate key, while the indexer setter overwrites it; the getter throws
	/// KeyNotFoundException for a missing key.
	/// </summary>
	public void Add(string key, Variant item) {
		dict.Add(key, item);
	}
	public override Variant this[string key] {
		get {
			return dict[key];
		}
		set {
			dict[key] = value;
		}
	}
	public int Count {
		get {
			return dict.Count;
		}
	}
}
}
