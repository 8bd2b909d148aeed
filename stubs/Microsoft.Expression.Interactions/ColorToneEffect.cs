// Stands in for the Blend SDK's Microsoft.Expression.Media.Effects.ColorToneEffect (a tinting pixel shader): its values are held, no shader is drawn.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Microsoft.Expression.Media.Effects
{
    public sealed class ColorToneEffect : ShaderEffect
    {
        /// <summary>
        /// Plain PropertyMetadata with no PixelShaderConstantCallback: in the Blend effect each of
        /// these values feeds a shader register, but in this stub a change is only stored.
        /// </summary>
        public static readonly DependencyProperty DarkColorProperty =
            DependencyProperty.Register("DarkColor", typeof(Color), typeof(ColorToneEffect), new PropertyMetadata(Color.FromArgb(255, 51, 128, 0)));

        public static readonly DependencyProperty LightColorProperty =
            DependencyProperty.Register("LightColor", typeof(Color), typeof(ColorToneEffect), new PropertyMetadata(Color.FromArgb(255, 255, 229, 0)));

        public static readonly DependencyProperty DesaturationProperty =
            DependencyProperty.Register("Desaturation", typeof(double), typeof(ColorToneEffect), new PropertyMetadata(0.5));

        public static readonly DependencyProperty ToneAmountProperty =
            DependencyProperty.Register("ToneAmount", typeof(double), typeof(ColorToneEffect), new PropertyMetadata(0.5));

        public Color DarkColor { get { return (Color)GetValue(DarkColorProperty); } set { SetValue(DarkColorProperty, value); } }

        public Color LightColor { get { return (Color)GetValue(LightColorProperty); } set { SetValue(LightColorProperty, value); } }

        public double Desaturation { get { return (double)GetValue(DesaturationProperty); } set { SetValue(DesaturationProperty, value); } }

        public double ToneAmount { get { return (double)GetValue(ToneAmountProperty); } set { SetValue(ToneAmountProperty, value); } }
    }
}
