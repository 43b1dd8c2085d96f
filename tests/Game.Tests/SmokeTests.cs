using Xunit;

public class SmokeTests
{
	[Fact]
	public void EngineAssemblyLoads()
	{
		Assert.NotNull(new UnityEngine.Object());
	}
}
