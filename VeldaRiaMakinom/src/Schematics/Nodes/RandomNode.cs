using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Random node - executes a next node randomly out of a list of defined nodes.
	/// </summary>
	[EditorHelp("Random", "Randomly executes a next node out of a list of defined nodes.", "")]
	[NodeInfo("Base")]
	public class RandomNode : BaseSchematicNode
	{
		/// <summary>
		/// Each entry is the next-node index of one output; the node starts with a single output
		/// set to -1.
		/// </summary>
		[EditorHide()]
		[EditorCallback("buttons:randomnode", EditorCallbackType.InstanceBefore)]
		public int[] random = new int[]{-1};
		
		/// <summary>
		/// Picks one entry of random and continues there; the base next field isn't used by this
		/// node.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			schematic.NodeFinished(random[UnityWrapper.Range(0, random.Length)]);
		}
		
		/// <summary>
		/// Overwrite to customize the name of the next nodes (e.g. error/failed, success, yes, no, hit, miss).
		/// </summary>
		/// <param name="index">The index of the next node.</param>
		/// <returns>The name of the 'next' node.</returns>
		public override string GetNextName(int index)
		{
			return "Random " + index;
		}
		
		/// <summary>
		/// Gets the next node count.
		/// </summary>
		/// <returns>The next node count.</returns>
		public override int GetNextCount()
		{
			// Must stay equal to random.Length, because GetNext and SetNext index the array
			// directly.
			return random.Length;
		}

		/// <summary>
		/// Overwrite to add more next indices that can be changed by the user.
		/// The index should match the indices defined in GetNext and SetNext.
		/// </summary>
		/// <param name="index">The index of the next node.</param>
		/// <returns>The next node index.</returns>
		public override int GetNext(int index)
		{
			// index has to be below GetNextCount; nothing here checks the bounds.
			return random[index];
		}
		
		/// <summary>
		/// Overwrite the SetNext function to allow more next indices that can be changed by the user.
		/// The index should match the indices defined in GetNext and GetNextCount.
		/// </summary>
		/// <param name="index">The index of the next node.</param>
		/// <param name="next">The next index.</param>
		public override void SetNext(int index, int next)
		{
			random[index] = next;
		}
		
		public override Color EditorColor { get { return Maki.EditorSettings.baseNodeColor; } }
	}
}
