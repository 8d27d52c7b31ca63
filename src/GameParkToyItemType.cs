/*
 * Pairs a park toy item type with an Animation, falling back to this object's own Animation when
 * none is assigned.
 */
using UnityEngine;

public class GameParkToyItemType : MonoBehaviour
{
    public ParkToyItemType selfItemType;
    public Animation targetChildAnim;

    // Use this for initialization
    void Start()
    {
        if (this.targetChildAnim == null)
        {
            this.targetChildAnim = this.GetComponent<Animation>();
        }
    }
}
