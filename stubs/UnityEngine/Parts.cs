// The Unity engine stand-in: UI and renderer parts that hold what is set on them.
namespace UnityEngine
{
    public class LineRenderer : Behaviour
    {
        private Vector3[] positions_ = new Vector3[0];

        public void SetVertexCount(int count) => positions_ = new Vector3[count];
        public void SetPosition(int index, Vector3 position) => positions_[index] = position;
    }

    public class ParticleSystem : Component { }

    public class SkinnedMeshRenderer : Component { }

    public class Animator : Behaviour
    {
        // The host's own: the last trigger set.
        public string lastTrigger;

        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class SerializeField : System.Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }

    // A clicked button calls what the scene set on it.
    public class Button : Behaviour
    {
        public System.Action onClick;
    }
}
