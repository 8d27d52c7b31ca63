/*
 * Keeps this object following a root transform's x and z while it holds its own height, using an
 * offset captured at Start. Update applies that offset while NeedUpdate is true, and IsTiptoe
 * shifts the height.
 */
using UnityEngine;


namespace RenreRia.GlobalCommon
{
    [AddComponentMenu("RenreRia/Global Common/Common/Scene UnityEngine.Object Shadow")]
    public class TallenorSceneObjectShadow : MonoBehaviour
    {
        private Vector3 mShadowOffsetPos;

        public Transform followingRootTrans;

        private bool mNeedUpdate = true;
        public bool NeedUpdate
        {
            get { return mNeedUpdate; }
            set { mNeedUpdate = value; }
        }

        void Start()
        {
            if (followingRootTrans != null)
            {
                // The offset is measured between local positions at Start. With no root it stays
                // zero, so a root assigned later is followed with no offset.
                mShadowOffsetPos = transform.localPosition - followingRootTrans.localPosition;
            }

            transform.localScale = Vector3.one;
        }

        // Update is called once per frame
        void Update()
        {
            if (mNeedUpdate && followingRootTrans != null)
            {
                var followingRootPos = followingRootTrans.localPosition + mShadowOffsetPos;
                if (followingRootPos.y != transform.localPosition.y)
                {
                    // The height always stays this object's own, so only x and z track the root
                    // plus the offset.
                    followingRootPos.y = transform.localPosition.y;
                }
                transform.localPosition = followingRootPos;
            }
        }

        public float tiptoeHeight = -0.24f;
        private bool mIsTiptoe;
        public bool IsTiptoe
        {
            set
            {
                // Setting true and then false with the default -0.24 lowers y by 0.24 and then
                // restores it. A repeated equal value returns early, so shifts never stack.
                if (mIsTiptoe == value)
                {
                    return;
                }
                mIsTiptoe = value;
                var pos = transform.localPosition;
                if (mIsTiptoe)
                {
                    pos.y += tiptoeHeight;
                    mShadowOffsetPos.y += tiptoeHeight;
                }
                else
                {
                    pos.y -= tiptoeHeight;
                    mShadowOffsetPos.y -= tiptoeHeight;
                }
                transform.localPosition = pos;
            }
        }
    }
}
