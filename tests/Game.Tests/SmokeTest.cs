using UnityEngine;
using Xunit;

public class SmokeTest
{
    [Fact]
    public void GameDataInits()
    {
        Frame.Reset();
        GameData.SharedData.Init();
        Assert.True(GameData.SharedData.GetConsumeRemainingCount(GameConsumeCategory.Milk) >= 0);
    }
}
