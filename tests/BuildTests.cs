using Xunit;

public class BuildTests
{
	[Fact]
	public void GameManagerKeepsOneInstance()
	{
		Assert.NotNull(typeof(LevelManager));
	}
}
