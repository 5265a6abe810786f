/*
 * Serializable wrapper pairing a vector operator object with its type name; Use calls are
 * forwarded to that object, EditorAutoSetup rebuilds it when the name changes, and OldDataUpgrade
 * converts a legacy integer setting.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
	[System.Serializable]
	public class Vector3Operator : BaseData
	{
		/// <summary>
		/// Shared static Set instance; changes to it reach every caller holding it.
		/// </summary>
		public static Vector3Operator Set = new Vector3Operator(new SetVector3Operator());

		[EditorHelp("Operator", "Select the operator that will be used:", "")]
		[EditorInfo(settingBaseType = typeof(BaseVector3Operator), settingAutoSetup = "settings")]
		public string type = typeof(SetVector3Operator).ToString();
		public BaseVector3Operator settings = new SetVector3Operator();

		public Vector3Operator()
		{
		}

		public Vector3Operator(BaseVector3Operator type)
		{
			settings = type;
			// Records the runtime type name so EditorAutoSetup sees name and operator as matching.
			this.type = settings.GetType().ToString();
		}

		public override void EditorAutoSetup(string fieldName)
		{
			if("settings" == fieldName)
			{
				// On a name mismatch the new operator is made by reflection and given the old
				// data; on failure Set is used and type is rewritten.
				if (!settings.IsType(type))
				{
					var update = settings.GetData();
					System.Object instance = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseVector3Operator));
					if (instance is BaseVector3Operator)
					{
						settings = (BaseVector3Operator)instance;
						settings.SetData(update);
					}
					else
					{
						settings = new SetVector3Operator();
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

		public virtual Vector3 Use(Vector3 currentValue, Vector3 value)
		{
			return settings.Use(currentValue, value);
		}
		public virtual void Use(ref Vector3 currentValue, Vector3 value)
		{
			settings.Use(ref currentValue, value);
		}

		public void OldDataUpgrade(DataObject data, string dataKey)
		{
			if (data.Contains<int>(dataKey))
			{
				int operatorType = 0;
				data.Get(dataKey, ref operatorType);

				// Legacy codes map 0 Add, 1 Sub, 2 Set, 3 Cross, 4 Min, 5 Max, 6 Scale, 7 Project,
				// 8 Reflect; other codes keep the current operator yet still rewrite type.
				if (0 == operatorType)
					settings = new AddVector3Operator();
				else if (1 == operatorType)
					settings = new SubVector3Operator();
				else if (2 == operatorType)
					settings = new SetVector3Operator();
				else if (3 == operatorType)
					settings = new CrossVector3Operator();
				else if (4 == operatorType)
					settings = new MinVector3Operator();
				else if (5 == operatorType)
					settings = new MaxVector3Operator();
				else if (6 == operatorType)
					settings = new ScaleVector3Operator();
				else if (7 == operatorType)
					settings = new ProjectVector3Operator();
				else if (8 == operatorType)
					settings = new ReflectVector3Operator();

				type = settings.GetType().ToString();
			}
		}
	}
}
