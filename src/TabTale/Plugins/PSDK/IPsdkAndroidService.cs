/*
 * Single method handing out an AndroidJavaObject, Unity's handle to a Java object.
 */
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    public interface IPsdkAndroidService
    {
        AndroidJavaObject GetUnityJavaObject();
    }
}
