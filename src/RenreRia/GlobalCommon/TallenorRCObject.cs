/*
 * Wraps one object with a counter that holders raise with Reference and lower with Unreference,
 * and hasReferences tells whether any holder remains. The class never releases the object itself,
 * so the owner decides what happens at zero.
 */
using UnityEngine;

namespace RenreRia.GlobalCommon
{
    /// <summary>
    /// Tallenor reference count object.
    /// </summary>
    public class TallenorRCObject<T>
    {
        private T mObjEnerty = default(T);
        private int mRefCount = 0;

        public TallenorRCObject(T pObj)
        {
            mObjEnerty = pObj;
            mRefCount = 0;
        }

        #region Property
        public T ObjectEnerty
        {
            get
            {
                return mObjEnerty;
            }
        }

        public bool hasReferences
        {
            get
            {
                return mRefCount > 0;
            }
        }

        public int ReferenceCount
        {
            get
            {
                return mRefCount;
            }
        }
        #endregion

        #region Methods
        public void Reference()
        {
            ++mRefCount;
        }

        public void Unreference()
        {
            // The count never drops below zero, so an extra Unreference is ignored.
            if (mRefCount > 0)
            {
                --mRefCount;
            }
        }
        #endregion
    }
}
