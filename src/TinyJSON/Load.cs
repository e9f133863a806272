/*
 * A marker attribute with no members; any effect comes from code that checks for it.
 */
using System;
namespace TinyJSON {
public sealed class Load : Attribute {
	public Load() {
	}
}
}
