// Stand-in for a Colorful image effect, with a field and a property to set.
namespace Colorful
{
    public class BrightnessContrastGamma : BaseEffect
    {
        public float Brightness;

        public float Contrast { get; set; }
    }
}
