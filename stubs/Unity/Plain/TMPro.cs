// Part of the stand-in for the Unity engine: TextMesh Pro (text with rich-text parsing, dropdown, input field); nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
	/// <summary>A link of a text (the &lt;link="id"&gt; tag): its id and the characters it covers.</summary>
	public struct TMP_LinkInfo
	{
		public TMP_Text textComponent;
		public int linkTextfirstCharacterIndex;
		public int linkTextLength;
		internal string linkId;

		public string GetLinkID()
		{
			return linkId ?? "";
		}
	}

	/// <summary>What the text shows once its rich-text tags are parsed: the characters and the links.</summary>
	public class TMP_TextInfo
	{
		public TMP_Text textComponent;
		public int characterCount;
		public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];

		public TMP_TextInfo()
		{
		}

		public TMP_TextInfo(TMP_Text textComponent)
		{
			this.textComponent = textComponent;
		}
	}

	/// <summary>
	/// Base of the TextMesh Pro texts. The text info is worked out from the text: rich-text tags
	/// are not characters (a sprite tag is one character), link tags give the links.
	/// </summary>
	public abstract class TMP_Text : MaskableGraphic
	{
		private static readonly HashSet<string> tagNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"align", "allcaps", "alpha", "b", "br", "color", "cspace", "font", "font-weight", "gradient", "i", "indent",
			"line-height", "line-indent", "link", "lowercase", "margin", "margin-left", "margin-right", "mark", "material",
			"mspace", "nobr", "noparse", "page", "pos", "rotate", "s", "size", "smallcaps", "space", "sprite", "strikethrough",
			"style", "sub", "sup", "u", "underline", "uppercase", "voffset", "width"
		};

		[SerializeField] protected string m_text = "";

		private TMP_TextInfo m_TextInfo;
		private string m_ParsedText;
		private bool m_ParsedRichText;

		public bool richText = true;
		public int maxVisibleCharacters = 99999;

		public virtual string text
		{
			get { return m_text; }
			set { m_text = value ?? ""; }
		}

		public TMP_TextInfo textInfo
		{
			get
			{
				if(m_TextInfo == null || m_ParsedText != m_text || m_ParsedRichText != richText)
				{
					m_TextInfo = Parse(m_text);
					m_ParsedText = m_text;
					m_ParsedRichText = richText;
				}
				return m_TextInfo;
			}
		}

		private TMP_TextInfo Parse(string source)
		{
			TMP_TextInfo info = new TMP_TextInfo(this);
			List<TMP_LinkInfo> links = new List<TMP_LinkInfo>();
			int openLink = -1;
			int count = 0;
			bool noParse = false;

			for(int i = 0; i < source.Length; i++)
			{
				char c = source[i];
				if(richText && c == '<')
				{
					int end = source.IndexOf('>', i + 1);
					if(end > i)
					{
						string tag = source.Substring(i + 1, end - i - 1);
						bool closing = tag.StartsWith("/");
						string body = closing ? tag.Substring(1) : tag;
						int split = body.IndexOfAny(new char[] { '=', ' ' });
						string name = (split >= 0 ? body.Substring(0, split) : body).Trim();
						string value = split >= 0 && body[split] == '=' ? body.Substring(split + 1).Trim().Trim('"', '\'') : "";

						if(noParse)
						{
							if(closing && name.Equals("noparse", StringComparison.OrdinalIgnoreCase))
							{
								noParse = false;
								i = end;
								continue;
							}
						}
						else if(name.StartsWith("#") || tagNames.Contains(name))
						{
							if(!closing && name.Equals("noparse", StringComparison.OrdinalIgnoreCase))
							{
								noParse = true;
							}
							else if(!closing && (name.Equals("sprite", StringComparison.OrdinalIgnoreCase) || name.Equals("br", StringComparison.OrdinalIgnoreCase)))
							{
								// a sprite and a line break each take one character
								count++;
							}
							else if(name.Equals("link", StringComparison.OrdinalIgnoreCase))
							{
								if(openLink >= 0)
								{
									links[openLink] = CloseLink(links[openLink], count);
									openLink = -1;
								}
								if(!closing)
								{
									TMP_LinkInfo link = new TMP_LinkInfo();
									link.textComponent = this;
									link.linkId = value;
									link.linkTextfirstCharacterIndex = count;
									links.Add(link);
									openLink = links.Count - 1;
								}
							}
							i = end;
							continue;
						}
					}
				}
				count++;
			}
			if(openLink >= 0)
			{
				links[openLink] = CloseLink(links[openLink], count);
			}

			info.characterCount = count;
			info.linkInfo = links.ToArray();
			return info;
		}

		private static TMP_LinkInfo CloseLink(TMP_LinkInfo link, int count)
		{
			link.linkTextLength = count - link.linkTextfirstCharacterIndex;
			return link;
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}

	/// <summary>Hit tests of texts against screen points.</summary>
	public static class TMP_TextUtilities
	{
		/// <summary>True when the screen position lies inside the rect.</summary>
		public static bool IsIntersectingRectTransform(RectTransform rectTransform, Vector3 position, Camera camera)
		{
			return UIGeometry.ContainsScreenPoint(rectTransform, position, camera);
		}

		/// <summary>The index of the link under the position; no glyphs are laid out, so no link is found (-1).</summary>
		public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
		{
			return -1;
		}
	}

	/// <summary>
	/// A dropdown: options, value and the list shown while expanded (one Toggle per option under a
	/// "Dropdown List" child); choosing an item sets the value and closes the list.
	/// </summary>
	public class TMP_Dropdown : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class DropdownEvent : UnityEvent<int> { }

		[Serializable]
		public class OptionData
		{
			[SerializeField] private string m_Text;
			[SerializeField] private Sprite m_Image;

			public OptionData() { }
			public OptionData(string text) { m_Text = text; }

			public string text { get { return m_Text; } set { m_Text = value; } }
			public Sprite image { get { return m_Image; } set { m_Image = value; } }
		}

		private readonly List<OptionData> m_Options = new List<OptionData>();
		private int m_Value;
		private GameObject m_Dropdown;

		public TMP_Text captionText;
		public DropdownEvent onValueChanged = new DropdownEvent();

		public List<OptionData> options
		{
			get { return m_Options; }
			set { m_Options.Clear(); if(value != null) m_Options.AddRange(value); RefreshShownValue(); }
		}

		/// <summary>The index of the chosen option, kept inside the options; a change calls the listeners.</summary>
		public int value
		{
			get { return m_Value; }
			set
			{
				int newValue = Mathf.Clamp(value, 0, Mathf.Max(0, m_Options.Count - 1));
				if(m_Value != newValue)
				{
					m_Value = newValue;
					RefreshShownValue();
					onValueChanged.Invoke(m_Value);
				}
			}
		}

		public bool IsExpanded
		{
			get { return m_Dropdown != null; }
		}

		public void AddOptions(List<OptionData> options)
		{
			m_Options.AddRange(options);
			RefreshShownValue();
		}

		public void ClearOptions()
		{
			m_Options.Clear();
			m_Value = 0;
			RefreshShownValue();
		}

		/// <summary>Shows the chosen option in the caption text.</summary>
		public void RefreshShownValue()
		{
			OptionData data = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : null;
			if(captionText != null)
			{
				captionText.text = data != null && data.text != null ? data.text : "";
			}
		}

		/// <summary>Opens the list: a Toggle per option, the one of the current value on and selected.</summary>
		public void Show()
		{
			if(!IsActive() || !IsInteractable() || m_Dropdown != null)
			{
				return;
			}
			m_Dropdown = new GameObject("Dropdown List", typeof(RectTransform));
			m_Dropdown.transform.SetParent(transform, false);
			Toggle selected = null;
			for(int i = 0; i < m_Options.Count; i++)
			{
				GameObject item = new GameObject("Item " + i + ": " + (m_Options[i].text ?? ""), typeof(RectTransform));
				item.transform.SetParent(m_Dropdown.transform, false);
				Toggle toggle = item.AddComponent<Toggle>();
				toggle.SetIsOnWithoutNotify(i == m_Value);
				toggle.onValueChanged.AddListener(x => OnSelectItem(toggle));
				if(i == m_Value)
				{
					selected = toggle;
				}
			}
			if(selected != null)
			{
				selected.Select();
			}
		}

		/// <summary>Closes the list and selects the dropdown again.</summary>
		public void Hide()
		{
			if(m_Dropdown != null)
			{
				GameObject list = m_Dropdown;
				m_Dropdown = null;
				UnityEngine.Object.Destroy(list);
			}
			Select();
		}

		private void OnSelectItem(Toggle toggle)
		{
			if(!toggle.isOn)
			{
				toggle.SetIsOnWithoutNotify(true);
			}
			int index = toggle.transform.GetSiblingIndex();
			if(index >= 0)
			{
				value = index;
			}
			Hide();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			Show();
		}
	}

	/// <summary>
	/// An input field: text and its events. Typing comes from outside; ActivateInputField gives
	/// focus, DeactivateInputField ends editing and calls onEndEdit.
	/// </summary>
	public class TMP_InputField : Selectable
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[SerializeField] protected string m_Text = "";

		private bool m_Focused;

		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public SubmitEvent onEndEdit = new SubmitEvent();

		public bool isFocused
		{
			get { return m_Focused; }
		}

		public bool wasCanceled { get; private set; }

		/// <summary>The text; a change calls the onValueChanged listeners.</summary>
		public string text
		{
			get { return m_Text; }
			set
			{
				string input = value ?? "";
				if(m_Text != input)
				{
					m_Text = input;
					onValueChanged.Invoke(m_Text);
				}
			}
		}

		public void ActivateInputField()
		{
			if(!IsActive() || !IsInteractable())
			{
				return;
			}
			wasCanceled = false;
			m_Focused = true;
		}

		public void DeactivateInputField()
		{
			if(!m_Focused)
			{
				return;
			}
			m_Focused = false;
			onEndEdit.Invoke(m_Text);
		}

		public override void OnDeselect(BaseEventData eventData)
		{
			DeactivateInputField();
			base.OnDeselect(eventData);
		}
	}
}
