using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using TabTale.Plugins.PSDK;
using UnityEngine;
using Xunit;

/// <summary>J10 save and reload progress through GameData, and the game's Umeng JSON.</summary>
public class DataTests
{
    /// <summary>The next run of the game: a new GameData loading its record from the same
    /// PlayerPrefs (the one kept now is dropped, the stored values are not).</summary>
    static GameData Reload()
    {
        typeof(GameData).GetField("mSharedInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GameData.SharedData.Init();
        return GameData.SharedData;
    }

    [Fact]
    public void J10_ProgressIsSavedAndReadBackByTheNextRun()
    {
        Host.StartGame();
        GameData data = GameData.SharedData;
        Assert.False(data.IsSceneReleasedAllowEnter(GameSceneId.Photo));
        data.AddConsumeRemainingCount(GameConsumeCategory.Milk, -1);
        data.AddConsumeRemainingCount(GameConsumeCategory.Egg, 3);
        data.GiftAdd(2);
        data.GiftAdd(-1);
        data.ReleaseSceneAllowEnter(new[] { GameSceneId.Photo }, true);
        data.RemoveAds();
        data.SaveRecord();

        data = Reload();
        Assert.Equal(0, data.GetConsumeRemainingCount(GameConsumeCategory.Milk));
        Assert.Equal(3, data.GetConsumeRemainingCount(GameConsumeCategory.Egg));
        Assert.Equal(1, data.GetConsumeRemainingCount(GameConsumeCategory.Sausage));
        Assert.Equal(1, data.GiftCount);
        Assert.True(data.IsSceneReleasedAllowEnter(GameSceneId.Photo));
        Assert.False(data.IsSceneReleasedAllowEnter(GameSceneId.Clinic));
        Assert.True(data.AdsIsRemoved);
        Assert.NotNull(data.BgMusicResourceBySceneID(GameSceneId.Store));
        Assert.Empty(Frame.Exceptions);
    }

    /// <summary>Counts clamp at 0, an unlimited count ignores spending, and a count whose check
    /// value does not match (edited in the prefs) reads 0 on the next run.</summary>
    [Fact]
    public void J10_CountsStayInBoundsAndATamperedCountReadsZero()
    {
        Host.Reset();
        GameData data = GameData.SharedData;
        data.Init();
        data.AddConsumeRemainingCount(GameConsumeCategory.Sausage, -5);
        data.GiftAdd(-3);
        Assert.Equal(0, data.GetConsumeRemainingCount(GameConsumeCategory.Sausage));
        Assert.Equal(0, data.GiftCount);
        Assert.Equal(0, data.AddConsumeRemainingCount(GameConsumeCategory.DogFood, -1));
        Assert.Equal(int.MaxValue, data.GetConsumeRemainingCount(GameConsumeCategory.DogFood));

        data.AddConsumeRemainingCount(GameConsumeCategory.Egg, 2);
        data.AddConsumeRemainingCount(GameConsumeCategory.Beef, 2);
        data.SaveRecord();
        PlayerPrefs.SetInt(GameConsumeCategory.Egg.ToString().GetHashCode().ToString(), 99);

        data = Reload();
        Assert.Equal(0, data.GetConsumeRemainingCount(GameConsumeCategory.Egg));
        Assert.Equal(2, data.GetConsumeRemainingCount(GameConsumeCategory.Beef));
        Assert.Equal(0, data.GetConsumeRemainingCount(GameConsumeCategory.Sausage));
    }

    /// <summary>A store purchase the billing leaves unpaid changes nothing; a paid one obtains the
    /// product's contents, and the next run still has them.</summary>
    [Fact]
    public void J10_OnlyAPaidPurchaseObtainsItsContents()
    {
        Host.StartGame();
        GamePluginManager plugins = GamePluginManager.ShareManager;
        string photo = plugins.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Photo);

        Purchase(plugins, photo);
        Assert.False(GameData.SharedData.IsSceneReleasedAllowEnter(GameSceneId.Photo));

        PsdkBilling.MarkPaid(photo);
        Purchase(plugins, photo);
        Assert.True(GameData.SharedData.IsSceneReleasedAllowEnter(GameSceneId.Photo));
        Assert.False(GameData.SharedData.IsSceneReleasedAllowEnter(GameSceneId.Clinic));

        Assert.True(Reload().IsSceneReleasedAllowEnter(GameSceneId.Photo));
        Assert.Empty(Frame.Exceptions);
    }

    static void Purchase(GamePluginManager pPlugins, string pBundleId)
    {
        pPlugins.StartCoroutine(pPlugins.StoreKitPurchaseProduct(pBundleId));
        Frame.Step(3);
    }

    /// <summary>The game's Umeng JSONObject, built by parsing a text, gives back its keys
    /// and writes the same JSON.</summary>
    [Fact]
    public void UmengJsonObjectParsesAndSerializesBack()
    {
        string text = "{\"name\":\"Coco \\\"puppy\\\"\", \"level\":3, \"done\":true, \"tags\":[\"a\", \"b\"], \"pet\":{\"age\":1.5}}";
        Umeng.JSONObject parsed = Assert.IsType<Umeng.JSONObject>(Umeng.JSON.Parse(text));

        List<string> keys = new List<string>();
        foreach (KeyValuePair<string, Umeng.JSONNode> pair in (IEnumerable)parsed)
        {
            keys.Add(pair.Key);
        }
        Assert.Equal(new[] { "name", "level", "done", "tags", "pet" }, keys);
        Assert.Equal(text, parsed.ToString());
        Assert.Equal(text, Umeng.JSON.Parse(parsed.ToString()).ToString());
    }
}
