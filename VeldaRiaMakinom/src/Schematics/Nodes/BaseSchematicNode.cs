using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// The base of all nodes a schematic executes.
	/// A schematic calls <see cref="Execute"/> on its current node; the node does its work and
	/// continues the schematic with <c>schematic.NodeFinished(next)</c>, either at once or later
	/// (e.g. through a <see cref="SchematicRuntimeNode{TNode}"/>).
	/// </summary>
	public abstract class BaseSchematicNode : BaseNode
	{
		/// <summary>
		/// If the node is active; an inactive node is skipped and the schematic continues with its first connection.
		/// </summary>
		[EditorHelp("Active", "This node is active and will be executed.\nIf disabled, the node is skipped and the next node is executed.", "")]
		public bool active = true;

		/// <summary>
		/// If the node is executed while the schematic is stopping.
		/// </summary>
		[EditorHelp("Execute On Stop", "This node is executed when the schematic is stopped.\nIf disabled, the node is skipped when stopping the schematic.", "")]
		public bool executeOnStop = false;

		/// <summary>
		/// The index of the next node, -1 if not connected.
		/// </summary>
		[EditorHide]
		public int next = -1;

		/// <summary>
		/// The layer the node is placed on.
		/// </summary>
		[EditorHide]
		public int nodeLayer = 0;

		/// <summary>
		/// The index of the node group the node belongs to, -1 if it's in no group.
		/// </summary>
		[EditorHide]
		public int nodeGroup = -1;

		/// <summary>
		/// The node's position in the editor.
		/// </summary>
		[EditorHide]
		public Vector2 nodePosition = new Vector2(38, 38);

		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">The schematic executing the node.</param>
		public abstract void Execute(Schematic schematic);

		/// <summary>
		/// The color of the node in the editor.
		/// </summary>
		public virtual Color EditorColor { get { return Color.white; } }

		#region Connections
		/// <summary>
		/// Get the number of possible connections to other nodes.
		/// </summary>
		/// <returns>The number of possible connections.</returns>
		public override int GetNextCount()
		{
			return 1;
		}

		/// <summary>
		/// Gets a connection to another node.
		/// </summary>
		/// <param name="index">Index of the next has to be less than NextCount.</param>
		/// <returns>Next node connection index, -1 for an unknown index.</returns>
		public override int GetNext(int index)
		{
			return index == 0 ? next : -1;
		}

		/// <summary>
		/// Set a connection to another node, usually called by editor.
		/// </summary>
		/// <param name="index">Index of the next has to be less than NextCount.</param>
		/// <param name="next">The new next node connection.</param>
		public override void SetNext(int index, int next)
		{
			if(index == 0)
			{
				this.next = next;
			}
		}

		/// <summary>
		/// Get if this node can be connected to by other nodes.
		/// </summary>
		/// <param name="layer">The layer we want to connect to.</param>
		/// <returns>True if the node is placed on the layer.</returns>
		public override bool IsConnectable(int layer)
		{
			return nodeLayer == layer;
		}
		#endregion

		#region Layers and groups
		/// <summary>
		/// Sets the node's position on a layer.
		/// </summary>
		/// <param name="layer">The layer.</param>
		/// <param name="position">The new position.</param>
		public virtual void SetPosition(int layer, Vector2 position)
		{
			if(nodeLayer == layer)
			{
				nodePosition = position;
			}
		}

		/// <summary>
		/// Gets the node's position on a layer.
		/// </summary>
		/// <param name="layer">The layer.</param>
		/// <returns>The position.</returns>
		public virtual Vector2 GetPosition(int layer)
		{
			return nodePosition;
		}

		/// <summary>
		/// Sets the node group the node belongs to on a layer.
		/// </summary>
		/// <param name="layer">The layer.</param>
		/// <param name="index">The group's index, -1 for no group.</param>
		public virtual void SetNodeGroup(int layer, int index)
		{
			if(nodeLayer == layer)
			{
				nodeGroup = index;
			}
		}

		/// <summary>
		/// Gets the node group the node belongs to on a layer.
		/// </summary>
		/// <param name="layer">The layer.</param>
		/// <returns>The group's index, -1 for no group.</returns>
		public virtual int GetNodeGroup(int layer)
		{
			return nodeGroup;
		}

		/// <summary>
		/// Called when a node group was removed: the node leaves the removed group, indices of later groups move down by one.
		/// </summary>
		/// <param name="index">The index of the removed group.</param>
		public virtual void GroupRemoved(int index)
		{
			if(nodeGroup == index)
			{
				nodeGroup = -1;
			}
			else if(nodeGroup > index)
			{
				nodeGroup--;
			}
		}

		/// <summary>
		/// Checks if the node is placed on a layer.
		/// </summary>
		/// <param name="layer">The layer.</param>
		/// <returns>True if the node is on the layer.</returns>
		public virtual bool IsOnLayer(int layer)
		{
			return nodeLayer == layer;
		}

		/// <summary>
		/// Called when a layer is removed: layer indices above it move down by one.
		/// </summary>
		/// <param name="layer">The removed layer.</param>
		/// <returns>True if the node is on the removed layer and has to be removed as well.</returns>
		public virtual bool RemoveLayer(int layer)
		{
			if(nodeLayer == layer)
			{
				return true;
			}
			if(nodeLayer > layer)
			{
				nodeLayer--;
			}
			return false;
		}
		#endregion
	}
}
