using UnityEngine;
using RenreRia;
using RenreRia.GlobalCommon;

/// <summary>
/// Switch sprite button that reports its buttonId through IGameUIButtonIdentifier so handlers can
/// tell buttons apart.
/// </summary>
[AddComponentMenu("Game/UI/Switch Sprite Button (ID)")]
public class GameUISwitchSpriteIDButton : TallenorUISwitchSpriteButton, IGameUIButtonIdentifier {
	public GameButtonId buttonId;

	#region IGameUIButtonIdentifier implementation
	
	GameButtonId IGameUIButtonIdentifier.ButtonId {
		get { return this.buttonId; }
	}

	#endregion
}
