/*
 * Picks a font size so the text fits the allocated height: after each size allocation or each Text
 * set through this class, a binary search over 15 to 500 measures trial sizes and keeps the last
 * one that fitted, or 15 if none did.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace XUtils.Controls
{
    public class CstmHyperlink : HyperlinkLabel
    {
        void AutoFontSize()
        {
            double min = 15;
            // These two measurements are not used; each still sets FontSize as a side effect.
            TextHeightForFontSize(min);
            double max = 500;
            TextHeightForFontSize(max);
            // Halving the 485-point range stops within 1 point after nine measurements.
            while (max - min > 1)
            {
                double n = (min + max) / 2;
                double nr = TextHeightForFontSize(n);
                if (nr > this.Height) { max = n; } else { min = n; }
            }
            this.FontSize = min;
        }
        double TextHeightForFontSize(double fontSize)
        {
            FontSize = fontSize;
            return OnMeasure(Width, double.PositiveInfinity).Request.Height;
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            AutoFontSize();
        }
        /// <summary>
        /// Because Text is hidden with new, only sets made through this class refit the font.
        /// </summary>
        public new string Text { 
            get => (string)GetValue(Label.TextProperty);
            set { SetValue(Label.TextProperty, value); AutoFontSize(); } 
        }
    }
}
