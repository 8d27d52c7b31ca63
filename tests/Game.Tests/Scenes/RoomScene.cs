using UnityEngine;

/// <summary>
/// What the Feed and Bedroom scenes share: the mood bar and star prefab that
/// GameStatusSceneManagerBase looks up, drag items with GameFeedButtonData, animated prefabs,
/// and the player's input on them (drags, taps, presses through the main camera).
/// </summary>
public static class RoomScene
{
    /// <summary>The mood bar: tags Scene_StatusObj (slider with its icon), Scene_StatusIcon,
    /// Scene_StatusFG, the "Label-StarValue" label and the star parent Scene_Feed_StatusValueObjs.</summary>
    public static void AddMoodBar(GameObject pUi)
    {
        GameObject bar = MainScene.Child(pUi, "UI - Slider - Status");
        bar.tag = "Scene_StatusObj";
        bar.AddComponent<UISlider>();
        GameObject icon = MainScene.Child(bar, "UI - Sprite - StatusIcon");
        icon.tag = "Scene_StatusIcon";
        icon.AddComponent<UISprite>();
        GameObject glow = MainScene.Child(bar, "UI - Texture - Glow");
        glow.tag = "Scene_StatusFG";
        glow.AddComponent<UITexture>().width = 200;
        MainScene.Child(bar, "Label-StarValue").AddComponent<UILabel>();
        MainScene.Child(pUi, "Star Slots").tag = "Scene_Feed_StatusValueObjs";
        MainScene.Child(pUi, "Panel - Prompt").tag = "UIPanel_FeedPrompt";
    }

    /// <summary>The star a finished item drops (GameUIStatusValueButton with its tap sprite,
    /// path marker and "+n" effect).</summary>
    public static GameObject StarPrefab()
    {
        GameObject star = Frame.NewPrefab("Star");
        GameUIStatusValueButton button = star.AddComponent<GameUIStatusValueButton>();
        button.shineParticle = MainScene.Child(star, "Shine").AddComponent<ParticleSystem>();
        button.mStatusValueSpr = MainScene.Child(star, "Sprite - Star");
        button.mStatusValueSpr.AddComponent<UISprite>();
        button.mStatusValueSpr.AddComponent<BoxCollider>();
        button.mPath = Frame.NewPrefab("Path");
        button.mStrengthStarEffectPerfab = StarEffectPrefab();
        return star;
    }

    public static GameObject StarEffectPrefab()
    {
        GameObject effect = Frame.NewPrefab("Strength Star Effect");
        GameStrengthStarEffect star = effect.AddComponent<GameStrengthStarEffect>();
        star.pLabel = MainScene.Child(effect, "Label");
        star.pLabel.AddComponent<UILabel>();
        return star.gameObject;
    }

    /// <summary>The idle prompt bubble: GamePrompt with its sprite and the Feed_Prompt button.</summary>
    public static GameObject PromptPrefab()
    {
        GameObject bubble = Frame.NewPrefab("Bubble Prompt");
        bubble.AddComponent<AudioSource>();
        GamePrompt prompt = bubble.AddComponent<GamePrompt>();
        GameUISpriteIDButton button = MainScene.Button<GameUISpriteIDButton>(bubble, "Button - Prompt");
        button.buttonId = GameButtonId.Feed_Prompt;
        prompt.categorySprite = MainScene.Child(button.gameObject, "Sprite - Category").AddComponent<UISprite>();
        MainScene.Child(prompt.categorySprite.gameObject, "Sprite").AddComponent<UISprite>();
        return bubble;
    }

    /// <summary>The finger and arrow hint (GameTipController) the rooms show on a press.</summary>
    public static void AddTipController(GameObject pUi)
    {
        GameTipController tip = MainScene.Child(pUi, "Tip").AddComponent<GameTipController>();
        tip.Tip = tip.gameObject;
        tip.arrowTip = MainScene.Child(tip.gameObject, "Arrow");
        tip.fingerObj = MainScene.Child(tip.gameObject, "Finger");
        tip.targetTipObj = MainScene.Child(tip.gameObject, "Target");
    }

