using System;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// The base of every node in a schematic's graph, including the schematic's settings node.
	/// A node has a number of outgoing connections (slots), each holding the index of the connected
	/// node in the schematic's node list, or -1 if nothing is connected.
	/// </summary>
	public abstract class BaseNode : BaseData
	{
		#region Node info
		/// <summary>
		/// Get the node's name.
		/// </summary>
		/// <returns>The name from the node class's EditorHelp attribute, or the class name without the 'Node' suffix.</returns>
		public virtual string GetNodeName()
		{
			EditorHelpAttribute help = Attribute.GetCustomAttribute(GetType(), typeof(EditorHelpAttribute), false) as EditorHelpAttribute;
			if(help != null && !string.IsNullOrEmpty(help.name))
			{
				return help.name;
			}
			string name = GetType().Name;
			return name.EndsWith("Node") && name.Length > 4 ? name.Substring(0, name.Length - 4) : name;
		}

		/// <summary>
		/// Gets the node's details, shown below the node's name.
		/// </summary>
		/// <returns>The node's details.</returns>
		public virtual string GetNodeDetails()
		{
			return "";
		}

		/// <summary>
		/// Gets the name of a connection slot.
		/// </summary>
		/// <param name="index">The slot's index 0...X.</param>
		/// <returns>The slot name, empty for an unnamed slot.</returns>
		public virtual string GetNextName(int index)
		{
			return "";
		}

		/// <summary>
		/// Checks if this node can be removed.
		/// </summary>
		/// <returns>True if this node can be removed.</returns>
		public virtual bool IsRemovable()
		{
			return true;
		}

		/// <summary>
		/// Get if this node can be connected to by other nodes.
		/// </summary>
		/// <param name="layer">The layer we want to connect to.</param>
		/// <returns>True if other nodes can be connected to this node.</returns>
		public virtual bool IsConnectable(int layer)
		{
			return true;
		}
		#endregion

		#region Connections
		/// <summary>
		/// Get the number of possible connections to other nodes.
		/// </summary>
		/// <returns>The number of possible connections.</returns>
		public abstract int GetNextCount();

		/// <summary>
		/// Gets a connection to another node.
		/// </summary>
		/// <param name="index">Index of the next has to be less than NextCount.</param>
		/// <returns>Next node connection index, -1 if not connected.</returns>
		public abstract int GetNext(int index);

		/// <summary>
		/// Set a connection to another node, usually called by editor.
		/// </summary>
		/// <param name="index">Index of the next has to be less than NextCount.</param>
		/// <param name="next">The new next node connection.</param>
		public abstract void SetNext(int index, int next);
		#endregion

		#region Debug
		/// <summary>
		/// Debug information about one execution of a node, kept by <see cref="SchematicDebug"/>.
		/// </summary>
		public class DebugInfo
		{
			/// <summary>
			/// The index of the executed node.
			/// </summary>
			public int nodeIndex = -1;

			/// <summary>
			/// The time the node waits in total (seconds).
			/// </summary>
			public float maxTime = 0;

			/// <summary>
			/// The remaining wait time (seconds).
			/// </summary>
			public float time = 0;

			/// <summary>
			/// Additional info texts, created when the first text is added.
			/// </summary>
			public List<string> info;

			/// <summary>
			/// Creates the debug info of an executed node.
			/// </summary>
			/// <param name="nodeIndex">The index of the executed node.</param>
			public DebugInfo(int nodeIndex)
			{
				this.nodeIndex = nodeIndex;
			}
		}
		#endregion
	}
}
