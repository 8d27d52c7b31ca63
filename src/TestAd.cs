// ========================================
// 測試用，不要使用此腳本
// ========================================
// 測試內嵌廣告素材用的腳本


using UnityEngine;

using RenreRia.EmbeddedAdvertising;


public class TestAd : MonoBehaviour
{
    void Start ()
    {
        // 測試內容 Json 位置
        string jsonPath = Application.dataPath.Substring(0, Application.dataPath.LastIndexOf("/") + 1) +
            "Assets/RenreRia/EmbeddedAdvertising/Test/index.json";

        // 初始化廣告
        TallenorAppShelfIconController.InitAd("file://" + jsonPath);
    }
	
    void Update ()
    {
        // 測試點擊按鈕用
        Vector2 _mousePosition;

        // Frames with no press end here, so the raycast below runs only on frames where IsTouched
        // reports a position.
        if (IsTouched(out _mousePosition) == false)
            return;

        // 確認是否有點到廣告
        Ray ray = Camera.main.ScreenPointToRay(_mousePosition);
        RaycastHit hit;
        // Physics.Raycast hits only 3D colliders, so an ad object needs a collider as well as
        // TallenorAdFadeDisplay to count as clicked.
        if (Physics.Raycast(ray, out hit))
        {
            // 若擊中帶有 TallenorAdFadeDisplay 的物件則試圖點擊廣告
            TallenorAdFadeDisplay ad = hit.transform.GetComponent<TallenorAdFadeDisplay>();

            if (ad != null)
            {
                // TouchAd takes no argument, so which ad reacts is decided inside the controller,
                // not by the object that was hit.
                TallenorAppShelfIconController.TouchAd();
            }
        }
    }

    private bool IsTouched(out Vector2 pTouchPosition)
    {
        // On iOS and Android a press counts whenever exactly one finger is down, so holding a
        // finger reports true on every frame; elsewhere only the frame the left mouse button goes
        // down counts.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount == 1)
            {
                pTouchPosition = Input.GetTouch(0).position;
                return true;
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                pTouchPosition = Input.mousePosition;
                return true;
            }
        }

        // The out parameter must be set on every path; zero with false means no press this frame.
        pTouchPosition = Vector2.zero;
        return false;
    }
}
