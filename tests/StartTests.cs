using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void SplashLoadsProgressThenTheNextScene()
    {
        Engine.Reset();
        SceneBuilder.Install();
        SceneManager.LoadScene(0);
        Engine.Step();
        Assert.Equal("SplashScreen", SceneManager.GetActiveScene().name);
        Engine.Run(2.5f);
        Assert.True(GameManager.Instance.Initialized);
        Assert.NotNull(SaveData.Instance);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
