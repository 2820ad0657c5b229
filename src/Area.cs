/*
 * Holds an ID, a read-only label and a Cell array, and hands the array back only to a caller who
 * names the label.
 */
namespace DoorAndroid
{
    public class Area
    {
        private readonly string _content;
        private readonly int _id;
        public Cell[] Cells { get; set; }
        public string Content { get { return _content; } }
        public int ID { get { return _id; } }

        public Area(int id, string content, int count)
        {
            // The array has count slots, each null until a caller fills it.
            Cells = new Cell[count];
            _content = content;
            _id = id;
        }

        public Cell[] GetCellsWithKey(string cellKey)
        {
            // Exact, case-sensitive match on Content; any other key, or a null Cells, gives null.
            if (Cells != null && cellKey == this.Content)
            {
                return Cells;
            }
            return null;
        }

        public override string ToString()
        {
            return Content;
        }
    }
}
