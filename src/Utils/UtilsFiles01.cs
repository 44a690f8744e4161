/*
 * Splits strings of the form "text [Key=Value][Key=Value]" into a text part and bracketed
 * parameters, and turns them into a display summary or MAUI views. GetTextAndPrms does the split
 * at the first '['. FileNameToNiceText, CreateLabel and CreateImage each scan the parameter part
 * with the shared pair regex and pick out only the keys they know. GetHashKeySpaceValue separately
 * parses "#key value" lines. The regexes and the color converter are static and shared by every
 * call.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics.Converters;
using Microsoft.Maui.Storage;
using System;
using System.Text.RegularExpressions;


namespace Utils
{
    internal class UtilsFiles01
    {

        /// <summary>
        /// Matches '#', a key of non-whitespace characters, one whitespace character, then the rest
        /// (spaces and newlines included) as value; "#Title My game" gives key "Title" and value
        /// "My game". The pattern is not anchored, so it can match anywhere in the string.
        /// </summary>
        public static Regex regexHashItemSpaceItem = new Regex(@"[#](?<key>\S+)[\s](?<value>[\S\s]+)");
        /// <summary>
        /// Matches one bracketed pair such as "[Ver=1.2]" giving key "Ver" and value "1.2"; a key
        /// cannot contain '=' and a value cannot contain ']'.
        /// </summary>
        public static Regex regexPairItemEqualItem = new Regex(@"[\[](?<key>[^=]+)[=](?<value>[^\]]+)[\]]");
        /// <summary>
        /// Matches "x1,y1-x2,y2;text", for example "10,20-30,40;Hello", into four numbers and the
        /// trailing text.
        /// </summary>
        public static Regex regexRectAndText = new Regex(@"(?<val1>[0-9]+)[,](?<val2>[0-9]+)[-](?<val3>[0-9]+)[,](?<val4>[0-9]+)[;](?<valStr>[\S\s]+)");
        public static ColorTypeConverter colorConverter = new ColorTypeConverter();


        // ----------------------------------------------------------------------------
        public static string GetOnlyValue(string line)
        {
            // Returns everything after the first space; with no space IndexOf gives -1, so the
            // whole line comes back.
            return line.Substring(line.IndexOf(' ') + 1);
        }

        // ----------------------------------------------------------------------------
        public static (string? fileKey, string? fileValue) GetHashKeySpaceValue(string strKeyValue)
        {
            Match m = regexHashItemSpaceItem.Match(strKeyValue);

            // A full "#key value" line yields both parts.
            if(m.Success)
            {
                return (m.Groups["key"].Value, m.Groups["value"].Value);
            }

            // A '#' line with no value after the key, such as "#Note\n", falls through to here and
            // yields "Note" as key with a null value; Trim strips '#' and '\n' from both ends.
            if(strKeyValue.StartsWith("#")) // Comment
            {
                return (strKeyValue.Trim(new char [] { '#' , '\n'}), null);
            }

            // Lines not starting with '#' yield (null, null).
            return (null, null);
        }


        // ----------------------------------------------------------------------------
        public static string? FileNameToNiceText(string fileName, string? lang = null)
        {
            // Checked before GetTextAndPrms, which would fail on a null string.
            if(string.IsNullOrWhiteSpace(fileName)) return "(nezadáno)";

            (string text, string prms) = GetTextAndPrms(fileName);

            string? ver = null;
            string? pub = null;
            string? tlng = null;

            // The parameter part is null when the name has no '[', so it falls back to empty and
            // the loop finds nothing; unknown keys are ignored and a repeated key keeps its last
            // value.
            foreach(Match? mt in regexPairItemEqualItem.Matches(prms ?? string.Empty))
            {
                switch(mt.Groups["key"].Value)
                {
                    case "Ver":
                        ver = mt.Groups["value"].Value;
                        break;
                    case "Pub":
                        pub = mt.Groups["value"].Value;
                        break;
                    case "Lng":
                        tlng = mt.Groups["value"].Value;
                        break;
                }
            }

            // With a language filter, only names whose Lng equals it are described; a name without
            // Lng is rejected too. A null lang disables the filter.
            if(lang != null && tlng != lang) return null;

            // "Game [Ver=2][Pub=X]" gives "Název: Game / Vydavatel: X / Verze: 2"; a missing
            // publisher or version shows dashes, and the language segment appears only when Lng is
            // present.
            return 
                "Název: "+ text +
                " / Vydavatel: " + (pub == null ? "-----" : pub) + 
                " / Verze: " + (ver == null ? "-----" : ver) +
                (tlng == null ? "" : " / Jazyk: " + tlng);
        }

        // ----------------------------------------------------------------------------
        public static (string, string) GetTextAndPrms(string? text)
        {
            // Splits at the first '[': "Title [A=1]" gives ("Title", "[A=1]"); a null text throws
            // here.
            int ix = text.IndexOf('[');

            if(ix < 0)
            {
                // The parameter part is null, not empty, when there is no '[', so callers must
                // check it.
                return (text.Trim(), null);
            }

            return (text.Substring(0, ix).Trim(), text.Substring(ix).Trim());
        }

        // ----------------------------------------------------------------------------
        public static Label? CreateLabel(string textAndPrms, int fontSize, int number = 0)
        {
            (string text, string prms) = GetTextAndPrms(textAndPrms);

            // Text stays black unless a ForeColor parameter is given; if it is given more than
            // once, the last one wins.
            Color col = Colors.Black;

            if(!string.IsNullOrWhiteSpace(prms))
            {
                foreach(Match mt in regexPairItemEqualItem.Matches(prms))
                {
                    switch(mt.Groups["key"].Value)
                    {
                        case "ForeColor":
                            // The value goes through the MAUI color converter, so forms like "Red"
                            // or "#FF0000" are accepted.
                            col = (Color)colorConverter.ConvertFromInvariantString(mt.Groups["value"].Value)!;
                            break;
                    }
                }
            }

            Label labNew = new Label() { FontSize = fontSize, MaxLines = 1, HorizontalOptions = LayoutOptions.CenterAndExpand, HorizontalTextAlignment = TextAlignment.Center };

            labNew.FormattedText = new FormattedString();

            // A positive number adds a gray "[n] " prefix span, so number 3 shows "[3] Title";
            // zero or negative adds none.
            if(number > 0)
            {
                labNew.FormattedText.Spans
                                .Add(new Span
                                {
                                    Text =  $"[{number}] ", 
                                    TextColor = Microsoft.Maui.Graphics.Colors.Gray,
                                });
            }


            labNew.FormattedText.Spans
                            .Add(new Span
                            {
                                FontAttributes = FontAttributes.Bold,
                                TextColor = col, 
                                Text = text,
                            });

            return labNew;
        }

        // ----------------------------------------------------------------------------
        public static Image? CreateImage(string imgPath, string textAndPrms, int height = 0)
        {
            (string text, string prms) = GetTextAndPrms(textAndPrms);

            // The background stays transparent unless a BackColor parameter is given.
            var col = Microsoft.Maui.Graphics.Colors.Transparent;

            if(!string.IsNullOrWhiteSpace(prms))
            {
               foreach(Match mt in regexPairItemEqualItem.Matches(prms))
               {
                   switch(mt.Groups["key"].Value)
                   {
                       case "BackColor":
                           col = (Color)colorConverter.ConvertFromInvariantString(mt.Groups["value"].Value)!;
                           break;
                   }
               }
            }

            // The text part is the image file name, joined to imgPath; when the reader returns
            // null, this method returns null too.
            Image? img = UtilsFilesData.TargetReadImage(Path.Combine(imgPath, text));

            if(img == null) return null;

            img.HorizontalOptions = LayoutOptions.Center;
            img.VerticalOptions = LayoutOptions.Center;

            // A height of zero or less leaves the image's own height request unchanged.
            if(height > 0)
            {
                img.HeightRequest = height;
            }

            img.BackgroundColor = col;
            
            return img;
        }

    }



}
