using System.Collections.Generic;
using VeldaRia.Makinom;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	public class SorterTests
	{
		[Fact]
		public void IDSorterOrdersAscendingWithoutOverflow()
		{
			List<int> ids = new List<int>() { int.MaxValue, 3, int.MinValue, 0 };
			ids.Sort(new IDSorter());
			Assert.Equal(new int[] { int.MinValue, 0, 3, int.MaxValue }, ids);
		}
	}
}