    /// <summary>A drag item in its slot: sprite, collider, shake tween, lock/free sprites, count label.</summary>
    public static GameUIDragDropItem DragItem(GameObject pParent, string pName, GameItemId pItemId, GameConsumeCategory pConsume)
    {
        GameObject slot = MainScene.Child(pParent, pName + " Slot");
        GameUIDragDropItem item = MainScene.Button<GameUIDragDropItem>(slot, pName);
        item.mItemId = pItemId;
        item.gameObject.GetComponent<UISprite>().spriteName = pName;
        TweenRotation shake = item.gameObject.AddComponent<TweenRotation>();
        shake.to = new Vector3(0f, 0f, 15f);
        shake.enabled = false;
        GameFeedButtonData data = item.gameObject.AddComponent<GameFeedButtonData>();
        data.mConsumeID = pConsume;
        data.mSpriteLock = MainScene.Child(item.gameObject, "Lock").AddComponent<UISprite>();
        data.mSpriteGetFree = MainScene.Child(item.gameObject, "Free").AddComponent<UISprite>();
        data.mLabelNum = MainScene.Child(item.gameObject, "Count").AddComponent<UILabel>();
        item.gameObject.AddComponent<GameUnlockItemController>();
        MainScene.Child(slot, "CompleteParent").SetActive(false);
        return item;
    }

    /// <summary>A prefab with an Animation holding clips of the given lengths (name, seconds, ...).</summary>
    public static GameObject AnimatedPrefab(string pName, params object[] pClips)
    {
        GameObject prefab = Frame.NewPrefab(pName);
        prefab.AddComponent<BoxCollider>();
        AddClips(prefab.AddComponent<Animation>(), pClips);
        return prefab;
    }

    public static void AddClips(Animation pAnimation, params object[] pClips)
    {
        for (int i = 0; i < pClips.Length; i += 2)
        {
            pAnimation.AddClip(new AnimationClip { length = (float)pClips[i + 1] }, (string)pClips[i]);
        }
    }

    /// <summary>A scene object with a collider (what the Unity scene SceneLevelName holds).</summary>
    public static GameObject SceneCollider(string pName, Vector3 pPosition, Vector3 pSize)
    {
        GameObject go = new GameObject(pName);
        go.transform.position = pPosition;
        go.AddComponent<BoxCollider>().size = pSize;
        return go;
    }

    /// <summary>The puppy's touch collider, tagged as the rooms' tap handlers look for it.</summary>
    public static GameObject PuppyCollider()
    {
        GameObject body = MainScene.Child(MainScene.Puppy, "Collision - Body");
        body.tag = "Scene_Character_Root";
        body.transform.localPosition = new Vector3(0f, 0.2f, 0f);
        // Deep enough to stand out of the Main scene's unit background box at the origin.
        body.AddComponent<BoxCollider>().size = new Vector3(1.4f, 0.4f, 1.4f);
        return body;
    }

    /// <summary>Points the mouse at a world position through the main camera.</summary>
    public static void PointAt(Vector3 pWorld)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(pWorld);
    }

    /// <summary>Drags the item as NGUI would and releases it with the pointer over pWorld.</summary>
    public static void Drag(GameUIDragDropItem pItem, Vector3 pWorld)
    {
        UICamera.lastHit = new RaycastHit();
        pItem.SendMessage("OnPress", true);
        pItem.SendMessage("OnDragStart");
        pItem.SendMessage("OnDrag", new Vector2(20f, 20f));
        PointAt(pWorld);
        pItem.SendMessage("OnDrag", new Vector2(20f, 20f));
        pItem.SendMessage("OnDragEnd");
        pItem.SendMessage("OnPress", false);
    }

    /// <summary>A tap on the scene where the mouse points at pWorld.</summary>
    public static void Tap(GameMainController pController, Vector3 pWorld)
    {
        PointAt(pWorld);
        pController.GetComponentInChildren<TapRecognizer>().RaiseTap(Input.mousePosition);
    }

    /// <summary>A finger down on the scene where the mouse points at pWorld.</summary>
    public static void Press(GameMainController pController, Vector3 pWorld)
    {
        PointAt(pWorld);
        pController.GetComponentInChildren<FingerDownDetector>().RaiseFingerDown(Input.mousePosition);
    }

    /// <summary>Taps every star lying in the scene once it can be tapped, until none is left.</summary>
    public static void CollectStars(int pMaxFrames = 300)
    {
        MainScene.StepUntil(() =>
        {
            foreach (GameUIStatusValueButton star in Object.FindObjectsOfType<GameUIStatusValueButton>())
            {
                star.mStatusValueSpr.SendMessage("OnPress", true);
            }
            return Object.FindObjectsOfType<GameUIStatusValueButton>().Length == 0;
        }, pMaxFrames);
    }

    public static string MoodLabel
    {
        get { return GameObject.Find("Label-StarValue").GetComponent<UILabel>().text; }
    }
}
