using UnityEngine;

namespace RenreRia.DressOrganization
{
    /// <summary>
    /// The sparkle shown on a dress item when it is put on: its particle system, placed under the
    /// item's SkinnedMeshRenderer, emits a number of particles proportional to the item's bones
    /// (a random ratio between emitCountRatioMin and emitCountRatioMax), then the effect removes
    /// itself, or starts again when it is looped.
    /// </summary>
    [AddComponentMenu("RenreRia/Dress Organization/Skinned Mesh Particle Effect")]
    public class TallenorSkinnedMeshParticleEffect : MonoBehaviour
    {
        public bool isLooped = false;
        public float emitCountRatioMin = 0.5f;
        public float emitCountRatioMax = 1.0f;

        private ParticleSystem mParticleSystem;
        private int mEmitCount;

        void Start()
        {
            mParticleSystem = GetComponent<ParticleSystem>();
            if (mParticleSystem == null)
            {
                Destroy(gameObject);
                return;
            }
            SkinnedMeshRenderer targetRenderer = GetComponentInParent<SkinnedMeshRenderer>();
            int boneCount = (targetRenderer != null && targetRenderer.bones != null) ? targetRenderer.bones.Length : 1;
            mEmitCount = Mathf.Max(1, Mathf.CeilToInt(UnityEngine.Random.Range(emitCountRatioMin, emitCountRatioMax) * Mathf.Max(boneCount, 1)));
            mParticleSystem.loop = isLooped;
            mParticleSystem.Play();
        }

        void Update()
        {
            if (mParticleSystem == null)
            {
                return;
            }
            // 发射数量达到后停止发射，已发射的粒子自然消失
            if (mParticleSystem.isPlaying && mParticleSystem.particleCount >= mEmitCount)
            {
                mParticleSystem.Stop();
            }
            if (!mParticleSystem.IsAlive())
            {
                if (isLooped)
                {
                    mParticleSystem.Play();
                }
                else
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
