/*
 * Represents one node that appears on two layers of a schematic, its own nodeLayer and toLayer,
 * and passes straight on to next when run. Position and node group are kept separately for each of
 * the two layers. Removing a layer or group renumbers both sides, so the stored indices keep
 * pointing at the same layers and groups.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node that can be used to connect two layers.
	/// </summary>
	[EditorHelp("Layer Gate", "Connects two layers.", "")]
	[NodeInfo("Base")]
	public class SchematicGateNode : BaseSchematicNode
	{
		[EditorHide()]
		public int toLayer = 0;
		[EditorHide()]
		public Vector2 nodePosition2 = new Vector2(38, 38);
		[EditorHide()]
		public int nodeGroup2 = -1;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SchematicGateNode"/> class.
		/// </summary>
		public SchematicGateNode()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SchematicGateNode"/> class.
		/// </summary>
		/// <param name="toLayer">To layer.</param>
		public SchematicGateNode(int toLayer)
		{
			this.toLayer = toLayer;
		}
		
		public override void Execute(Schematic schematic)
		{
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Connections can only be made on the node's own layer, not on toLayer.
		/// </summary>
		public override bool IsConnectable(int layer)
		{
			return nodeLayer == layer;
		}
		
		public override string GetNodeDetails()
		{
			return toLayer + "";
		}
		
		public override Color EditorColor { get { return Maki.EditorSettings.layerGateNodeColor; } }

		/// <summary>
		/// If both layers have the same index, both positions are written.
		/// </summary>
		public override void SetPosition(int layer, Vector2 position)
		{
			if(nodeLayer == layer)
			{
				nodePosition = position;
			}
			
			if(toLayer == layer)
			{
				nodePosition2 = position;
			}
		}
		
		/// <summary>
		/// toLayer is checked first, so every other layer gets nodePosition, including a layer the
		/// gate is not on.
		/// </summary>
		public override Vector2 GetPosition(int layer)
		{
			if(toLayer == layer)
			{
				return nodePosition2;
			}
			
			return nodePosition;
		}

		public override void SetNodeGroup(int layer, int index)
		{
			if(nodeLayer == layer)
			{
				nodeGroup = index;
			}
			
			if(toLayer == layer)
			{
				nodeGroup2 = index;
			}
		}
		
		public override int GetNodeGroup(int layer)
		{
			if(toLayer == layer)
			{
				return nodeGroup2;
			}
			
			return nodeGroup;
		}
		
		/// <summary>
		/// For each side separately, removing group 1 turns group 3 into 2 and group 1 into -1.
		/// </summary>
		public override void GroupRemoved(int index)
		{
			if(index == nodeGroup)
			{
				nodeGroup = -1;
			}
			else if(index < nodeGroup)
			{
				nodeGroup--;
			}
			
			if(index == nodeGroup2)
			{
				nodeGroup2 = -1;
			}
			else if(index < nodeGroup2)
			{
				nodeGroup2--;
			}
		}
		
		public override bool IsOnLayer(int layer)
		{
			return nodeLayer == layer || toLayer == layer;
		}
		
		/// <summary>
		/// Returns true when the gate sits on the removed layer. Otherwise, indices above it shift
		/// down; for example, removing layer 1 turns layers 4 and 2 into 3 and 1.
		/// </summary>
		public override bool RemoveLayer(int layer)
		{
			if(nodeLayer == layer || toLayer == layer)
			{
				return true;
			}
			
			if(nodeLayer > layer)
			{
				nodeLayer--;
			}
			
			if(toLayer > layer)
			{
				toLayer--;
			}

			return false;
		}
	}
}
