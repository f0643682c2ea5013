/*
 * Holds a color as hue, saturation and lightness, each scaled to 0 to 1, and converts it to an
 * opaque WPF RGB color. A color can be built from numbers, copied, or parsed from degree and
 * percent text. Variants come from copying and setting L, and UpdateLuminosity does the same with
 * clamping.
 */
using System;
using System.Windows.Media;

namespace VideoOS.Diagnostics.Tool.UI
{
    public class HSLColor
    {
        private double _H = 1.0;
        private double _S = 1.0;
        private double _L = 1.0;

        public HSLColor(double h, double s, double l)
        {
            _H = h;
            _S = s;
            _L = l;
        }

        public HSLColor(string hslString)
        {
            if (!string.IsNullOrEmpty(hslString))
            {
                // Spaces are removed before splitting, so 210, 80, 40 gives hue about 0.583,
                // saturation 0.8 and lightness 0.4. Text that does not parse leaves the 1.0
                // defaults.
                string[] values = hslString.Replace(" ", "").Split(',');

                if (values.Length == 3)
                {
                    if (double.TryParse(values[0], out double hueValue) &&
                        double.TryParse(values[1], out double saturationValue) &&
                        double.TryParse(values[2], out double luminosityValue))
                    {                        
                        _H = hueValue / 360.0;
                        _S = saturationValue / 100.0;
                        _L = luminosityValue / 100.0;
                    }
                }
            }
        }

        public HSLColor(HSLColor hsl)
        {
            _H = hsl.H;
            _S = hsl.S;
            _L = hsl.L;
        }

        /// <summary>
        /// Returns a new color and leaves this one unchanged. The sum is clamped to 0 to 1, so L
        /// 0.9 plus 0.2 gives 1.0.
        /// </summary>
        public HSLColor UpdateLuminosity(double luminosityDiff)
        {
            double newLuminosity = _L + luminosityDiff;

            if (newLuminosity < 0.0)
            {
                newLuminosity = 0.0;
            }

            if (newLuminosity > 1.0)
            {
                newLuminosity = 1.0;
            }

            return new HSLColor(this) { L = newLuminosity };
        }
        public double H
        {
            get
            {
                return _H;
            }
            set
            {
                _H = value;
            }
        }

        public double S
        {
            get
            {
                return _S;
            }
            set
            {
                _S = value;
            }
        }

        public double L
        {
            get
            {
                return _L;
            }
            set
            {
                _L = value;
            }
        }

        public Color ToRGBColor()
        {
            double r = 0.0;
            double g = 0.0;
            double b = 0.0;

            // Zero lightness gives black, and zero saturation gives a gray whose channels all
            // equal L.
            if (_L != 0.0)
            {
                if (_S == 0.0)
                {
                    g = r = b = L;
                }
                else
                {
                    // For H 0, S 1, L 0.5, temp2 is 1.0 and temp1 is 0. Red samples hue 1/3 and
                    // gets 1.0, green gets 0, and blue wraps to 2/3 and gets 0, which gives 255,
                    // 0, 0.
                    double temp2 = GetTemp2(this);
                    double temp1 = 2 * _L - temp2;

                    r = GetColorComponent(temp1, temp2, _H + (1.0 / 3.0));
                    g = GetColorComponent(temp1, temp2, _H);
                    b = GetColorComponent(temp1, temp2, _H - (1.0 / 3.0));
                }
            }

            // Channels are truncated, not rounded, so 0.5 becomes 127.
            return new Color { R = (byte)(255 * r), G = (byte)(255 * g), B = (byte)(255 * b), A = 255 };
        }

        /// <summary>
        /// Follows a piecewise curve over one hue period: it rises from temp1 to temp2 up to 1/6,
        /// stays at temp2 until 1/2, falls back by 2/3, and then stays at temp1.
        /// </summary>
        private static double GetColorComponent(double temp1, double temp2, double temp3)
        {
            temp3 = MoveIntoRange(temp3);
            if (temp3 < 1.0 / 6.0)
            {
                return temp1 + (temp2 - temp1) * 6.0 * temp3;
            }
            else if (temp3 < 0.5)
            {
                return temp2;
            }
            else if (temp3 < 2.0 / 3.0)
            {
                return temp1 + (temp2 - temp1) * ((2.0 / 3.0) - temp3) * 6.0;
            }
            else
            {
                return temp1;
            }
        }
        /// <summary>
        /// One shift is enough for H within 0 to 1, because the one-third offsets keep the value
        /// between -1/3 and 4/3.
        /// </summary>
        private static double MoveIntoRange(double temp3)
        {
            if (temp3 < 0.0)
                temp3 += 1.0;
            else if (temp3 > 1.0)
                temp3 -= 1.0;
            return temp3;
        }

        /// <summary>
        /// Gives the channels' upper bound: L times (1 + S) below half lightness, and L + S - L*S
        /// otherwise.
        /// </summary>
        private static double GetTemp2(HSLColor hslColor)
        {
            double temp2;
            if (hslColor.L < 0.5)
            {
                temp2 = hslColor.L * (1.0 + hslColor.S);
            }
            else
            {
                temp2 = hslColor.L + hslColor.S - (hslColor.L * hslColor.S);
            }

            return temp2;
        }
    }
}
