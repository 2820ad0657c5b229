/*
 * Extension that projects a sequence of nodes to their values, lazily, through LINQ Select.
 */
using System.Collections.Generic;
using System.Linq;

namespace DoorAndroid.Nodes
{
    public static class NodeExtensions
	{
		// convenience method for treeNode.Children.Select(x => x.Value)
		public static IEnumerable<T> Values<T>(this IEnumerable<Node<T>> nodes)
		{
			return nodes.Select (n => n.Value); 
		}
	}
}
