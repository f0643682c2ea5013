/*
 * User control for a table of checkbox items that exposes an ItemsSource, column header texts and
 * a selection command as dependency properties. When ItemsSource changes, the new collection is
 * pushed into the TableCheckBoxItems of a VideoOSTableCheckBoxesViewModel taken from the control's
 * DataContext. The DataContext must therefore hold that view model before the source is assigned,
 * or the source is not forwarded.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.Diagnostics.Tool.UI.Controls
{
    public partial class VideoOSTableCheckBoxes : UserControl
    {
        /// <summary>
        /// The default value is an empty string, which is an IEnumerable; the change callback runs
        /// only when the value set differs from the current one.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty
            = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(VideoOSTableCheckBoxes),
                                                      new PropertyMetadata("", OnItemsSourceChanged));

        public VideoOSTableCheckBoxes()
        {
            InitializeComponent();
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable) GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // If the DataContext is not that view model, the change is ignored; a new value that
            // is not an ObservableCollection of TableCheckBoxItem arrives as null.
            var checkBoxes = (d as VideoOSTableCheckBoxes).DataContext as VideoOSTableCheckBoxesViewModel;
            if (checkBoxes != null)
            {
                checkBoxes.TableCheckBoxItems = e.NewValue as ObservableCollection<TableCheckBoxItem>;
            }
        }

        public static readonly DependencyProperty ColumnHeaderTextProperty
                   = DependencyProperty.Register("ColumnHeaderText", typeof(string), typeof(VideoOSTableCheckBoxes));

        public string ColumnHeaderText
        {
            get => (string)GetValue(ColumnHeaderTextProperty);
            set => SetValue(ColumnHeaderTextProperty, value);
        }

        public static readonly DependencyProperty ColumnHeaderCheckBoxProperty
            = DependencyProperty.Register("ColumnHeaderCheckBox", typeof(string), typeof(VideoOSTableCheckBoxes));

        public string ColumnHeaderCheckBox
        {
            get => (string)GetValue(ColumnHeaderCheckBoxProperty);
            set => SetValue(ColumnHeaderCheckBoxProperty, value);
        }

        public static readonly DependencyProperty SelectionChangedCommandProperty
            = DependencyProperty.Register("SelectionChangedCommand", typeof(ICommand), typeof(VideoOSTableCheckBoxes));

        public ICommand SelectionChangedCommand
        {
            get => (ICommand)GetValue(SelectionChangedCommandProperty);
            set => SetValue(SelectionChangedCommandProperty, value);
        }
    }
}
