/*
 * Converts a bool into an outer-glow bitmap effect for WPF bindings. True gives a green glow of
 * size 6, while false, null or any non-bool value gives a transparent glow of size 0. A new effect
 * is created on every call, and ConvertBack throws NotSupportedException, so the binding must be
 * one-way.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Resources;
using System.Windows;
using System.Windows.Markup;
using System.Globalization;

namespace DorsaRel.Converters
{
    public sealed class BooleanToBitmap : IValueConverter
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isChecked = false;

            if (value is bool)
            {
                isChecked = (bool)value;
            }
            else if (value is bool?)
            {
                bool? temp = (bool?)value;
                isChecked = (temp.HasValue) ? temp.Value : false;
            }

            OuterGlowBitmapEffect outerGlow = new OuterGlowBitmapEffect()
            {
                GlowColor = (Color)ColorConverter.ConvertFromString("Green"),
                GlowSize = 6
            };

            if (isChecked)
            {
                return outerGlow;
            }
            else
            {
                // The false case still returns an effect, with no colour and no size, so the
                // target always receives an OuterGlowBitmapEffect.
                outerGlow.GlowColor = Colors.Transparent;
                outerGlow.GlowSize = 0;
                return outerGlow;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
