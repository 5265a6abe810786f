/*
 * Serializable wrapper that pairs a string operator object with its type name for the editor and
 * forwards every Use and Has2ndValue call to it. EditorAutoSetup rebuilds the operator when the
 * name changes, and OldDataUpgrade maps a legacy integer setting onto operator classes.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
	[System.Serializable]
	public class StringOperator : BaseData
	{
		/// <summary>
		/// One shared Set instance; being static and mutable, any change to it is seen by every
		/// caller using it.
		/// </summary>
		public static StringOperator Set = new StringOperator(new SetStringOperator());

		[EditorHelp("Operator", "Select the operator that will be used:", "")]
		[EditorInfo(settingBaseType = typeof(BaseStringOperator), settingAutoSetup = "settings")]
		public string type = typeof(SetStringOperator).ToString();
		public BaseStringOperator settings = new SetStringOperator();

		public StringOperator()
		{
		}

		public StringOperator(BaseStringOperator type)
		{
			settings = type;
			// Records the runtime type name so the name and operator agree for EditorAutoSetup.
			this.type = settings.GetType().ToString();
		}

		public override void EditorAutoSetup(string fieldName)
		{
			if("settings" == fieldName)
			{
				if (!settings.IsType(type))
				{
					var update = settings.GetData();
					System.Object instance = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseStringOperator));
					if (instance is BaseStringOperator)
					{
						settings = (BaseStringOperator)instance;
						settings.SetData(update);
					}
					else
					{
						settings = new SetStringOperator();
						settings.SetData(update);
						type = settings.GetType().ToString();
					}
				}
			}
		}

		public override string ToString()
		{
			return settings.ToString();
		}

		public virtual bool Has2ndValue
		{
			get
			{
				return settings.Has2ndValue;
			}
		}

		public virtual string Use(string currentValue, string value, string value2)
		{
			return settings.Use(currentValue, value, value2);
		}
		public virtual void Use(ref string currentValue, string value, string value2)
		{
			settings.Use(ref currentValue, value, value2);
		}
		
		public void OldDataUpgrade(DataObject data, string dataKey)
		{
			if(data.Contains<int>(dataKey))
			{
				int operatorType = 0;
				data.Get(dataKey, ref operatorType);

				// Legacy codes 0 to 4 map to Set, Append Front, Append Back, Replace First and
				// Replace All; any other code keeps the current operator but still rewrites type.
				if(0 == operatorType)
					settings = new SetStringOperator();
				else if(1 == operatorType)
					settings = new AppendFrontStringOperator();
				else if(2 == operatorType)
					settings = new AppendBackStringOperator();
				else if(3 == operatorType)
					settings = new ReplaceFirstStringOperator();
				else if(4 == operatorType)
					settings = new ReplaceAllStringOperator();

				type = settings.GetType().ToString();
			}
		}
	}
}
