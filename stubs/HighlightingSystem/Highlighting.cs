// Stand-in for the HighlightingSystem plugin (outline highlighting of objects). Nothing is drawn: the
// components keep the highlight mode and settings the program asks for.
using UnityEngine;

namespace HighlightingSystem
{
    public class Highlighter : MonoBehaviour
    {
        public bool flashing { get; private set; }
        public Color flashingColorMin { get; private set; }
        public Color flashingColorMax { get; private set; }
        public float flashingFrequency { get; private set; }
        public bool constantly { get; private set; }
        public Color constantColor { get; private set; }

        public void FlashingOn(Color color1, Color color2, float freq)
        {
            flashing = true;
            flashingColorMin = color1;
            flashingColorMax = color2;
            flashingFrequency = freq;
        }

        public void FlashingOff()
        {
            flashing = false;
        }

        /// <summary>Constant highlight at full strength at once, without fading in.</summary>
        public void ConstantOnImmediate(Color color)
        {
            constantly = true;
            constantColor = color;
        }
    }

    /// <summary>Camera component that would render the highlights.</summary>
    public class HighlightingRenderer : MonoBehaviour
    {
        public int downsampleFactor { get; private set; }
        public int iterations { get; private set; }
        public float blurMinSpread { get; private set; }
        public float blurSpread { get; private set; }
        public float blurIntensity { get; private set; }

        public void SetPresetSettings(int downsampleFactor, int iterations, float blurMinSpread, float blurSpread, float blurIntensity)
        {
            this.downsampleFactor = downsampleFactor;
            this.iterations = iterations;
            this.blurMinSpread = blurMinSpread;
            this.blurSpread = blurSpread;
            this.blurIntensity = blurIntensity;
        }
    }
}
