using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VideoOS.Diagnostics.Tool.MVVM.Common;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public partial class VideoOSDataGridRowTextBlock : UserControl
    {
        /// <summary>
        /// Writing Text from inside its own callback raises the callback again with the shorter
        /// value.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(VideoOSDataGridRowTextBlock), new PropertyMetadata(default(string),OnChangeText));
        public static readonly DependencyProperty HighLightTextProperty = DependencyProperty.Register(nameof(HighLightText), typeof(string), typeof(VideoOSDataGridRowTextBlock), new PropertyMetadata(default(string)));
        public static readonly DependencyProperty HighLightTextBackgroundProperty = DependencyProperty.Register(nameof(HighLightTextBackground), typeof(System.Windows.Media.Brush), typeof(VideoOSDataGridRowTextBlock), new PropertyMetadata(System.Windows.Media.Brushes.Transparent));
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(nameof(IsExpanded), typeof(bool), typeof(VideoOSDataGridRowTextBlock), new PropertyMetadata(false));
        public static readonly DependencyProperty AllowExpandingProperty = DependencyProperty.Register(nameof(AllowExpanding), typeof(bool), typeof(VideoOSDataGridRowTextBlock), new PropertyMetadata(default(bool)));
        /// <summary>
        /// Only this class holds the key, so only it can set IsTextTrimmed; other code reads it
        /// through IsTextTrimmedProperty.
        /// </summary>
        public static readonly DependencyPropertyKey IsTextTrimmedKey = DependencyProperty.RegisterAttachedReadOnly("IsTextTrimmed", typeof(bool), typeof(VideoOSDataGridRowTextBlock), new PropertyMetadata(false));
        public static readonly DependencyProperty IsTextTrimmedProperty = IsTextTrimmedKey.DependencyProperty;
        /// <summary>
        /// The default of 0, or any negative value, means no limit. A positive value trims Text to
        /// that many characters.
        /// </summary>
        public static readonly DependencyProperty ContentMaxLengthProperty = DependencyProperty.Register(nameof(ContentMaxLength), typeof(int), typeof(VideoOSDataGridRowTextBlock), new PropertyMetadata(0, OnChangeContentMaxLength));

        /// <summary>
        /// Holds the full text so that a later ContentMaxLength change can trim from it again and
        /// report its length.
        /// </summary>
        private string _originalTextValue;
        /// <summary>
        /// This is set only while this control writes the trimmed text, so that the re-entered
        /// OnChangeText keeps _originalTextValue; any other Text change replaces it.
        /// </summary>
        private bool _isWritingTrimmedText;

        public VideoOSDataGridRowTextBlock()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Text to be diplayed
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// OnChangeText event
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnChangeText(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is VideoOSDataGridRowTextBlock textBlock)
            {
                // For example, with ContentMaxLength 10 and a 25-character text, Text becomes the
                // first 10 characters and the label reads "Original size: 25".
                if (!textBlock._isWritingTrimmedText)
                {
                    textBlock._originalTextValue = e.NewValue as string;
                }

                if (textBlock.ContentMaxLength > 0 && textBlock._originalTextValue != null && textBlock._originalTextValue.Length > textBlock.ContentMaxLength)
                {
                    textBlock._isWritingTrimmedText = true;
                    textBlock.SetValue(TextProperty, textBlock._originalTextValue.Substring(0, textBlock.ContentMaxLength));
                    textBlock._isWritingTrimmedText = false;
                    textBlock.ShowContentMaxLengthMessage(textBlock._originalTextValue.Length);
                }
                else
                {
                    // A null text, a limit of 0 or less, or a text within the limit all hide the
                    // message.
                    textBlock.HideContentMaxLengthMessage();
                }
            }
        }

        /// <summary>
        /// Show Content too long message
        /// </summary>
        /// <param name="originalLength"></param>
        public void ShowContentMaxLengthMessage(int originalLength)
        {
            LabelContentMaxLengthMessage.Text = $"Content too long. Original size: {originalLength}";

            LabelContentMaxLengthMessage.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hide Content too long message
        /// </summary>
        public void HideContentMaxLengthMessage()
        {
            LabelContentMaxLengthMessage.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Highlight text from the <see cref="VideoOSDataGridRowTextBlock.Text"/>
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public string HighLightText
        {
            get => (string)GetValue(HighLightTextProperty);
            set => SetValue(HighLightTextProperty, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Windows.Media.Brush"/> that will be applied to the <see cref="HighLightText"/>
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public System.Windows.Media.Brush HighLightTextBackground
        {
            get => (System.Windows.Media.Brush)GetValue(HighLightTextBackgroundProperty);
            set => SetValue(HighLightTextBackgroundProperty, value);
        }

        /// <summary>
        /// Manual setting that the row is expanded (used mainly for context menu)
        /// </summary>
        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        /// <summary>
        /// Control if the <see cref="VideoOSDataGridRowTextBlock"/> is able to be expanded
        /// </summary>
        public bool AllowExpanding
        {
            get => (bool)GetValue(AllowExpandingProperty);
            set => SetValue(AllowExpandingProperty, value);
        }

        /// <summary>
        /// Defines if the content has a maximum length of its content, if this is greater than 0 and higher than the <see cref="VideoOSDataGridRowTextBlock.Text"/> property value lenght, the content will be trimmed and the message content too long
        /// </summary>
        public int ContentMaxLength
        {
            get => (int)GetValue(ContentMaxLengthProperty);
            set => SetValue(ContentMaxLengthProperty, value);
        }

        /// <summary>
        /// OnChangeContentMaxLength property callback
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnChangeContentMaxLength(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is VideoOSDataGridRowTextBlock textBlock)
            {
                int newValue = (int)e.NewValue;

                // The else branch only hides the message, and Text keeps whatever value it already
                // has.
                if (textBlock._originalTextValue != null && newValue > 0 && textBlock._originalTextValue.Length > newValue)
                {
                    // This is set before SetValue so that the re-entered OnChangeText keeps the
                    // stored full text.
                    textBlock._isWritingTrimmedText = true;
                    textBlock.SetValue(TextProperty, textBlock._originalTextValue.Substring(0, newValue));
                    textBlock._isWritingTrimmedText = false;
                    textBlock.ShowContentMaxLengthMessage(textBlock._originalTextValue.Length);
                }
                else
                {
                    textBlock.HideContentMaxLengthMessage();
                }
            }
        }

        /// <summary>
        /// MainTextControl SizeChanged event, used to set if the text is trimmed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainTextControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //for some reason the cells content doesn't have a proper size to calculate the TextTrimmed unless it needs to get cut down or the user manualy resizes the column, so set the width. 
            SetCellsContentMargin();
            // The cell margins are adjusted first so that the measurement sees the adjusted cell
            // layout.
            var isTrimmed = MeasureTextBlock(MainTextControl);
            SetValue(IsTextTrimmedKey, isTrimmed);
        }

        /// <summary>
        /// True when the text has been trimmed
        /// </summary>
        private bool MeasureTextBlock(FrameworkElement control)
        {
            // The width is read before UpdateLayout and Measure, so it is the width the text had
            // on screen.
            var controlWidth = control.ActualWidth;
            control.UpdateLayout();
            // An unbounded available size makes DesiredSize the width of the untrimmed text.
            control.Measure(new Size(Double.MaxValue, Double.MaxValue));
            var fullTextWidth = control.DesiredSize.Width;
            //this checks if the control width is less than the width of the text or if the text contains a newline (after "end of paragraph")
            return controlWidth < fullTextWidth || Text != null && Text.Contains(Environment.NewLine);
        }

        /// <summary>
        /// Sets the column cell paddings
        /// </summary>
        private void SetCellsContentMargin()
        {
            //get the ancestor of this control
            var datagridRow = this.FindAncestor<DataGridRow>();
            // Outside a DataGridRow the cells are left alone and the measurement still runs.
            if (datagridRow == null)
            {
                return;
            }

            //remove the limit of datagridrow cells, otherwise it will cut the cells due to the set values from the superior datagrid
            var cellspresenter = VisualHelper.FindChild<DataGridCellsPresenter>(datagridRow);
            // A height of NaN lets the presenter size itself to its content.
            cellspresenter.Height = double.NaN;
            // Every cell in the row gets the same margin, not only the cell that holds this
            // control.
            foreach (var cell in VisualHelper.FindVisualChildrenFirstLevel<DataGridCell>(VisualHelper.FindChild<DataGridCellsPanel>(datagridRow)))
            {
                //we could get the width of the column and applly it but no way to control the padding/margin and MeasureTextBlock method must be always called
                var contentPresenter = VisualHelper.FindChild<ContentPresenter>(cell);
                contentPresenter.VerticalAlignment = VerticalAlignment.Top;
                Thickness newMargin = contentPresenter.Margin;
                // Top is set to 11, Left to 11 and Right to 5, while Bottom keeps its existing
                // value.
                newMargin.Top = 11;
                newMargin.Left = 11;
                newMargin.Right = 5;
                contentPresenter.Margin = newMargin;
            }

        }

    }
}
