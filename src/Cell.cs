/*
 * A labelled cell that owns a Door array sized at construction and returns it only for a matching
 * key.
 */
using System;

namespace DoorAndroid
{
    public class Cell
    {
        private readonly string _content;
        public string Content { get { return _content; } }
        public Door[] Doors { get; set; }

        public Cell(string content, int count)
        {
            // The array has count slots, each null until set.
            Doors = new Door[count];
            _content = content;
        }

        public Door[] GetDoorsWithKey(string doorKey)
        {
            // Unlike Area, a null key is rejected up front with ArgumentNullException rather than
            // simply failing to match.
            if (doorKey == null)
            {
                throw new ArgumentNullException("doorKey");
            }
            if (Doors != null && doorKey == this.Content)
            {
                return Doors;
            }
            return null;
        }

        public override string ToString()
        {
            return Content;
        }
    }
}
