// Stand-in for Umeng SDK: only the members this game calls.
using System.Runtime.CompilerServices;

// src/Umeng/JSONObject.cs overrides JSONNode's internal ToString(string, string).
[assembly: InternalsVisibleTo("Game")]
