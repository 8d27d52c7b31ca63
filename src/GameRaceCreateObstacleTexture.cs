using UnityEngine;

public class GameRaceCreateObstacleTexture : MonoBehaviour {
    public Material[] mMaterials;
    // Use this for initialization
    void Start()
    {
        // Picks one material with equal chance for every entry.
        int randomIndex=Random.Range(0,mMaterials.Length);
        Renderer renderer=this.GetComponent<Renderer>();
        renderer.material = mMaterials[randomIndex];
    }

    // Update is called once per frame
    void Update()
    {

    }
}
