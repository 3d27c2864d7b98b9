using Xunit;

namespace Backend.Tests
{
	public class BuildTests
	{
		[Fact]
		public void TestAssemblyLoads()
		{
			Assert.NotNull(typeof(BuildTests).Assembly);
		}
	}
}
