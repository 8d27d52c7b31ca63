/*
 * Static helpers shared across the game: an asset-cleanup coroutine, screen and viewport
 * conversion with raycast picking, a UI texture fade, uv-rect fitting, child creation, a component
 * search up the parent chain, camera-filling placement, and angle and sign utilities. The only
 * state is the flag that guards overlapping cleanups and the music setting.
 */
using System.Collections;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	public class TallenorGlobalDefs
	{
		public static string ResourceName_TextureWhite = "texture_fade_white";
		public static string AniName_Puppy_Shackhead = "texture_fade_white";
		
		#region Implementation

		public TallenorGlobalDefs()
		{
		}

		public static bool Settings_MusicIsOn
		{
			get;
			set;
		}

		#region Clean-unused-asset-process

		/// <summary>
		/// Guards against overlapping runs: a call made while a cleanup is active ends at once.
		/// </summary>
		private static bool mAssetIsCleaning;

		public static IEnumerator CleanUnusedAssets()
		{
			if (mAssetIsCleaning)
				yield break;
			mAssetIsCleaning = true;

			float startTime = Time.time;

			long memoryBeforeClean = System.GC.GetTotalMemory(false);
			// Unused assets are unloaded first and a forced full collection follows. The logged
			// figures are managed heap sizes from GC.GetTotalMemory, not native asset memory.
			AsyncOperation async = Resources.UnloadUnusedAssets();
			yield return async;

			System.GC.Collect(System.GC.MaxGeneration, System.GCCollectionMode.Forced);
			long memoryAfterClean = System.GC.GetTotalMemory(false);

			Debug.Log(Time.frameCount + "[" + (Time.time - startTime) + "]" + "CleanUnusedAssets : " + memoryBeforeClean + " - " + memoryAfterClean + " = " + (memoryBeforeClean - memoryAfterClean));

			mAssetIsCleaning = false;
		}

		#endregion // Clean-unused-asset-process

		/// <summary>
		/// 屏幕坐标值向世界坐标值转换，由调用者指定转换后世界坐标Z值
		/// 用于拖拽过程，已知屏幕坐标计算世界坐标
		/// </summary>
		/// <param name="pCamera">Camera.</param>
		/// <param name="pScreenPos">Screen position.</param>
		/// <param name="pZ">P z.</param>
		public static Vector3 GetWorldPos(Camera pCamera, Vector2 pScreenPos, float pZ = 0f)
		{
			Ray ray = pCamera.ScreenPointToRay(pScreenPos);
			
			// Solves origin.z + d * direction.z = pZ for the ray length d. Example: an origin z of
			// -10, a direction z of 0.5 and a pZ of 0 give d = 20. The ray must not run parallel
			// to that plane.
			float d = (pZ - ray.origin.z) / ray.direction.z;
			return ray.GetPoint(d);
		}
		
		/// <summary>
		/// 从相机向屏幕（手机屏幕）发出射线，获取第一个被射线扫描到的物体
		/// </summary>
		/// <param name="pCamera">Camera.</param>
		/// <param name="pScreenPos">Screen position.</param>
		/// <param name="layerMask">Layer mask.</param>
		public static GameObject PickObject(Camera pCamera, Vector2 pScreenPos, int layerMask = -5)
		{
			Ray ray = pCamera.ScreenPointToRay(pScreenPos);
			RaycastHit hitInfo;
			// The hit is filtered by the camera's cullingMask with unlimited range, and only the
			// nearest collider counts.
			if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity, pCamera.cullingMask))
				return hitInfo.collider.gameObject;
		
			return null;
		}

		/// <summary>
		/// 屏幕坐标值向世界坐标值转换，由调用者指定转换后世界坐标Z值
		/// 用于拖拽过程，已知屏幕坐标计算世界坐标
		/// </summary>
		/// <param name="pCamera">Camera.</param>
		/// <param name="pViewportPos">Viewport position.</param>
		/// <param name="pZ">P z.</param>
		public static Vector3 GetWorldPosFromViewport(Camera pCamera, Vector2 pViewportPos, float pZ)
		{
			Ray ray = pCamera.ViewportPointToRay(pViewportPos);
			
			// Same plane intersection as GetWorldPos, but the ray starts from a viewport point in
			// the 0-to-1 range.
			float d = (pZ - ray.origin.z) / ray.direction.z;
			return ray.GetPoint(d);
		}
		
		/// <summary>
		/// 从相机向屏幕（手机屏幕）发出射线，获取第一个被射线扫描到的物体
		/// </summary>
		/// <param name="pCamera">Camera.</param>
		/// <param name="pViewportPos">Viewport position.</param>
		/// <param name="layerMask">Layer mask.</param>
		public static GameObject PickObjectFromViewport(Camera pCamera, Vector2 pViewportPos, int layerMask = -5)
		{
			Ray ray = pCamera.ViewportPointToRay(pViewportPos);
			RaycastHit hitInfo;
			if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity, pCamera.cullingMask))
				return hitInfo.collider.gameObject;
			
			return null;
		}

        public static IEnumerator EaseUITexture(UITexture pUiTexture, float pDuration, bool pEasingIn)
        {
            if (pUiTexture == null)
                yield break;

            float targetAlpha = pEasingIn ? 1 : 0;
            Material material = pUiTexture.material;
            Color color = material.color;
            float time = 0;
            // Each frame moves a growing fraction of the remaining gap. Mathf.Lerp clamps its
            // factor to 1, so once time reaches pDuration the alpha equals the target and the loop
            // ends. A zero duration therefore finishes after the first frame.
            while (color.a != targetAlpha)
            {
                yield return new WaitForEndOfFrame();

                time += Time.deltaTime;
                color.a = Mathf.Lerp(color.a, targetAlpha, time / pDuration);
                material.color = color;
            }
            color.a = targetAlpha;
            material.color = color;
        }

		/// <summary>
		/// 由于usa,panel,label组合时，ui-texture直接赋值uvRect时总是会使uvRect.x和uvRect.y为两个极限值左或右，上或下
		/// 因此根据材质图长和宽纹理及ui-texture的长和宽（以比值计算）来进行重新设置uvRect值，来达到ui-texture以图形最中心进行填充且显示完全的目前
		/// PS.使用时注意其他因素影响比例大小的显示，如另外有个sprite使用相应同texture时，密切注意传入ui-texture的使用是否正确，会受到影响
		/// </summary>
		/// <param name="pUiTexture">UI texture.</param>
		/// <param name="pUseParentScale">If set to <c>true</c> p use parent scale.</param>
		public static void NormalizeUITextureUVRect(UITexture pUiTexture, bool pUseParentScale = false)
		{
			Vector3 scale = pUiTexture.transform.lossyScale;
			// With pUseParentScale, the parent's lossyScale combined with the widget's own
			// localScale replaces the widget's lossyScale.
			if (pUseParentScale && pUiTexture.transform.parent != null)
				scale = Vector3.Scale(pUiTexture.transform.parent.lossyScale, pUiTexture.transform.localScale);

			
			Texture tex = pUiTexture.mainTexture;
			// Widget aspect as drawn, including scale. Example: a 200 by 100 widget over a square
			// texture gives 2 against 1. The first branch then keeps the full width and the middle
			// half of the height, so uvRect is (0, 0.25, 1, 0.5).
			float widgetAspect = Mathf.Abs(scale.x * pUiTexture.width / (scale.y * pUiTexture.height));
			float textureAspect = (float)tex.width / (float)tex.height;
			
			if (widgetAspect > textureAspect)
			{
				float rate = textureAspect / widgetAspect;
				pUiTexture.uvRect = new Rect(0, (1 - rate) / 2, 1, rate);
				return;
			}
			
			{
				// For a widget narrower than the texture, the width is cropped instead, centred
				// the same way.
				float rate = widgetAspect / textureAspect;
				pUiTexture.uvRect = new Rect((1 - rate) / 2, 0, rate, 1);
				return;
			}
		}

		/// <summary>
		/// 根据预置赋予新生成的物体到指定父对象
		/// </summary>
		/// <returns>The child.</returns>
		/// <param name="pParent">P parent.</param>
		/// <param name="pName">P name.</param>
		/// <param name="pPrefab">P prefab.</param>
		public static GameObject AddChild(GameObject pParent, string pName = null, GameObject pPrefab = null)
		{
			// An instantiated prefab keeps Unity's clone name unless pName is given.
			GameObject go = (pPrefab == null) ? new GameObject() : Object.Instantiate(pPrefab);
			if (!string.IsNullOrEmpty(pName))
				go.name = pName;
			
			if (pParent != null)
			{
				// Resetting the local transform puts the child exactly at the parent's origin with
				// no added rotation or scale. It also takes the parent's layer, so the same layer
				// masks apply to it.
				Transform t = go.transform;
				t.parent = pParent.transform;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				t.localScale = Vector3.one;
				go.layer = pParent.layer;
			}
		
			return go;
		}

		public static GameObject AddChild(GameObject pParent, GameObject pPrefab)
		{
			return AddChild(pParent, null, pPrefab);
		}
		
		/// <summary>
		/// 从给定对象开始向父对象层层遍历查找指定组件
		/// </summary>
		public static T FindInParents<T>(GameObject pGo)
			where T : Component
		{
			if (pGo == null)
				return null;
			
			// if on self
			T result = pGo.GetComponent<T>();
			// The loop's step clause reads the component from pt and then moves pt up. The
			// condition stops the walk when a component is found or after the root is passed.
			if (result == null)
			{
				// if on parent
				for (Transform pt = pGo.transform.parent; 
					pt != null && result == null; 
					result = pt.gameObject.GetComponent<T>(), pt = pt.parent)
				{
				}
			}

			return result;
		}

		public static void AdjustTransformToFillCameraViewArea(Transform pTrans, Camera pCamera, float pDistance, float pFillRatio)
        {
            // Places the transform at the screen centre, pDistance in front of the camera, facing
            // the same way as the camera.
            pTrans.position = pCamera.ScreenToWorldPoint(new Vector3(pCamera.pixelWidth / 2, pCamera.pixelHeight / 2, pDistance));
            pTrans.rotation = pCamera.transform.rotation;

            float transDistance = Vector3.Distance(pTrans.position, pCamera.transform.position);

            //1\计算出应该设置的高度值
            Vector3 trans_scale_factor = Vector3.one;
            // The visible height at that distance is 2 * tan(fov / 2) * distance, and PI * fov /
            // 360 is half the vertical field of view in radians. Example: 60 degrees, distance 10
            // and ratio 1 give about 11.55. The value is applied as localScale, so it matches the
            // view only for geometry one unit across.
            trans_scale_factor.y = Mathf.Tan(Mathf.PI * pCamera.fieldOfView / 360) * transDistance * 2 * pFillRatio;

            //2\计算出应该设置的额宽度值
            trans_scale_factor.x = trans_scale_factor.y * pCamera.pixelWidth / pCamera.pixelHeight;

            pTrans.localScale = trans_scale_factor;
        }

		/// <summary>
		/// Brings an angle into the range -180 to 180: 540 becomes 180, and -190 becomes 170. Each
		/// loop pass removes one 360-degree turn of excess.
		/// </summary>
		public static float WrapAngle(float pAngle)
		{
			while (pAngle > 180f)
				pAngle -= 360f;
			while (pAngle < -180f)
				pAngle +=  360f;
			return pAngle;
		}
		
		// 符号无关检测
		public static bool IsSameSign(float pF1, float pF2)
		{
			// Zero only matches zero, so (0, 1) is false while (-2, -3) is true.
			return ((pF1 < 0 && pF2 < 0) 
			        || (pF1 > 0 && pF2 > 0) 
			        || (pF1 == 0 && pF2 == 0));
		}
		
		#endregion Implementation
	}
}
