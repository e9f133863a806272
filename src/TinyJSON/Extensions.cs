/*
 * Provides Any extension methods and a one-argument Func delegate inside TinyJSON. Both overloads
 * throw ArgumentNullException on null arguments and stop at the first element, or the first match.
 */
using System;
using System.Collections.Generic;
namespace TinyJSON {
public static class Extensions {
	public static bool Any<TSource>(this IEnumerable<TSource> source) {
		if (source == null) throw new ArgumentNullException("source");
		// A single MoveNext shows whether any element exists, and the enumerator is disposed
		// afterwards.
		using (IEnumerator<TSource> enumerator = source.GetEnumerator()) {
			return enumerator.MoveNext();
		}
	}
	public static bool Any<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate) {
		if (source == null) throw new ArgumentNullException("source");
		if (predicate == null) throw new ArgumentNullException("predicate");
		foreach (TSource local in source) {
			if (predicate(local)) return true;
		}
		return false;
	}
	public delegate TResult Func<in T, out TResult>(T arg);
}
}
