/*
 * Calls a named function on selected game objects through Unity's SendMessage, SendMessageUpwards
 * or BroadcastMessage, optionally with one parameter. Execute collects the objects and, if there
 * are any, starts a Runtime that sends to one object per step, optionally separated by timeBetween
 * through schematic.StartContinue. From then on the Runtime owns the object list and passes it to
 * the pooling lists when it is done. Execute finishes the node when waitBetween is off; otherwise
 * the Runtime finishes it after the last object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Reflection;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Send message node.
	/// </summary>
	[EditorHelp("Send Message", "Uses Unity's SendMessage or BroadcastMessage functionality to call a defined function (method) with a defined value in every component of a game object or any of it's children (broadcast).", "")]
	[NodeInfo("Function")]
	public class SendMessageNode : BaseSchematicNode
	{
		[EditorHelp("Function Name", "The name of the function that will be called.\nThe name has to be exactly as in the code!", "")]
		[EditorWidth(true)]
		[EditorTitleLabel("Function Settings")]
		public string name = "";
		[EditorHelp("Send Type", "Select which send message function will be used:\n- Send Message: Calls the function on every MonoBehaviour on the game object.\n- Send Message Upwards: Calls the function on every MonoBehaviour on the game object and on every ancestor of the behaviour.\n- Broadcast Message: Calls the function on every MonoBehaviour on the game object or any of its children.", "")]
		public SendMessageType type = SendMessageType.SendMessage;
		[EditorHelp("Add Parameter", "The function is called using a parameter.", "")]
		[EditorSeparator()]
		public bool addParameter = false;
		[EditorSeparator()]
		[EditorTitleLabel("Target Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Time Between (s)", "The time in seconds between sending a message to two objects.\nOnly used if greater than 0 and more than one object will be used.", "")]
		[EditorSeparator()]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
		/// <summary>
		/// Only shown and used when addParameter is on; its settings produce the value sent with
		/// each message.
		/// </summary>
		[EditorCondition("addParameter", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public SchematicParameterSetting parameterValue;
		[EditorHelp("Wait Between", "Wait for all objects to send a message before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="SendMessageNode"/> class.
		/// </summary>
		public SendMessageNode() : base()
		{
		}

		/// <summary>
		/// Sets the data for the Settings.
		/// </summary>
		/// <param name="data">The data.</param>
		public override void SetData(DataObject data)
		{
		  	// Base data is applied first. If a 'parameter' data object is stored, it is then
		  	// converted with SchematicParameterSetting.UpgradeData and replaces parameterValue.
		  	base.SetData(data);
			
			if(data.Contains<DataObject>("parameter"))
			{
				parameterValue = SchematicParameterSetting.UpgradeData(data.GetFile("parameter"));
			}
		}
		
		public override void Execute(Schematic schematic)
		{
			// An empty function name sends nothing and passes on to next.
			if(name != "")
			{
				List<GameObject> objs = usedObject.GetObjects(schematic);
					
				if(objs.Count > 0)
				{
					// objs now belongs to the Runtime, which passes it to the pooling lists at the
					// end, so Execute does not touch it again.
					new Runtime(this, schematic, objs).Continue();
					
					// With waitBetween off, next starts right away: after the first message, or
					// after all of them when timeBetween is 0 or less.
					if(!waitBetween)
					{
						schematic.NodeFinished(next);
					}
				}
				else
				{
					// No Runtime is created for an empty list, so it is passed to the pooling
					// lists here instead.
					Maki.Pooling.GameObjectLists.Add(objs);
		
					schematic.NodeFinished(next);
				}
			}
			else
			{
				schematic.NodeFinished(next);
			}
		}

		public override string GetNodeDetails()
		{
			return usedObject + ": " + type + " " + name + (addParameter ? "(" + parameterValue + ")" : "");
		}
		
		public override Color EditorColor { get { return Maki.EditorSettings.functionNodeColor; } }
		
		public class Runtime : SchematicRuntimeNode<SendMessageNode>
		{
			private List<GameObject> list;
			private int index = 0;
			private float timeBetween = 0;

			public Runtime(SendMessageNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
			{
				this.list = list;
				// Evaluated once when the Runtime is created. A value of 0 or less sends to every
				// object in one synchronous chain of Continue calls.
				this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
			}
			
			public override void Continue()
			{
				// Null entries are skipped but still use up a step and its delay.
				if(list[index] != null)
				{
					if(settings.type == SendMessageType.SendMessage)
					{
						if(settings.addParameter)
						{
							// DontRequireReceiver stops Unity from raising an error when no
							// component has a matching function. The parameter value is evaluated
							// again for each object at the moment of sending.
							list[index].SendMessage(settings.name, settings.parameterValue.settings.GetParameterValue(schematic), SendMessageOptions.DontRequireReceiver);
						}
						else
						{
							list[index].SendMessage(settings.name, SendMessageOptions.DontRequireReceiver);
						}
					}
					else if(SendMessageType.SendMessageUpwards == settings.type)
					{
						if(settings.addParameter)
						{
							list[index].SendMessageUpwards(settings.name, settings.parameterValue.settings.GetParameterValue(schematic), SendMessageOptions.DontRequireReceiver);
						}
						else
						{
							list[index].SendMessageUpwards(settings.name, SendMessageOptions.DontRequireReceiver);
						}
					}
					else if(SendMessageType.BroadcastMessage == settings.type)
					{
						if(settings.addParameter)
						{
							list[index].BroadcastMessage(settings.name, settings.parameterValue.settings.GetParameterValue(schematic), SendMessageOptions.DontRequireReceiver);
						}
						else
						{
							list[index].BroadcastMessage(settings.name, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
				
				index ++;
				
				if(index < list.Count)
				{
					if(timeBetween > 0)
					{
						schematic.StartContinue(timeBetween, this);
					}
					else
					{
						Continue();
					}
				}
				else
				{
					// The list is passed to the pooling lists and the reference is cleared, so
					// this Runtime no longer holds it after the run ends.
					Maki.Pooling.GameObjectLists.Add(list);

					list = null;

					if(settings.waitBetween)
					{
						schematic.NodeFinished(settings.next);
					}
				}
			}
		}
	}
}
