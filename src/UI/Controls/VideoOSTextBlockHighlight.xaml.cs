using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public partial class VideoOSTextBlockHighlight : UserControl
    {
        #region public dependency properties

        /// <summary>
        /// Setting Text rebuilds the highlighted content whenever the new value differs from the
        /// old one; an empty or null Text clears the content.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string),typeof(VideoOSTextBlockHighlight),
                new PropertyMetadata(null, OnChangeText));

        public static readonly DependencyProperty TextWrappingProperty =
            DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(VideoOSTextBlockHighlight),
                new PropertyMetadata(TextWrapping.NoWrap));

        public static readonly DependencyProperty LineHeightProperty =
            DependencyProperty.Register("LineHeight", typeof(double), typeof(VideoOSTextBlockHighlight),
                new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty LineStackingStrategyProperty =
            DependencyProperty.Register("LineStackingStrategy", typeof(LineStackingStrategy), typeof(VideoOSTextBlockHighlight),
                new PropertyMetadata(LineStackingStrategy.BlockLineHeight));

        public static readonly DependencyProperty TextTrimmingProperty =
            DependencyProperty.Register("TextTrimming", typeof(TextTrimming), typeof(VideoOSTextBlockHighlight),
                new PropertyMetadata(TextTrimming.None));

        /// <summary>
        /// A change of HighLightText always rebuilds the content with the new search string.
        /// </summary>
        public static readonly DependencyProperty HighLightTextProperty =
            DependencyProperty.Register("HighLightText", typeof(string), typeof(VideoOSTextBlockHighlight),
                new PropertyMetadata(null, OnChangeHighLightText));

        /// <summary>
        /// With no brush set, UpdateContent returns before touching the text block, so nothing at
        /// all is shown until a background is supplied; supplying one rebuilds the content.
        /// </summary>
        public static readonly DependencyProperty HighLightTextBackgroundProperty =
            DependencyProperty.Register("HighLightTextBackground", typeof(Brush), typeof(VideoOSTextBlockHighlight),
                new PropertyMetadata(null, OnChangeText));
        #endregion

        public VideoOSTextBlockHighlight()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     The TExt that the TextBlock contains.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        ///     The Textwrapping.
        /// </summary>
        public TextWrapping TextWrapping
        {
            get => (TextWrapping)GetValue(TextWrappingProperty);
            set => SetValue(TextWrappingProperty, value);
        }

        /// <summary>
        ///     Specifies the line height of the text inside this text block
        /// </summary>
        public double LineHeight
        {
            get => (double)GetValue(LineHeightProperty);
            set => SetValue(LineHeightProperty, value);
        }

        /// <summary>
        ///     Specifies the strategy for the text block to stack the lines
        /// </summary>
        public LineStackingStrategy LineStackingStrategy
        {
            get => (LineStackingStrategy)GetValue(LineStackingStrategyProperty);
            set => SetValue(LineStackingStrategyProperty, value);
        }

        /// <summary>
        ///     Gets or sets a value that indicates how text that overflows the content area
        ///     is handled in a text block.
        /// </summary>
        public TextTrimming TextTrimming
        {
            get => (TextTrimming)GetValue(TextTrimmingProperty);
            set => SetValue(TextTrimmingProperty, value);
        }

        public string HighLightText
        {
            get => (string)GetValue(HighLightTextProperty);
            set => SetValue(HighLightTextProperty, value);
        }

        public Brush HighLightTextBackground
        {
            get => (Brush)GetValue(HighLightTextBackgroundProperty);
            set => SetValue(HighLightTextBackgroundProperty, value);
        }

        #region private static properties for content populations

        private static void OnChangeHighLightText(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as VideoOSTextBlockHighlight)?.OnChangeHighLightText(e);
        }

        private void OnChangeHighLightText(DependencyPropertyChangedEventArgs e)
        {
            UpdateContent((string)e.NewValue);
        }
        #endregion

        #region private instance methods

        private static void OnChangeText(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as VideoOSTextBlockHighlight)?.OnChangeText(e);
        }

        private void OnChangeText(DependencyPropertyChangedEventArgs e)
        {
            if (!Equals(e.NewValue, e.OldValue))
            {
                UpdateContent(HighLightText);
            }
        }

        /// <summary>
        /// Splits Text into plain runs and highlighted runs for every case-insensitive match of
        /// highLightText. Example: Text "abcABC", highlight "bc" gives "a", [bc], "A", [BC] (each
        /// match is preceded by a possibly empty plain run).
        /// </summary>
        public void UpdateContent(string highLightText)
        {
            var text = Text;
            // A missing brush returns early and leaves whatever the text block showed before.
            if (HighLightTextBackground == null)
                return;

            // An empty Text is shown as it is, clearing the text block. An empty search string
            // shows the text unhighlighted instead of entering the loop, where IndexOf of an
            // empty string would match at every index without advancing.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(highLightText))
            {
                MainTextBlock.Text = text;
                return;
            }

            // The inlines are cleared only once there is a search string to split on; the other
            // paths replace the content by assigning Text.
            MainTextBlock.Inlines.Clear();

            // index to search for
            var index = 0;

            var textLength = text.Length;
            // Counts matches starting from -1, so it is still -1 after the loop only when nothing
            // matched.
            var indexHighlightText = -1;
            var highLightTextLength = highLightText.Length;

            // The bound is inclusive so that IndexOf with a zero count at index == textLength
            // still runs and returns -1 after a match that ends the text.
            while (index <= textLength)
            {
                int foundIndex = text.IndexOf(highLightText, index, textLength - index, System.StringComparison.InvariantCultureIgnoreCase);

                if (foundIndex == -1)
                {
                    // A trailing unmatched remainder after at least one match is appended as a
                    // plain run.
                    if (index > 0 && index < textLength)
                    {
                        MainTextBlock.Inlines.Add(new Run(text.Substring(index, textLength - index)));
                        break;
                    }
                    // No match at all: fall back to plain text, since the inlines were cleared
                    // above.
                    if(indexHighlightText == -1)
                    {
                        MainTextBlock.Text = text;
                        break;
                    }
                    // Reached when the last match ended exactly at the end of the text; there is
                    // no remainder to add.
                    return;
                }

                indexHighlightText++;
                MainTextBlock.Inlines.Add(new Run(text.Substring(index, foundIndex - index)));
                MainTextBlock.Inlines.Add(new Run(text.Substring(foundIndex, highLightTextLength)) { Background = HighLightTextBackground });

                // Searching resumes after the match, so matches never overlap: "aaa" with "aa"
                // highlights only the first two characters.
                index = foundIndex + highLightTextLength;
            }
        }

        #endregion
    }
}
