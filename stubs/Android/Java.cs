// Stand-in for the Android framework (Mono.Android): the Java.* types the app uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        /// <summary>
        /// Does nothing in this stub; in Mono.Android, Dispose releases the object's reference to
        /// its Java peer.
        /// </summary>
        public void Dispose() { }

        public static implicit operator Object(string value)
        {
            return value == null ? null : new String(value);
        }
    }

    public interface ICharSequence : IEnumerable<char>
    {
        char CharAt(int index);
        int Length();
        ICharSequence SubSequenceFormatted(int start, int end);
    }

    public class String : Object, ICharSequence
    {
        readonly string _value;

        public String(string value) { _value = value ?? ""; }

        public char CharAt(int index) { return _value[index]; }
        public int Length() { return _value.Length; }
        public ICharSequence SubSequenceFormatted(int start, int end) { return new String(_value.Substring(start, end - start)); }
        public IEnumerator<char> GetEnumerator() { return _value.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _value.GetEnumerator(); }
        public override string ToString() { return _value; }
    }

    /// <summary>Wraps a .NET value handed to the Java side, such as an adapter's item.</summary>
    internal class Boxed : Object
    {
        internal readonly object Value;
        internal Boxed(object value) { Value = value; }
        public override string ToString() { return Value == null ? "" : Value.ToString(); }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { AbsolutePath = path; }
        internal string AbsolutePath { get; private set; }
        public override string ToString() { return AbsolutePath; }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
        public string FullName { get; private set; }
        public bool IsApplication { get; set; }
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Empty here; the Mono.Android version updates the resource ids of referenced libraries.
        /// </summary>
        public static void UpdateIdValues() { }
    }
}
