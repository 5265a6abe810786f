/*
 * Calls a named function through reflection, either as a static function or on each instance taken
 * from components of selected game objects or from selected data. Execute resolves the instances
 * and hands them to a Runtime, which calls the function on one instance per step and can space the
 * steps with a delay through schematic.StartContinue. Control leaves this node through a single
 * schematic.NodeFinished call. Execute makes that call when waitBetween is off or nothing was
 * called; otherwise the Runtime makes it after the last instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Reflection;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Call function node.
	/// </summary>
	[EditorHelp("Call Function", "Uses reflection to call a function in a component.", "")]
	[NodeInfo("Function")]
	public class CallFunctionNode : BaseSchematicNode
	{
		[EditorHelp("Class Origin", "Select where the defined class/function comes from:\n- Component: A component on a defined game object.\n- Static: A static function of the class.\n- Selected Data: A class instance stored in selected data.", "")]
		[EditorTitleLabel("Function Settings")]
		public ReflectionClassOrigin classOrigin = ReflectionClassOrigin.Component;
		public SchematicCallFunction method = new SchematicCallFunction();
		[EditorSeparator()]
		[EditorTitleLabel("Selected Data")]
		[EditorCondition("classOrigin", ReflectionClassOrigin.SelectedData)]
		[EditorEndCondition()]
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
		[EditorSeparator()]
		[EditorTitleLabel("Target Object")]
		[EditorCondition("classOrigin", ReflectionClassOrigin.Component)]
		[EditorEndCondition()]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Time Between (s)", "The time in seconds between adding a component to two objects.\nOnly used if greater than 0 and more than one object will be used.", "")]
		[EditorSeparator()]
		[EditorCondition("classOrigin", ReflectionClassOrigin.SelectedData)]
		[EditorCondition("classOrigin", ReflectionClassOrigin.Component)]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
		[EditorHelp("Wait Between", "Wait for all objects to add a component before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		[EditorEndCondition()]
		public bool waitBetween = true;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CallFunctionNode"/> class.
		/// </summary>
		public CallFunctionNode() : base()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			// Stays false unless a Runtime was started while waitBetween is on; in that case the
			// Runtime, not Execute, finishes the node.
			bool wait = false;
			
			// With an empty class or function name nothing is called, and the node just passes on
			// to next.
			if(method.className != "" && method.functionName != "")
			{				
				if(classOrigin == ReflectionClassOrigin.Component)
				{
					List<object> objs = new List<object>();
					List<GameObject> gameObjs = usedObject.GetObjects(schematic);
					
					for(int n=0; n<gameObjs.Count; n++)
					{
						// Only a component on the object itself is looked up, and objects without
						// a matching component are left out of objs.
						object obj = ComponentHelper.Get(gameObjs[n], ComponentScopeSingle.InObject, method.className);
						
						if(obj != null)
						{
							objs.Add(obj);
						}
					}
					
					// gameObjs is not used after this point; only the components that were found
					// go into the Runtime.
					Maki.Pooling.GameObjectLists.Add(gameObjs);
		
					if(objs.Count > 0)
					{
						new Runtime(this, schematic, objs).Continue();
						
						if(waitBetween)
						{
							wait = true;
						}
					}
				}
				else if(ReflectionClassOrigin.Static == classOrigin)
				{
					// A static function needs no instance, so null is passed, and no Runtime or
					// delay is involved.
					method.Call(null, schematic, true);
				}
				else if(ReflectionClassOrigin.SelectedData == classOrigin)
				{
					List<object> objs = SelectedDataHelper.GetClass(selectedData.GetSelectedData(schematic), method.className);
					
					if(objs.Count > 0)
					{
						new Runtime(this, schematic, objs).Continue();
						
						if(waitBetween)
						{
							wait = true;
						}
					}
				}
			}
			
			if(!wait)
			{
				schematic.NodeFinished(next);
			}
		}

		public override string GetNodeDetails()
		{
			return classOrigin + ": " + method;
		}
		
		public override Color EditorColor { get { return Maki.EditorSettings.functionNodeColor; } }
		
		public class Runtime : SchematicRuntimeNode<CallFunctionNode>
		{
			private List<object> list;
			private int index = 0;
			private float timeBetween = 0;

			public Runtime(CallFunctionNode settings, Schematic schematic, List<object> list) : base(settings, schematic)
			{
				this.list = list;
				// Read once when the Runtime is created, so a value that changes later does not
				// affect a run already in progress.
				this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
			}
			
			public override void Continue()
			{
				// A null entry is skipped but still uses up a step, so with a delay it still costs
				// one timeBetween.
				if(list[index] != null)
				{
					settings.method.Call(list[index], schematic, false);
				}
				
				index ++;
				
				if(index < list.Count)
				{
					// With no delay, Continue recurses synchronously, so every call (and
					// NodeFinished, when waitBetween is on) happens before Execute returns.
					// Execute then only sets wait and does not finish the node a second time.
					if(timeBetween > 0)
					{
						schematic.StartContinue(timeBetween, this);
					}
					else
					{
						Continue();
					}
				}
				else if(settings.waitBetween)
				{
					// When waitBetween is off, Execute has already finished the node, so the run
					// just ends here.
					schematic.NodeFinished(settings.next);
				}
			}
		}
	}
}
