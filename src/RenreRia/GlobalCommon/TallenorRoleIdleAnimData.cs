/*
 * Holds what an idle animation of a role plays: its name, an optional sound (resource name and
 * loop flag) and optional extra contents. Each value is set once in a constructor and then only
 * read.
 */
using UnityEngine;
using System.Collections.Generic;
using RenreRia.GlobalCommon;

namespace RenreRia.GlobalCommon
{
    public class TallenorRoleIdleAnimAudioData
    {
        /// <summary>
        /// The sound plays once unless pIsLoop is passed as true.
        /// </summary>
        public TallenorRoleIdleAnimAudioData(string pResName, bool pIsLoop = false)
        {
            AudioResourceName = pResName;
            AudioIsLoop = pIsLoop;
        }

        public string AudioResourceName { get; private set; }
        public bool AudioIsLoop { get; private set; }
    }

    /// <summary>
    /// Tallenor role idle animation player data.
    /// </summary>
    public class TallenorRoleIdleAnimData
    {
        /// <summary>
        /// Audio data and append contents stay null when the animation has none, so readers must
        /// check both.
        /// </summary>
        public TallenorRoleIdleAnimData(string pAnimName,TallenorRoleIdleAnimAudioData pAnimAudioData = null,List<TallenorRoleIdleAnimAppendContentData> pAppendContents = null)
        {
            AnimName = pAnimName;
            AnimAudioData = pAnimAudioData;
            AppendContents = pAppendContents;
        }

        public string AnimName { get; private set; }
        public TallenorRoleIdleAnimAudioData AnimAudioData { get; private set; }
        public List<TallenorRoleIdleAnimAppendContentData> AppendContents { get; private set; }
    }

}
