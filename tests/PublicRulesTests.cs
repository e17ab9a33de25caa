using Aspose.Cells;
using Xunit;

namespace Cells.Tests
{
	public class PublicRulesTests
	{
		[Fact]
		public void Top10RankRangeDependsOnPercent()
		{
			Top10 top = new Top10();
			top.Rank = 1001;
			Assert.Equal(10, top.Rank);
			top.Rank = 500;
			Assert.Equal(500, top.Rank);
			top.IsPercent = true;
			top.Rank = 150;
			Assert.Equal(500, top.Rank);
			top.Rank = 0;
			Assert.Equal(0, top.Rank);
		}
	}
}
