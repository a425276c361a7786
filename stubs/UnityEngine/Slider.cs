// Stands in for the Unity engine's UI Slider: holds its value (0 to 1).
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        float m_Value;

        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }
}
