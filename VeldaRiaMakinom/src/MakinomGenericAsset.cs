using System;
using System.Text;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A data asset holding one settings of type T, e.g. a global machine, a HUD or a UI layer.
	/// </summary>
	/// <typeparam name="T">The settings class.</typeparam>
	public abstract class MakinomGenericAsset<T> : MakinomAsset, IMakinomGenericAsset where T : IBaseData, new()
	{
		/// <summary>
		/// The settings, valid once settingsLoaded is true.
		/// </summary>
		protected T settings;

		protected bool settingsLoaded = false;

		/// <summary>
		/// The name of the kind of data the asset holds, e.g. 'Global Machine'.
		/// </summary>
		public virtual string DataName
		{
			get { return typeof(T).Name; }
		}

		/// <summary>
		/// The asset's settings, created from the asset's data on first use.
		/// </summary>
		public T Settings
		{
			get
			{
				this.LoadSettings();
				return this.settings;
			}
			set
			{
				this.settings = value;
				this.settingsLoaded = true;
				this.settingsData = null;
			}
		}

		protected override void ClearSettings()
		{
			this.settings = default(T);
			this.settingsLoaded = false;
		}

		public override void LoadSettings()
		{
			if(!this.settingsLoaded)
			{
				// Marked before loading, so data that refers back to this asset gets these settings
				// instead of loading them again.
				this.settings = new T();
				this.settingsLoaded = true;
				if(this.settingsData != null)
				{
					this.settings.SetData(this.settingsData);
				}
			}
		}


		public override IBaseData GetSettings()
		{
			return this.Settings;
		}


		/*
		============================================================================
		Text codes
		============================================================================
		*/
		/// <summary>
		/// Replaces the text codes of this asset (the codes of the TextCode attribute of the
		/// settings class, followed by the asset's GUID) with the content of the settings.
		/// The codes come in groups of five: name, short name, description, icon and custom
		/// content; the first group uses the settings, the second one the content of their type.
		/// </summary>
		/// <param name="text">The text.</param>
		public virtual void ReplaceTextCodes(ref string text)
		{
			string guid = this.GUID;
			if(string.IsNullOrEmpty(text) || guid == "" ||
				text.IndexOf(guid, StringComparison.Ordinal) < 0)
			{
				return;
			}
			TextCodeAttribute textCodes = Attribute.GetCustomAttribute(typeof(T), typeof(TextCodeAttribute), true) as TextCodeAttribute;
			if(textCodes == null || textCodes.codes == null)
			{
				return;
			}
			T data = this.Settings;
			for(int i = 0; i < textCodes.codes.Length; i++)
			{
				IContent content = i < 5 ? data as IContent :
					(data is ITypeContent ? ((ITypeContent)data).TypeContent : null);
				if(content != null)
				{
					string code = textCodes.codes[i] + guid;
					switch(i % 5)
					{
						case 0:
							text = text.Replace(code + TextCode.CloseTag, content.GetName());
							break;
						case 1:
							text = text.Replace(code + TextCode.CloseTag, content.GetShortName());
							break;
						case 2:
							text = text.Replace(code + TextCode.CloseTag, content.GetDescription());
							break;
						case 3:
							text = text.Replace(code + TextCode.CloseTag, content.GetIconTextCode());
							break;
						case 4:
							text = MakinomGenericAsset<T>.ReplaceCustomContent(text, code + TextCode.CustomContent, content);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Replaces custom content codes: the start, the content key, then a quote and the close tag.
		/// </summary>
		private static string ReplaceCustomContent(string text, string start, IContent content)
		{
			int index = text.IndexOf(start, StringComparison.Ordinal);
			if(index < 0)
			{
				return text;
			}
			StringBuilder builder = new StringBuilder();
			int last = 0;
			while(index >= 0)
			{
				int keyStart = index + start.Length;
				int keyEnd = text.IndexOf(TextCode.QuoteCloseTag, keyStart, StringComparison.Ordinal);
				if(keyEnd < 0)
				{
					break;
				}
				builder.Append(text, last, index - last);
				builder.Append(content.GetCustomContent(text.Substring(keyStart, keyEnd - keyStart)));
				last = keyEnd + TextCode.QuoteCloseTag.Length;
				index = text.IndexOf(start, last, StringComparison.Ordinal);
			}
			builder.Append(text, last, text.Length - last);
			return builder.ToString();
		}
	}

	/// <summary>
	/// A data asset holding one settings of type T1 that belongs to a type, given by an asset of
	/// type T2 (e.g. UI boxes and their UI layers).
	/// </summary>
	/// <typeparam name="T1">The settings class.</typeparam>
	/// <typeparam name="T2">The asset class of the type.</typeparam>
	public abstract class MakinomGenericAssetWithType<T1, T2> : MakinomGenericAsset<T1>
		where T1 : IBaseData, new()
		where T2 : MakinomAsset
	{
	}
}
