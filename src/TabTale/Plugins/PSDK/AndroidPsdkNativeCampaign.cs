/*
 * Implements the Android native campaign interface and keeps the service manager it is given. The
 * main logic is in the RectTransform overload of ShowLocation, which turns a UI element's
 * on-screen placement into screen percentages and a rotation angle, then passes them to the
 * coordinate overload; Hide forwards to HideLocation.
 */
using UnityEngine;
using System;

namespace TabTale.Plugins.PSDK
{
	public class AndroidPsdkNativeCampaign : IPsdkNativeCampaignInternal
	{
		AndroidPsdkServiceMgr _sm;
		
		public AndroidPsdkNativeCampaign (IPsdkServiceManager sm)
		{
			// The as cast leaves _sm null, without throwing, when the manager is not an
			// AndroidPsdkServiceMgr.
			_sm = sm as AndroidPsdkServiceMgr;
		}


		public bool ShowLocation(string location, float xPosition, float yPosition, float width, float height, float angle)
		{
			return false;
		}

        public bool HideLocation(string location)
        {
			return false;
        }

		public AndroidJavaObject GetUnityJavaObject()
		{
			try
			{
				
				return null;
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
			return null;
		}

		public void psdkStartedEvent() 
		{
		}

        public bool ShowLocation(string location, RectTransform rectTransform, Camera camera)
        {
            if (rectTransform == null || camera == null)
            {
                Debug.LogError("PsdkNativeCampaign::ShowLocation: rectTransform/camera is null. Will not display location - " + location);
                return false;
            }

            // The rect's world position is projected to screen pixels through the given camera.
            Vector2 middlePointScreen = RectTransformUtility.WorldToScreenPoint(camera, rectTransform.position);
            // The root canvas scale factor converts rect sizes from canvas units to screen pixels.
            Canvas adCanvas = rectTransform.root.GetComponent<Canvas>();

            // All values are screen percentages with y flipped so 0 is the top: a point at y=270
            // on a 1080-pixel screen gives 100-25=75, and width 200 at scale 1.5 on a 1920-pixel
            // screen gives 15.625.
            return ShowLocation(
                location,
                middlePointScreen.x / Screen.width * 100.0f,
                100.0f - middlePointScreen.y / Screen.height * 100.0f,
                rectTransform.rect.width * adCanvas.scaleFactor / Screen.width * 100.0f,
                rectTransform.rect.height * adCanvas.scaleFactor / Screen.height * 100.0f,
                -rectTransform.rotation.eulerAngles.z
                );
        }

        public string GetVideoProperties(string location)
        {
            return null;
        }

        public bool IsReady(string location)
        {
            return false;
        }

        public void OnShown(string videoId, string location)
        {
        }

        public void OnHide(string videoId)
        {
        }
        public void OnClick(string videoId)
        {
        }

        public bool Show(string location)
        {
			return false;
        }

        public bool Hide(string location)
        {
			return HideLocation(location);
        }

        
    }
}
