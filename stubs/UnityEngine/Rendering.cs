// Stand-in for the Unity engine: cameras, renderers and materials. Nothing is drawn; a camera
// "renders" each frame by making its target texture active while its object's OnPostRender runs.
namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Camera : Behaviour
    {
        [SerializeField] RenderTexture m_TargetTexture;

        public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class MeshRenderer : Renderer
    {
    }
}
