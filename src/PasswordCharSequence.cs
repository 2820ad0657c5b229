/*
 * Wraps a character sequence so that CharAt masks its middle characters with asterisks. Length,
 * subsequences and enumeration pass the source's own characters through unchanged.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Widget;
using Java.Lang;
using String = Java.Lang.String;

namespace DoorAndroid
{ 
	class PasswordCharSequence : Java.Lang.Object, ICharSequence
	{
		ICharSequence _source;
		int start, end;
		public PasswordCharSequence (ICharSequence source, int start = 2, int end = 0) {
			_source = source;
			this.start = start;
			// An end of zero or less counts back from the length: for length 11, the default 0
			// gives 11 and -3 gives 8.
			this.end = end <= 0 ? _source.Length() + end : end;
		}

		public char CharAt(int index) {
			// Both bounds are exclusive: with start 2 and end 11, indices 0 to 2 show and indices
			// 3 to 10 become '*'.
			if (index > this.start && index < this.end)
				return '*';
			return _source.CharAt(index);
		}

		public int Length() {
			return _source.Length();
		}

		public ICharSequence SubSequenceFormatted(int start, int end) {
			return _source.SubSequenceFormatted(start, end);
		}

		public IEnumerator<char> GetEnumerator() {
			return ((IEnumerable<char>)_source).GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return ((IEnumerable<char>)_source).GetEnumerator();
		}
	}
}
