/// <summary>
/// Keeps the first AudioSources object alive across scene loads and destroys any later duplicate,
/// so one instance persists.
/// </summary>
[UnityEngine.DisallowMultipleComponent]
public class AudioSources : UnityEngine.MonoBehaviour {
    public static AudioSources audioSourcesInstance;
    private void Awake() {
        if (audioSourcesInstance == null) {
            audioSourcesInstance = this;
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
        }
        else {
            Destroy(gameObject);
        }
    }
}
