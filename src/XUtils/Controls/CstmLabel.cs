/*
 * Picks a font size so the label's text fits its allocated height, after each size allocation and
 * each Text set through this class; the search between 15 and 500 sets FontSize to each trial
 * size, measures at the current width with unbounded height, and ends on the largest tried size
 * that fits, or 15.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace XUtils.Controls
{
    public class CstmLabel : Label
    {
        void AutoFontSize()
        {
            double min = 15;
            TextHeightForFontSize(min);
            double max = 500;
            TextHeightForFontSize(max);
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
        public new string Text { 
            get => (string)GetValue(Label.TextProperty);
            set { SetValue(Label.TextProperty, value); AutoFontSize(); } 
        }
    }
}
