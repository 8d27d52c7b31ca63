/*
 * Holds an Animation and lists of transforms grouped under string keys. Both are set once in the
 * constructor and are read-only from outside afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
    class TallenorRoleIdleAnimTarget
    {
        public TallenorRoleIdleAnimTarget(Animation pTargetAnim, Dictionary<string, List<Transform>> pTargetTransforms)
        {
            TargetAnim = pTargetAnim;
            TargetTransforms = pTargetTransforms;
        }

        public Animation TargetAnim { get; private set; }
        public Dictionary<string, List<Transform>> TargetTransforms { get; private set; }
    }
}
