using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The bedroom as the game loads it: Resources "scene_manager_bedroom" (GameBedroomSceneManager
/// with its UI prefab and item prefabs) and the objects of the Unity scene it loads (drop targets,
/// table lamp, finish particle), plus the puppy's touch collider and clips.
/// </summary>
public static class BedroomScene
{
    public static readonly Vector3 PuppyTarget = new Vector3(0f, 0.2f, 0.3f);
    public static readonly Vector3 RadioPlace = new Vector3(0.6f, 0.3f, 0.3f);
    public static readonly Vector3 LampPosition = new Vector3(-0.6f, 0.6f, 0.3f);

    /// <summary>Registers the bedroom; returns the manager on the prefab (its inspector fields).</summary>
    public static GameBedroomSceneManager Register()
    {
        GameObject ui = Frame.NewPrefab("UI Root - Bedroom");
        RoomScene.AddMoodBar(ui);
        RoomScene.AddTipController(ui);
        MainScene.Child(ui, "Bedroom_Sprite_ToolShield");
        MainScene.Child(ui, "GiftPanel");
        MainScene.Child(ui, "Icon Target").tag = "BedRoom_Icon_Target";
        MainScene.Child(ui, "UI - Texture - Mask").AddComponent<UITexture>();
        GameUISpriteIDButton tab = MainScene.Button<GameUISpriteIDButton>(ui, "UI - Sprite Button (Id) - Bedroom");
        tab.buttonId = GameButtonId.Common_Scene_Bedroom;
        tab.gameObject.AddComponent<GameUISlectSceneButton>().mButtonId = GameButtonId.Common_Scene_Bedroom;
        MainScene.Button<GameUISpriteIDButton>(ui, "UI - Sprite Button (Id) - Home").buttonId = GameButtonId.Map_Home;

        GameObject tray = MainScene.Child(ui, "UI - Obj - Items");
        RoomScene.DragItem(tray, "Radio", GameItemId.Bedroom_Radio, GameConsumeCategory.Bedroom_Radio);
        RoomScene.DragItem(tray, "Bottle", GameItemId.Bedroom_TableIamp, GameConsumeCategory.Bedroom_Nipple);
        RoomScene.DragItem(tray, "Clock", GameItemId.Bedroom_Clock, GameConsumeCategory.Bedroom_Clock);
        RoomScene.DragItem(tray, "Blanket", GameItemId.Bedroom_Blankets, GameConsumeCategory.Bedroom_Blanket);
        RoomScene.DragItem(tray, "Teddy", GameItemId.Bedroom_Cubs, GameConsumeCategory.Bedroom_Cubs);

        GameBedroomSceneManager manager = Host.RegisterSceneManager<GameBedroomSceneManager>("scene_manager_bedroom", ui);
        manager.SceneLevelName = "Bedroom";
        manager.StatusItemObjName = RoomScene.StarPrefab();
        manager.BubblePromptPrefab = RoomScene.PromptPrefab();
        manager.mGetGiftPrefab = GiftPrefab();
        manager.mBedRoomRadioItemObj = RoomScene.AnimatedPrefab("bedroom_radio", "bedroom_radio_001", 1f, "bedroom_radio_0010", 0.5f);
        manager.mBedRoomNippleItemObj = RoomScene.AnimatedPrefab("bedroom_nipple",
            "Take 001", 0.2f, "Take 002", 0.2f, "Take 003", 0.2f, "Take 004", 0.2f, "Take 005", 0.2f);
        manager.mBedRoomBlanketsItemObj = RoomScene.AnimatedPrefab("bedroom_quilt", "bedroom_quilt_001", 0.5f, "bedroom_quilt_0010", 0.5f);

        SceneManager.Layouts["Bedroom"] = LayOutLevel;
        RoomScene.PuppyCollider();
        RoomScene.AddClips(MainScene.Puppy.GetComponent<Animation>(),
            "lieby", 0.2f, "lie", 0.2f, "lie_sleep", 0.5f, "sleep", 1f, "sleep_lie", 0.5f, "sleepwake", 0.5f,
            "bear", 0.5f, "sleepnipple", 0.2f, "sleepnipple0", 0.2f, "lie_click", 0.3f);
        return manager;
    }

    /// <summary>The Unity scene "Bedroom": the drop targets, the table lamp, the finish particle.</summary>
    static void LayOutLevel()
    {
        // Drop targets: raycast one by one by the manager, out of the way of scene-wide raycasts.
        RoomScene.SceneCollider("Collision_Puppy_Obj", PuppyTarget, new Vector3(0.4f, 0.4f, 0.4f)).layer = 2;
        RoomScene.SceneCollider("Collision_Radio_Obj", RadioPlace, new Vector3(0.3f, 0.3f, 0.3f)).layer = 2;
        RoomScene.SceneCollider("Collision_Clock_Obj", new Vector3(0.6f, 0.7f, 0.3f), new Vector3(0.3f, 0.3f, 0.3f)).layer = 2;
        GameObject lamp = RoomScene.SceneCollider("Table Lamp", LampPosition, new Vector3(0.3f, 0.3f, 0.3f));
        lamp.tag = "Bedroom_TableIamp";
        lamp.AddComponent<MeshRenderer>();
        lamp.AddComponent<BedroomIampLight>().mLight = MainScene.Child(lamp, "Light");
        new GameObject("FinishedParticle").AddComponent<ParticleSystem>();
    }

    /// <summary>The gift shown when the room is done (GameGiftEffect with a button to close it).</summary>
    static GameObject GiftPrefab()
    {
        GameObject gift = Frame.NewPrefab("Gift Effect");
        GameGiftEffect effect = gift.AddComponent<GameGiftEffect>();
        effect.label = MainScene.Child(gift, "Label").AddComponent<UILabel>();
        effect.foodIconTrans = MainScene.Child(gift, "Food").transform;
        effect.giftIconTrans = MainScene.Button<GameUISpriteIDButton>(gift, "Gift").transform;
        effect.background1Trans = MainScene.Child(gift, "Background 1").transform;
        effect.background2Trans = MainScene.Child(gift, "Background 2").transform;
        effect.grayTexture = MainScene.Child(gift, "Gray");
        return gift;
    }

    /// <summary>Starts the game and enters the bedroom from the cover page.</summary>
    public static GameMainController Enter(out GameBedroomSceneManager pPrefabManager)
    {
        GameMainController controller = Host.StartGame();
        pPrefabManager = Register();
        return controller;
    }

    public static GameUIDragDropItem Item(string pName)
    {
        return GameObject.Find(pName).GetComponent<GameUIDragDropItem>();
    }
}
