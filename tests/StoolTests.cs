using STool;
using Xunit;

namespace Smache.Tests
{
	public class StoolTests
	{
		[Fact]
		public void HintEncryptRotatesLettersOnly()
		{
			Assert.Equal("Haqre n ebpx 12", stool.HintEncrypt("Under a rock 12"));
		}
	}
}
