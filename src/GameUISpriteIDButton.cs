/*
 * A sprite button that exposes its inspector-set buttonId through IGameUIButtonIdentifier,
 * implemented explicitly so it is reached only through that interface.
 */
using UnityEngine;
using RenreRia;
using RenreRia.GlobalCommon;

[AddComponentMenu("Game/UI/Sprite Button (ID)")]
public class GameUISpriteIDButton : TallenorUISpriteButton, IGameUIButtonIdentifier {
	public GameButtonId buttonId;

	#region IGameUIButtonIdentifier implementation
	
	GameButtonId IGameUIButtonIdentifier.ButtonId {
		get { return this.buttonId; }
	}

	#endregion
}
