namespace DoorAndroid.Nodes
{
    /// <summary>
    /// A tree node; NodeExtensions.Values reads its value.
    /// </summary>
    public class Node<T>
    {
        public T Value { get; set; }
    }
}
