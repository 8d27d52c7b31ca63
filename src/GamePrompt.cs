/*
 * Shows a randomly chosen drag-and-drop item as a prompt icon and forwards clicks on its
 * Feed_Prompt button to onFeedPromptClicked. SetPromptSprite must run before the buttons react,
 * because it is what wires their click handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePrompt : MonoBehaviour {
    public delegate void OnFeedPromptClicked();
    public OnFeedPromptClicked onFeedPromptClicked;
    public UISprite categorySprite;
    public GameUIDragDropItem mCurItem;
    public void SetPromptSprite(List<GameUIDragDropItem> Items)
    {
        int TotalType = Items.Count;
        // With an empty list the method returns early. The sprite, mCurItem and the click wiring
        // from the last call stay as they were.
        if (TotalType == 0)
        {
            return;
        }
        // The integer Random.Range excludes its upper bound. With 3 items it returns 0, 1 or 2.
        int randomNum = Random.Range(0, TotalType);
        mCurItem = Items[randomNum];

        UISprite sitem = Items[randomNum].GetComponent<UISprite>();
        categorySprite.atlas = sitem.atlas;
        categorySprite.spriteName = sitem.spriteName;
        categorySprite.MakePixelPerfect();
        // MakePixelPerfect sets the sprite's native size, and the 1.5 scale is applied on top of
        // it.
        categorySprite.transform.localScale = Vector3.one * 1.5f;

        // The child named "Sprite" is shown only for that one sprite name. It is hidden for every
        // other item.
        if (sitem.spriteName == "puppy_bath_btn_perfume_01")
        {
            categorySprite.transform.Find("Sprite").GetComponent<UISprite>().enabled = true;
        }
        else
        {
            categorySprite.transform.Find("Sprite").GetComponent<UISprite>().enabled = false;
        }
        GameUISpriteIDButton[] buttons = GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton i in buttons)
        {
            // Assigning onClick replaces any earlier handler instead of adding one, so repeated
            // calls do not stack clicks.
            UIEventListener.Get(i.gameObject).onClick = OnItemClick;
            UIPlaySound pPlaySound = i.GetComponent<UIPlaySound>();
            if (pPlaySound != null) pPlaySound.enabled = GameMainController.SharedController.MusicIsOn;
        }
    }

    protected void OnItemClick(GameObject pObj)
    {
        GameUISpriteIDButton pBtn = pObj.GetComponent<GameUISpriteIDButton>();
        GameButtonId idButton = pBtn.buttonId;
        // Only Feed_Prompt is handled here. Any other button id does nothing.
        switch (idButton)
        {
            case GameButtonId.Feed_Prompt:
                if (onFeedPromptClicked != null)
                {
                    onFeedPromptClicked();
                }
                break;
        }
    }
}
