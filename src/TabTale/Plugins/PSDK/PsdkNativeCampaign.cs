/*
 * Wraps a native campaign implementation chosen by platform when the object is built, and forwards
 * location display, readiness and video event calls to it. It also keeps its own table of Unity
 * video players keyed by location. Show and Hide play or stop the player for a location, then
 * report the player's video id through OnShown or OnHide, which log the id and forward it to the
 * implementation. Video properties arrive from the implementation as a JSON string and are
 * returned as a dictionary.
 */
using TabTale;

namespace TabTale.Plugins.PSDK
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class PsdkNativeCampaign : IPsdkNativeCampaign, IPsdkService
    {
        /// <summary>
        /// Set once in the constructor and never replaced; every forwarding method relies on it,
        /// and unsupported platforms throw before it could stay null.
        /// </summary>
        private IPsdkNativeCampaignInternal _impl;

        /// <summary>
        /// Holds one player per location, filled only through AddVideoPlayer and emptied through
        /// RemoveVideoPlayer.
        /// </summary>
        private Dictionary<string, PsdkNativeCampaignVideoPlayer> _unityVideoPlayers;

        public PsdkNativeCampaign(IPsdkServiceManager sm)
        {
            this._unityVideoPlayers = new Dictionary<string, PsdkNativeCampaignVideoPlayer>();
            // Both Windows and macOS editors use the Unity implementation, and any other platform
            // throws, so this object cannot be built there.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    this._impl = new AndroidPsdkNativeCampaign(sm.GetImplementation());
                    break;
                case RuntimePlatform.IPhonePlayer:
                    this._impl = new IPhonePsdkNativeCampaign();
                    break;
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                    this._impl = new UnityPsdkNativeCampaign();
                    break;
                default:
                    throw new Exception("Platform not supported for External Configuration.");
            }
        }

        #region IPsdkNativeCampaign Members

        public bool ShowLocation(string location, float xPosition, float yPosition, float width, float height, float angle)
        {
            return this._impl.ShowLocation(location, xPosition, yPosition, width, height, angle);
        }

        public bool HideLocation(string location)
        {
            return this._impl.HideLocation(location);
        }

        /// <summary>
        /// Has no body, so the started event has no effect on this class.
        /// </summary>
        public void psdkStartedEvent()
        {
        }

        #endregion

        #region IPsdkNativeCampaignInternal Members

        public bool ShowLocation(string location, RectTransform rectTransform, Camera camera)
        {
            return this._impl.ShowLocation(location, rectTransform, camera);
        }

        public Dictionary<string, object> GetVideoProperties(string location)
        {
            string propertiesStr = this._impl.GetVideoProperties(location);
            Debug.Log("PsdkNativeCampaign::GetVideoProperties: location - " + location + " properties - " + propertiesStr);
            // A null string from the implementation gives null; parsed JSON that is not an object
            // also gives null, because the as cast fails.
            if (propertiesStr != null)
            {
                return Json.Deserialize(propertiesStr) as Dictionary<string, object>;
            }
            return null;
        }

        public void OnShown(string videoId, string location)
        {
            Debug.Log("PsdkNativeCampaign::OnShown: " + videoId);
            this._impl.OnShown(videoId, location);
        }

        public void OnHide(string videoId)
        {
            Debug.Log("PsdkNativeCampaign::OnHide: " + videoId);
            this._impl.OnHide(videoId);
        }

        public void OnClick(string videoId)
        {
            Debug.Log("PsdkNativeCampaign::OnClick: " + videoId);
            this._impl.OnClick(videoId);
        }

        public bool IsReady(string location)
        {
            return this._impl.IsReady(location);
        }

        #endregion

        #region IPsdkNativeCampaign Members

        public void AddVideoPlayer(string location, PsdkNativeCampaignVideoPlayer videoPlayer)
        {
            // Dictionary.Add throws ArgumentException if the location already has a player, so the
            // old one must be removed first.
            this._unityVideoPlayers.Add(location, videoPlayer);
        }

        public void RemoveVideoPlayer(string location)
        {
            // Removing a location with no player does nothing and does not throw.
            this._unityVideoPlayers.Remove(location);
        }

        /// <returns><c>true</c>, if the <see cref="PsdkNativeCampaignVideoPlayer"/> for the location started playing, <c>false</c> otherwise.</returns>
        public bool Show(string location)
        {
            PsdkNativeCampaignVideoPlayer player;
            if (this._unityVideoPlayers.TryGetValue(location, out player))
            {
                Debug.Log("PsdkNativeCampaign::Show: " + location + " will be played with the Unity video player since it was implemented.");

                // The player is asked to play synchronously only when the editor implementation is
                // in use; the device implementations pass false.
                bool syncVideoPlayer = (this._impl.GetType() == typeof(UnityPsdkNativeCampaign));

                bool res = true;
                if (!player.Play(syncVideoPlayer))
                {
                    Debug.LogWarning("PsdkNativeCampaign::Show:videoPlayer " + player.name + " returned false, so returning false.");
                    res = false;
                }

                string videoId = player.VideoId;
                // OnShown is sent only when Play succeeded and the player has a video id; a failed
                // play returns false without notifying the implementation.
                if ((videoId != null) && (res == true))
                {
                    this.OnShown(videoId, location);
                }

                return res;
            }

            Debug.LogWarning("PsdkNativeCampaign::Show: " + location + " there is no video player for this location in the scene.");
            return false;
        }

        /// <returns><c>true</c>, if there is a <see cref="PsdkNativeCampaignVideoPlayer"/> for the location, <c>false</c> otherwise.</returns>
        public bool Hide(string location)
        {
            PsdkNativeCampaignVideoPlayer player;
            if (this._unityVideoPlayers.TryGetValue(location, out player))
            {
                Debug.Log("PsdkNativeCampaign::Hide: " + location + " Unity video player will stop playing since it was implemented.");
                // Unlike Show, Hide returns true whenever a player exists, whatever Stop does, and
                // sends OnHide only when the video id is not null.
                player.Stop();
                string videoId = player.VideoId;
                if (videoId != null)
                {
                    this.OnHide(videoId);
                }

                return true;
            }

            Debug.LogWarning("PsdkNativeCampaign::Hide: " + location + " there is no video player for this location in the scene.");
            return false;
        }

        #endregion
    }
}
