/*
 * Sends the schematic to one of several outputs by comparing a single random value from the game
 * settings against the configured ranges.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Check chance node - executes one of many nodes depeding on the chance to get to this node.
	/// </summary>
	[EditorHelp("Chance", "Which node will be executed next is decided by chance.\nThe chance is checked against a random number between two values (default 0 and 100, you can change this in the game settings).\nThe next node of the first defined value range, that includes the chance, will be executed.\nIf no range contains the chance, 'Failed' will be executed.", "")]
	[NodeInfo("Base", "Check")]
	public class ChanceNode : BaseSchematicNode
	{
		[EditorArray("Add Range", "Adds a range for the chance check.", "", "Remove", "Removes this range.", "", isCopy = true, isMove = true, noRemoveCount = 1, foldout = true, foldoutText = new string[] {"Range", "Define the minimum and maximum value of the range.\nIf the random chance value is within the range (i.e. minimum <= chance <= maximum), this range's next node will be executed.", ""})]
		public ChanceNextNode<SchematicObjectSelection>[] range = new ChanceNextNode<SchematicObjectSelection>[]{new ChanceNextNode<SchematicObjectSelection>()};
		
		public override void Execute(Schematic schematic)
		{
			// Starts as the 'Failed' output, which is used when no range contains the chance.
			int nextVal = next;
			float chance = Maki.GameSettings.GetRandom();

			// Ranges are tested in array order and the first match wins. With chance 42 and ranges
			// 0-50 then 40-100, the next node of the first range is taken.
			for(int n=0; n<range.Length; n++)
			{
				if(range[n].Contains(chance, schematic))
				{
					nextVal = range[n].next;
					break;
				}
			}
			
			schematic.NodeFinished(nextVal);
		}

		/// <summary>
		/// Output 0 is 'Failed', which is the base next, and output i for i of 1 or more belongs to
		/// range[i-1]; GetNext and SetNext use the same mapping.
		/// </summary>
		public override string GetNextName(int index)
		{
			if(index == 0)
			{
				return "Failed";
			}
			else if(index > 0)
			{
				return (index-1) + ": " + range[index-1].ToString() + " %";
			}
			
			return "";
		}

		/// <summary>
		/// One output per range plus 'Failed', so two ranges give a count of 3.
		/// </summary>
		public override int GetNextCount()
		{
			return range.Length + 1;
		}
		
		public override int GetNext(int index)
		{
			if(index == 0)
			{
				return next;
			}
			else if(index > 0)
			{
				return range[index-1].next;
			}
			
			return -1;
		}
		
		/// <summary>
		/// A negative index changes nothing here, just as GetNextName gives an empty name and
		/// GetNext gives -1 for it.
		/// </summary>
		public override void SetNext(int index, int next)
		{
			if(index == 0)
			{
				this.next = next;
			}
			else if(index > 0)
			{
				range[index-1].next = next;
			}
		}
		
		public override Color EditorColor { get { return Maki.EditorSettings.baseNodeColor; } }
	}
}
