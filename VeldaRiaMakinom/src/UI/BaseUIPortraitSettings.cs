/*
 * Adds nothing to BaseTypeData; BaseUISystem.FindTypes maps it to itself.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	public class BaseUIPortraitSettings : BaseTypeData
	{
		public BaseUIPortraitSettings()
		{
		}
	}
}
