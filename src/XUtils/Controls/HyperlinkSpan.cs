/*
 * Defines a span and a label that draw underlined blue text and, when tapped, open their Url
 * through the MAUI Launcher; a tap does nothing while Url is null.
 */
using Microsoft.Maui.ApplicationModel;
using System;

namespace XUtils.Controls
{
    public class HyperlinkSpan : Span
    {
        public static readonly BindableProperty UrlProperty = BindableProperty.Create("Url", typeof(string), typeof(HyperlinkSpan), null, BindingMode.OneWay);

        public string? Url { get => (string?)GetValue(UrlProperty);  set => SetValue(UrlProperty, value); }
        public HyperlinkSpan()
        {
            this.TextDecorations = TextDecorations.Underline;
            TextColor = Colors.Blue;
            // Each instance registers its own tap recognizer, whose command reads Url at tap time,
            // so a Url set or bound after construction still takes effect.
            this.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(
                    async () => { if (this.Url != null) await Launcher.OpenAsync(this.Url); })
            });
        }
    }

    public class HyperlinkLabel : Label
    {
        public static readonly BindableProperty UrlProperty = BindableProperty.Create("Url", typeof(string), typeof(HyperlinkSpan), null, BindingMode.OneWay);

        public string? Url { get => (string?)GetValue(UrlProperty); set => SetValue(UrlProperty, value); }
        public HyperlinkLabel()
        {
            this.TextDecorations = TextDecorations.Underline;
            // This sets the same look and tap behavior as the span, but for a whole label rather
            // than a span inside formatted text.
            TextColor = Colors.Blue;
            this.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(
                    async () => { if (this.Url != null) await Launcher.OpenAsync(this.Url); })
            });
        }
    }

}
