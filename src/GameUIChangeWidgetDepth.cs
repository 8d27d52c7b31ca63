/*
 * Switches a set of NGUI widgets between two depth arrays: it raises them for a phase and restores
 * them afterward. The three arrays are matched by index, so each depth array must be at least as
 * long as targetUIWidgets.
 */
using UnityEngine;

/// <summary>
/// 修改Widget部件的深度值.
/// </summary>
public class GameUIChangeWidgetDepth : MonoBehaviour {

    /// <summary>
    /// The target U is widget.
    /// </summary>
    public UIWidget[] targetUIWidgets;
    public int[] targetUIDepths;
    public int[] resumeUIDepths;

    // Use this for initialization
    void Start()
    {
        // With no widgets assigned, falls back to this object's own widget; for example, a widget
        // at depth 5 gets a raised depth of 15 and a restore depth of 5.
        if (targetUIWidgets.Length == 0)
        {
            targetUIWidgets = new UIWidget[1];
            targetUIWidgets[0] = transform.GetComponent<UIWidget>();

            targetUIDepths = new int[1];
            targetUIDepths[0] = targetUIWidgets[0].depth + 10;

            resumeUIDepths = new int[1];
            resumeUIDepths[0] = targetUIWidgets[0].depth;
        }

    }

    /// <summary>
    /// Changes the UI depth.
    /// 修改Widget类型的部件的遮挡层级关系.
    /// </summary>
    public void ChangeUIDepth(bool pIsChangeOrResume)
    {
        int pLen = targetUIWidgets.Length;
        // true applies targetUIDepths; false applies resumeUIDepths.
        if (pIsChangeOrResume)
        {
            for (int i = 0; i < pLen; i++)
            {
                targetUIWidgets[i].depth = targetUIDepths[i];
            }
        }
        else
        {
            for (int i = 0; i < pLen; i++)
            {
                targetUIWidgets[i].depth = resumeUIDepths[i];
            }
        }
    }
}
