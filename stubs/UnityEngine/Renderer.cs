// Stand-in for Unity engine: only the members this game calls.
namespace UnityEngine
{
    // Nothing is drawn. Materials are kept per renderer: a renderer that reads `material` or
    // `materials` first gets its own copies of the materials it was made with (a clone made by
    // Instantiate therefore gets its own copies too; the owner is kept by instance id).
    public class Renderer : Component
    {
        private bool mEnabled = true;
        private Material[] mMaterials;
        private int mMaterialsOwnerId;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        public Material material
        {
            get
            {
                Material[] mats = OwnMaterials();
                return mats.Length > 0 ? mats[0] : null;
            }
            set
            {
                Material[] mats = OwnMaterials();
                if (mats.Length == 0) mats = mMaterials = new Material[1];
                mats[0] = value;
            }
        }

        public Material[] materials
        {
            get { return (Material[])OwnMaterials().Clone(); }
            set
            {
                mMaterials = value == null ? new Material[0] : (Material[])value.Clone();
                mMaterialsOwnerId = GetInstanceID();
            }
        }

        private Material[] OwnMaterials()
        {
            if (mMaterials == null)
            {
                // A renderer always has a material in a scene: a blank one.
                mMaterials = new Material[] { new Material(Shader.Find("Standard")) };
                mMaterialsOwnerId = GetInstanceID();
            }
            else if (mMaterialsOwnerId != GetInstanceID())
            {
                Material[] copies = new Material[mMaterials.Length];
                for (int i = 0; i < copies.Length; i++)
                {
                    if (mMaterials[i] != null)
                    {
                        copies[i] = new Material(mMaterials[i]);
                        copies[i].name = mMaterials[i].name + " (Instance)";
                    }
                }
                mMaterials = copies;
                mMaterialsOwnerId = GetInstanceID();
            }
            return mMaterials;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones { get; set; } = new Transform[0];
        public Mesh sharedMesh { get; set; }
        public bool updateWhenOffscreen { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public int sortingOrder { get; set; }
        public Sprite sprite { get; set; }
    }
}
