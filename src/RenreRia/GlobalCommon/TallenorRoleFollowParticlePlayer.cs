/*
 * Moves its own GameObject each frame to the average position of the listed role pivots, with the
 * height replaced by emittPosY, so effects spawned as its children appear centred above the roles.
 * PlayParticleEffect is meant for animation events: it instantiates one randomly chosen prefab
 * under this object and plays every particle system inside it. StopParticleEffect destroys the
 * tracked effect, and OnDestroy calls it as well.
 */
using UnityEngine;
using RenreRia.GlobalCommon;

namespace RenreRia.GlobalCommon
{
    /// <summary>
    /// This script is used to the user role to send the decorated particle effect.
    /// </summary>
    [AddComponentMenu("RenreRia/Global Common/Common/Role Follow Particle Player")]
    public class TallenorRoleFollowParticlePlayer : MonoBehaviour
    {
        #region Unity Properties
        //理想情况下应该使用UnityEngine.Transform[]传入一群Role Pivot Transform，等动画需要播放这个脚本时，动态的计算出他们的中心位置，计算的时候排除那些没有播放动画而没有移动的role。
        public Transform[] rolePivotTranses;
        //发射点位置高度：屏幕高度，在Inspector设置
        public float emittPosY;
        //列出这个动画中的粒子动画对象
        public GameObject[] particleEffectPrefabObjects;
        #endregion

        #region Fields
        private GameObject mCurrPlayingParticleEffectObject = null;
        #endregion

        #region MonoBehaviour
        // Use this for destroy.
        void OnDestroy()
        {
            StopParticleEffect();
        }

        // Frame update method.
        void Update()
        {
            if (rolePivotTranses == null)
            {
                return;
            }
            if (rolePivotTranses.Length <= 0) 
            {
                return;
            }

            // Averages all pivots; for example, pivots at x=0 and x=4 put the emitter at x=2. The
            // y value is then overwritten with emittPosY, so pivot heights have no effect.
            Vector3 vecRolePosition = Vector3.zero;
            foreach (var role in rolePivotTranses)
            {
                vecRolePosition += role.position;
            }
            vecRolePosition /= (float)rolePivotTranses.Length;
            vecRolePosition.y = emittPosY;
            transform.position = vecRolePosition;
        }
        #endregion

        #region Methods
        // Called from AnimationEvent receiver delegate.
        public void PlayParticleEffect()
        {
            if (particleEffectPrefabObjects == null)
            {
                return;
            }
            if (particleEffectPrefabObjects.Length <= 0)
            {
                return;
            }

            //随机选择其中一个特效：
               int randOfParticlePrefabObjects = Random.Range(0,particleEffectPrefabObjects.Length);
               // With int bounds, Random.Range excludes the upper bound, so the index runs from 0
               // to Length-1 and every prefab can be chosen.
               mCurrPlayingParticleEffectObject = TallenorGlobalDefs.AddChild(gameObject,particleEffectPrefabObjects[randOfParticlePrefabObjects]);
            
            if (mCurrPlayingParticleEffectObject == null)
            {
                return;
            }
                

             // Plays every particle system in the spawned hierarchy, nested ones included.
             ParticleSystem[] particleSystems = mCurrPlayingParticleEffectObject.GetComponentsInChildren<ParticleSystem>();
             if (particleSystems == null)
             {
                 return;
             }
             foreach (var particleSystem in particleSystems)
             {
                 particleSystem.Play();
             }
        }

        // Called from AnimationEvent receiver delegate.
        public void StopParticleEffect()
        {
            if (mCurrPlayingParticleEffectObject == null)
            {
                return;
            }
            // Clearing the field after Destroy lets a later stop call return early.
            Destroy(mCurrPlayingParticleEffectObject);
            mCurrPlayingParticleEffectObject = null;
        }
        #endregion
    }
}
