// Stands in for the Unity engine's UI Image: holds its fill amount.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        float m_Fill = 1f;

        public float fillAmount { get => m_Fill; set => m_Fill = Mathf.Clamp01(value); }
    }
}
