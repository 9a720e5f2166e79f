using UnityEngine;
using Xunit;

public class BuildTests
{
	[Fact]
	public void TitleStarts()
	{
		Play.Fresh("title");
		Assert.Contains("touch: Start Exit", Play.Run("wait 0.1"));
	}
}
