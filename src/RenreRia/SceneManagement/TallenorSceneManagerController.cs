/*
 * Declares what a scene controller exposes: lifecycle callbacks that each take a
 * TallenorSceneManagerBase, seven gesture recognizers, three root transforms and the main camera.
 * It also exposes three readiness checks and a settable music switch. A flags enum names the
 * gestures.
 */
using System;
using UnityEngine;

namespace RenreRia.SceneManagement
{
    [Flags]
    public enum TallenorGestureType
    {
        None = 0,

        Tap = 1,
        Drag = 2,
        Pinch = 4,
        Swipe = 8,
        /// <summary>
        /// Down is 22 (16 + 4 + 2), so it contains the TwoFingerDrag, Pinch and Drag bits, and a
        /// mask test for Pinch also matches Down.
        /// </summary>
        Down = 16 | 4 | 2,
        /// <summary>
        /// Up is 50 (32 + 16 + 2), so it overlaps Down in the 16 and 2 bits.
        /// </summary>
        Up = 32 | 16 | 2,
        TwoFingerDrag = 16
    }

    public interface ITallenorSceneManagerController
    {
        //life cycle
        void OnSceneWillEnter(TallenorSceneManagerBase pSceneManager);
        void OnSceneDidEnter(TallenorSceneManagerBase pSceneManager);
        void OnSceneWillExit(TallenorSceneManagerBase pSceneManager);
        void OnSceneDidExit(TallenorSceneManagerBase pSceneManager);
        void OnSceneCleanEnd(TallenorSceneManagerBase pSceneManager);

        //gesture
        TapRecognizer GestureTapRecognizer { get; }
        DragRecognizer GestureDragRecognizer { get; } 
        PinchRecognizer GesturePinchRecognizer { get; }
        SwipeRecognizer GestureSwipeRecognizer { get; }
        /// <summary>
        /// The two-finger drag uses the same DragRecognizer type as the one-finger drag.
        /// </summary>
        DragRecognizer GestureTwoFingerDragRecognizer { get; }
        FingerDownDetector GestureFingerDownRecognizer { get; }
        FingerUpDetector GestureFingerUpRecognizer { get; }

        //transform
        Transform SceneContentRootTrans { get; }
        Transform SceneBackgroundRootTrans { get; }
        Transform SceneUIRootTrans { get; }

        //camera
        Camera SceneMainCamera { get; }

        //check
        bool IsReadyForSceneInit { get; }
        bool IsReadyForScenePlay { get; }
        bool IsReadyForSceneExit { get; }
		
		//music
        bool MusicIsOn { get; set; }
    }
}
