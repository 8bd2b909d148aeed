using System;
using System.Windows.Media;
namespace Infragistics.Models.PropertyEditor.EditControls.ColorPicker {
/// <summary>
/// Color as hue in degrees (0 to 360), saturation and brightness as percentages (0 to 100), plus
/// the alpha byte, each rounded to two decimals.
/// </summary>
public struct HSB
{
#region Non-data members.
private double _h;
private double _s;
private double _b;
private byte _alpha;
/// <summary>
/// Initializes a new instance of the <see cref="HSB"/> class.
/// </summary>
/// <param name="c">The color.</param>
HSB(System.Windows.Media.Color c)
    : this(0.0, 0.0, 0.0, 0)
{
_alpha = c.A;
double r = (double)c.R / 255;
double b = (double)c.B / 255;
double g = (double)c.G / 255;
double max = Math.Max(r, Math.Max(g, b));
double min = Math.Min(r, Math.Min(g, b));
double d = max - min;
// Brightness is the largest channel, and saturation is the channel spread relative to it.
_b = max;
// Determine hue
if (d == 0)
{
// When all channels are equal the color is a grey, so hue and saturation are zero.
_h = 0.0;
_s = 0.0;
}
else
{
// Determine saturation
_s = d / max;
// Each offset grows with that channel's distance from the max, so their differences give the hue
// fraction. For pure green (0,1,0): r1 = b1 = 0.6667, g1 = 0.5, so hue = 1/3, which is 120°.
double r1 = ((max - r) / 6 + d / 2) / d;
double g1 = ((max - g) / 6 + d / 2) / d;
double b1 = ((max - b) / 6 + d / 2) / d;
if (r == max)
{
_h = b1 - g1;
}
else if (g == max)
{
_h = (1.0 / 3) + r1 - b1;
}
else if (b == max)
{
_h = (2.0 / 3) + g1 - r1;
}
// Wraps the hue into 0..1. For (1, 0, 0.5): g1 = 0.6667, b1 = 0.5833, hue = -0.0833, which wraps
// to 0.9167, or 330°.
if (_h < 0) { _h += 1; }
if (_h > 1) { _h -= 1; }
}
_h *= 360.0; // normalize value between 0 & 360
_b *= 100.0; // normalize value between 0 & 100
_s *= 100.0; // normalize value between 0 & 100
// Round these values to some decimal place
_h = Math.Round(_h, 2);
_b = Math.Round(_b, 2);
_s = Math.Round(_s, 2);
}
/// <summary>
/// Initializes a new instance of the <see cref="HSB"/> class.
/// </summary>
/// <param name="hue">The hue.</param>
/// <param name="saturation">The saturation.</param>
/// <param name="lightness">The lightness.</param>
/// <param name="alpha">The alpha.</param>
HSB(double hue, double saturation, double lightness, byte alpha)
{
// Round these values to some decimal place
_h = Math.Round(hue, 2);
_s = Math.Round(saturation, 2);
_b = Math.Round(lightness, 2);
_alpha = alpha;
} 
/// <summary>
/// Gets or sets the alpha.
/// </summary>
public byte Alpha
{
get { return _alpha; }
set { _alpha = value; }
}
/// <summary>
/// Gets or sets the H.
/// </summary>
public double H
{
get { return _h; }
set { _h = value; }
}
/// <summary>
/// Gets or sets the S.
/// </summary>
public double S
{
get { return _s; }
set { _s = value; }
}
/// <summary>
/// Gets or sets the B.
/// </summary>
public double B
{
get { return _b; }
set { _b = value; }
}
/// <summary>
/// Converts color to HSB.
/// </summary>
/// <param name="color">The color.</param>
/// <returns>HSB instance.</returns>
public static HSB FromColor(System.Windows.Media.Color color)
{
return new HSB(color);
}
/// <summary>
/// Converts the HSB instance to Color instance.
/// </summary>
/// <returns>A Color instance.</returns>
public System.Windows.Media.Color ToColor()
{
double H = _h / 360.0;
double S = _s / 100.0;
double B = _b / 100.0;
if (S == 0)
{
// Grey: every channel is brightness times 255, truncated by the byte cast rather than rounded.
return System.Windows.Media.Color.FromArgb(_alpha, (byte)(B * 255),(byte)(B * 255),(byte)(B * 255));
}
// Find out which "sector" H resides in (an integer between 0 and 5).
double h6 = H * 6;
// A hue of exactly 360° gives sector 6, which no case handles and would leave the color black, so
// it is mapped to 0.
if (h6 == 6)
{
h6 = 0;
}
int sector = (int)Math.Floor(h6);
// For H = 30°, S = 100, B = 100: h6 = 0.5, sector 0, b1 = 0 and b3 = 0.5, giving red 255, green
// 127 (127.5 truncated), blue 0.
double b1 = B * (1 - S);
double b2 = B * (1 - S * (h6 - sector));
double b3 = B * (1 - S * (1 - (h6 - sector)));
double redBuffer = 0.0;
double greenBuffer = 0.0;
double blueBuffer = 0.0;
Color val;
switch (sector)
{
case 0:
redBuffer = B;
greenBuffer = b3;
blueBuffer = b1;
break;
case 1:
redBuffer = b2;
greenBuffer = B;
blueBuffer = b1;
break;
case 2:
redBuffer = b1;
greenBuffer = B;
blueBuffer = b3;
break;
case 3:
redBuffer = b1;
greenBuffer = b2;
blueBuffer = B;
break;
case 4:
redBuffer = b3;
greenBuffer = b1;
blueBuffer = B;
break;
case 5:
redBuffer = B;
greenBuffer = b1;
blueBuffer = b2;
break;
}
val = System.Windows.Media.Color.FromArgb(this.Alpha, (byte)(255.0 * redBuffer), (byte)(255.0 * greenBuffer), (byte)(255.0 * blueBuffer));
return val;
}
#endregion //Non-data members
}
}
