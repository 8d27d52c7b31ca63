using UnityEngine;

/// <summary>
/// Bends the race road. The road and everything parented under it (the AI racers) draw with the
/// "Custom/Curved" shader, which bends vertices by the material's "_QOffset" vector. This
/// component keeps that offset and hands it to every material below it whenever it changes.
/// </summary>
[AddComponentMenu("Game/Race/Race Curved Tool")]
public class RaceCurvedTool : MonoBehaviour
{
    #region Data
    // x: horizontal bend, y: vertical bend; z and w stay 0.
    private Vector4 mQOffset = Vector4.zero;
    private static string mQOffsetPropertyName = "_QOffset";
    #endregion

    #region UNITY_MB_METHODS
    void Start()
    {
        ApplyOffset();
    }
    #endregion

    #region Offset
    /// <summary>
    /// The current bend; racers read it to set up their own curved materials.
    /// </summary>
    public Vector4 QOffset
    {
        get { return mQOffset; }
    }

    public void SetOffsetX(float pOffsetX)
    {
        mQOffset.x = pOffsetX;
        ApplyOffset();
    }

    public void SetOffsetY(float pOffsetY)
    {
        mQOffset.y = pOffsetY;
        ApplyOffset();
    }

    /// <summary>
    /// Children added later (racers) are reached on the next change, so all bend together.
    /// </summary>
    private void ApplyOffset()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in renderers)
        {
            foreach (Material material in renderer.materials)
            {
                if (material != null)
                {
                    material.SetVector(mQOffsetPropertyName, mQOffset);
                }
            }
        }
    }
    #endregion
}
