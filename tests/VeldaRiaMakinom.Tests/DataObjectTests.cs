using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.IO;
using VeldaRia.Makinom.Math;
using VeldaRia.Makinom.UI;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	public class DataObjectTests
	{
		/// <summary>
		/// Settings made of the project's settings classes: a nested one, a type name selected one
		/// (FloatOperator) and an array of polymorphic ones.
		/// </summary>
		public class TestSettings : BaseData
		{
			public string title = "";

			public int count = 0;

			public Vector3 offset = Vector3.zero;

			public InactiveColor inactive = new InactiveColor();

			public FloatOperator floatOperator = new FloatOperator();

			public BaseMathFunction[] functions = new BaseMathFunction[0];
		}

		[Fact]
		public void SettingsWrittenToXMLReadBackWithSameValues()
		{
			TestSettings settings = new TestSettings();
			// Markup characters, quotes and a line break must survive the XML escaping and come
			// back unchanged.
			settings.title = "a <b> & \"c\"\nline";
			settings.count = 7;
			settings.offset = new Vector3(1.5f, -2, 0.1f);
			settings.inactive.setColor = true;
			settings.inactive.color = new Color(0.25f, 0.5f, 0.75f, 1);
			settings.floatOperator = new FloatOperator(new MultiplyFloatOperator());
			settings.functions = new BaseMathFunction[] { new AddToValueMathFunction(2.5f), new MultiplyMathFunction() };
			((MultiplyMathFunction)settings.functions[1]).multiplicator = 4;

			string xml = settings.GetData().ToXML("settings");
			TestSettings loaded = new TestSettings();
			loaded.SetData(new XMLParser(xml, null).Parse());

			Assert.Equal(settings.title, loaded.title);
			Assert.Equal(7, loaded.count);
			Assert.Equal(settings.offset, loaded.offset);
			Assert.True(loaded.inactive.setColor);
			Assert.Equal(settings.inactive.color, loaded.inactive.color);
			Assert.IsType<MultiplyFloatOperator>(loaded.floatOperator.settings);
			// The loaded operator multiplies: 2 × 3 = 6.
			Assert.Equal(6, loaded.floatOperator.Use(2, 3));
			Assert.Equal(2, loaded.functions.Length);
			// 1 + 2.5 = 3.5 here, and 3 × 4 = 12 below, with the multiplicator read back.
			Assert.Equal(3.5f, loaded.functions[0].Use(1));
			Assert.Equal(12f, loaded.functions[1].Use(3));
		}

		[Fact]
		public void MissingKeysKeepDefaults()
		{
			DataObject data = new DataObject();
			data.Set("count", 3);
			TestSettings loaded = new TestSettings();
			loaded.title = "kept";
			// Only count is in the data. Every other field keeps its value: the title set before
			// loading, the default Add operator and the empty function array.
			loaded.SetData(new XMLParser(data.ToXML("settings"), null).Parse());

			Assert.Equal(3, loaded.count);
			Assert.Equal("kept", loaded.title);
			Assert.IsType<AddFloatOperator>(loaded.floatOperator.settings);
			Assert.Empty(loaded.functions);
		}
	}
}
