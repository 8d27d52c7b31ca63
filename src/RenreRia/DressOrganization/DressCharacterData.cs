/*
 * Keeps the working state of one character being dressed. The constructor makes sure the character
 * has an idle animation player and, when a shadow prefab is given, spawns a shadow under the
 * character and ties it to a named root bone. All item maps start empty, and the skin starts as
 * the asset manager's default skin item. Reading that default makes the asset manager build its
 * pack data relationships on first use.
 */
using System.Collections.Generic;
using UnityEngine;
using RenreRia.GlobalCommon;

namespace RenreRia.DressOrganization
{
    /// <summary>
    /// What the dress controller keeps for one dressed character: its idle animation player, its
    /// shadow, the worn items with their renderers, the items waiting to be put on or taken off,
    /// and its skin (the catalogue's default skin at first).
    /// </summary>
    public class DressCharacterData
    {
        public TallenorRoleIdleAnimationPlayer characterAnimPlayer;
        public TallenorSceneObjectShadow characterShadow;
        public Dictionary<string, TallenorDressStyleCategoryItemData> currStyleItemDatas;
        public Dictionary<string, TallenorOneToNObjectHolder<string>> currMainAdditionalItemMaps;
        public TallenorDressSkinCategoryItemData currSkinItemData;
        public Dictionary<string, TallenorDressStyleCategoryItemData> willAddedStyleItemDatas;
        public Dictionary<string, TallenorDressStyleCategoryItemData> willRemovedStyleItemDatas;
        public TallenorDressSkinCategoryItemData willSwitchedSkinItemData;
        public Dictionary<string, TallenorDressStyleCategoryItemData> willSwitchedSkinStyleItemDatas;
        public Dictionary<string, SkinnedMeshRenderer> dressedSytleItemLinkedRenderers;

        /// <summary>
        /// pShadowObjectPrefab may be null, and then characterShadow stays null, so any caller must
        /// check it. A null or empty pRootBoneName leaves the shadow with no root to follow.
        /// </summary>
        public DressCharacterData(Transform pCharacterTrans, string pRootBoneName, GameObject pShadowObjectPrefab)
        {
            // 动画播放器：场景中的角色自带，复制出来的角色在这里添加
            characterAnimPlayer = pCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
            if (characterAnimPlayer == null)
            {
                characterAnimPlayer = pCharacterTrans.gameObject.AddComponent<TallenorRoleIdleAnimationPlayer>();
            }

            // 影子：跟随根骨骼，穿戴完成后才显示
            characterShadow = null;
            if (pShadowObjectPrefab != null)
            {
                GameObject shadowObject = Object.Instantiate(pShadowObjectPrefab);
                // Assigning parent this way keeps the world transform. The next two lines then
                // reset the local position and rotation, so the shadow starts exactly at the
                // character's origin.
                shadowObject.transform.parent = pCharacterTrans;
                shadowObject.transform.localPosition = Vector3.zero;
                shadowObject.transform.localRotation = Quaternion.identity;
                characterShadow = shadowObject.GetComponent<TallenorSceneObjectShadow>();
                // The prefab may not carry the shadow component. It is added here, so once a
                // prefab is given characterShadow is never null.
                if (characterShadow == null)
                {
                    characterShadow = shadowObject.AddComponent<TallenorSceneObjectShadow>();
                }
                characterShadow.followingRootTrans = FindBone(pCharacterTrans, pRootBoneName);
                if (characterShadow.GetComponent<Renderer>() != null)
                {
                    characterShadow.GetComponent<Renderer>().enabled = false;
                }
            }

            currStyleItemDatas = new Dictionary<string, TallenorDressStyleCategoryItemData>();
            currMainAdditionalItemMaps = new Dictionary<string, TallenorOneToNObjectHolder<string>>();
            // The asset manager builds its relationships here if it has not done so yet. The value
            // is null when the catalogue holds no skin items.
            currSkinItemData = TallenorDressAssetManager.SharedManager.DefaultSkinItemData;
            willAddedStyleItemDatas = new Dictionary<string, TallenorDressStyleCategoryItemData>();
            willRemovedStyleItemDatas = new Dictionary<string, TallenorDressStyleCategoryItemData>();
            // Null at the start because no skin switch is pending; currSkinItemData alone holds
            // the skin.
            willSwitchedSkinItemData = null;
            willSwitchedSkinStyleItemDatas = new Dictionary<string, TallenorDressStyleCategoryItemData>();
            dressedSytleItemLinkedRenderers = new Dictionary<string, SkinnedMeshRenderer>();
        }

        /// <summary>
        /// Searches the character itself and its active descendants, in GetComponentsInChildren
        /// order, and returns the first name match. If two bones share the name, the one met first
        /// in that walk wins. Returns null when nothing matches.
        /// </summary>
        private static Transform FindBone(Transform pCharacterTrans, string pBoneName)
        {
            if (string.IsNullOrEmpty(pBoneName))
            {
                return null;
            }
            foreach (Transform childTrans in pCharacterTrans.GetComponentsInChildren<Transform>())
            {
                if (childTrans.name == pBoneName)
                {
                    return childTrans;
                }
            }
            return null;
        }
    }
}
