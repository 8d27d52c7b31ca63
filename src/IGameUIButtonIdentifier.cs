/*
 * Exposes a read-only GameButtonId for whatever implements it.
 */
using UnityEngine;

public interface IGameUIButtonIdentifier
{
    GameButtonId ButtonId { get; }
}
