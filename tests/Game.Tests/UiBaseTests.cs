using RenreRia;
using RenreRia.GlobalCommon;
using UnityEngine;
using Xunit;

/// <summary>The UI base every scene's buttons and panels rest on.</summary>
public class UiBaseTests
{
    /// <summary>An id button pressed through its NGUI messages reports the click, with its id, to
    /// the listener a scene manager hooks on it; a button nobody listens to shows the press.</summary>
    [Fact]
    public void IdButtonReportsItsClickWithItsId()
    {
        Host.Reset();
        GameObject panel = new GameObject("Panel");
        GameUISwitchSpriteIDButton music = MainScene.Button<GameUISwitchSpriteIDButton>(panel, "Button - Music");
        music.buttonId = GameButtonId.Common_Music;
        GameUISpriteIDButton start = MainScene.Button<GameUISpriteIDButton>(panel, "Button - Start");
        start.buttonId = GameButtonId.Main_Start;
        Frame.Step();

        GameButtonId? clicked = null;
        music.onWidgetClicked += pButton => clicked = ((IGameUIButtonIdentifier)pButton).ButtonId;
        Host.Click(music.gameObject);
        Assert.Equal(GameButtonId.Common_Music, clicked);

        start.gameObject.SendMessage("OnPress", true);
        Assert.True(start.Pressed);
        Assert.Equal(new Vector3(1.1f, 1.1f, 1.1f), start.transform.localScale);
        start.gameObject.SendMessage("OnPress", false);
        Assert.Equal(Vector3.one, start.transform.localScale);
        Assert.Empty(Frame.Exceptions);
    }

    /// <summary>A transition player with an appear clip stays appearing while the clip plays and
    /// reports appeared when the clip's "OnAppeared" event is reached.</summary>
    [Fact]
    public void TransitionPlayerReportsAppearedAfterItsClip()
    {
        Host.Reset();
        GameObject popup = new GameObject("Popup");
        AnimationClip clip = new AnimationClip { length = 0.5f };
        clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "OnAppeared" });
        popup.AddComponent<Animation>().AddClip(clip, "popup_appear");
        TallenorUITransitionPlayer player = popup.AddComponent<TallenorUITransitionPlayer>();
        player.appearAnimationClip = "popup_appear";
        int appeared = 0;
        player.onUIAppeared += pPlayer => appeared++;

        player.Appear();
        Frame.Step(10);
        Assert.False(player.IsShowed || player.IsHided);
        Assert.Equal(0, appeared);
        Frame.Step(10);
        Assert.True(player.IsShowed);
        Assert.Equal(1, appeared);
        Assert.Empty(Frame.Exceptions);
    }
}
