/*
 * Base for a UI system: supplies color text tags, factories for the UI handler and screen fader,
 * and a map from base settings types to the concrete type to build. FindTypes fills the map with
 * each base type mapped to itself, then lets every BaseUISystemExtension found by reflection
 * replace entries through AddType. Create<T> and CheckType<T> read the map, so FindTypes must run
 * before they give anything but defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	public abstract class BaseUISystem : BaseTypeData
	{
		public virtual BaseUITextCodes TextCodes
		{
			get
			{
				return null;
			}
		}
		
		/// <summary>
		/// Wraps TextHelper's string for the color in an opening color tag that GetEndColorTextCode
		/// closes.
		/// </summary>
		public virtual string GetColorTextCode(Color color)
		{
			return "<color="+TextHelper.GetColorString(color)+">";
		}
		
		public virtual string GetEndColorTextCode()
		{
			return "</color>";
		}
		
		
		public virtual BaseUIHandler CreateHandler()
		{
			return new BaseUIHandler();
		}
		
		public virtual BaseScreenFader CreateScreenFader()
		{
			return new BaseScreenFader();
		}
		
		public virtual object CreateUIHUDContent(UIHUD hud, object parent)
		{
			return null;
		}
		
		
		protected Dictionary<Type, Type> settingsType = new Dictionary<Type, Type>();
		/// <summary>
		/// Cleared first so repeated calls start fresh; extensions run after the defaults, so their
		/// AddType calls win.
		/// </summary>
		public virtual void FindTypes()
		{
			settingsType.Clear();
			
			AddType(typeof(BaseUILayerSettings), typeof(BaseUILayerSettings));
			
			AddType(typeof(BaseUIBoxSettings), typeof(BaseUIBoxSettings));
			AddType(typeof(BaseDefaultUIBoxSettings), typeof(BaseDefaultUIBoxSettings));
			AddType(typeof(BaseOverrideUIBoxSettings), typeof(BaseOverrideUIBoxSettings));
			
			AddType(typeof(BaseUIFlyingTextSettings), typeof(BaseUIFlyingTextSettings));
			
			AddType(typeof(BaseUIBackgroundSettings), typeof(BaseUIBackgroundSettings));
			AddType(typeof(BaseUICustomInputSettings), typeof(BaseUICustomInputSettings));
			AddType(typeof(BaseUIPortraitSettings), typeof(BaseUIPortraitSettings));
			
			AddType(typeof(BaseUIControlHUDSettings), typeof(BaseUIControlHUDSettings));
			AddType(typeof(BaseUIInformationHUDSettings), typeof(BaseUIInformationHUDSettings));
			AddType(typeof(BaseUIInteractionHUDSettings), typeof(BaseUIInteractionHUDSettings));
			AddType(typeof(BaseUINavigationBarHUDSettings), typeof(BaseUINavigationBarHUDSettings));
			AddType(typeof(BaseUITooltipHUDSettings), typeof(BaseUITooltipHUDSettings));
			
			AddType(typeof(VeldaRia.Makinom.Schematics.BaseUISchematicImageFaderSettings), typeof(VeldaRia.Makinom.Schematics.BaseUISchematicImageFaderSettings));
			
			List<BaseUISystemExtension> extensions = ReflectionTypeHandler.FindAndCreateAll<BaseUISystemExtension>();
			for(int i=0; i<extensions.Count; i++)
			{
				if(extensions[i] != null)
				{
					extensions[i].FindTypes(this);
				}
			}
		}

		/// <summary>
		/// A later call for the same base type overwrites the earlier mapping.
		/// </summary>
		public virtual void AddType(Type baseType, Type useType)
		{
			settingsType[baseType] = useType;
		}
		

		/// <summary>
		/// Falls back to new T() when the type is unmapped or the created object is not a T.
		/// </summary>
		public virtual T Create<T>() where T : new()
		{
			Type baseType = typeof(T);
			Type useType = null;
			if(settingsType.TryGetValue(baseType, out useType))
			{
				object created = ReflectionTypeHandler.Instance.CreateInstance(useType);
				if(created is T)
				{
					return (T) created;
				}
			}
			
			return new T();
		}

		/// <summary>
		/// Needs an exact type match: an unmapped type, or an instance of a subclass of the mapped
		/// type, gives false.
		/// </summary>
		public virtual bool CheckType<T>(object instance)
		{
			Type baseType = typeof(T);
			Type useType = null;
			if(settingsType.TryGetValue(baseType, out useType))
			{
				return (useType == instance.GetType());
			}
			else
			{
				return false;
			}
		}
	}
}
