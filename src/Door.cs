/*
 * An immutable door record: label, numeric ID and an enabled flag, all fixed at construction, with
 * the flag false unless a caller passes true.
 */
namespace DoorAndroid
{
    public class Door
    {
        private readonly string _content;
        private readonly bool _enable;
        private readonly int _id;

        public bool Enable
        {
            get { return _enable; }
        }

        public string Content
        {
            get { return _content; }
        }

        public int Id
        {
            get { return _id; }
        }

        public Door(string content, int id, bool enable = false)
        {
            _content = content;
            _enable = enable;
            _id = id;
        }
    }
}
