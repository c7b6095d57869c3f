/*
 * Edits a URI string through a TextBox that is bound two-way to an intermediate string data model.
 * When text reaches the model, it is normalized by TryGetUriString. Valid text is written in
 * normalized form to both the model and the UriString dependency property; invalid text reverts to
 * the current UriString. Changes to UriString are pushed into the model with the change handler
 * detached, so they are not validated again. Escape restores the text captured when the editor got
 * focus. Enter commits or reverts immediately.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using NationalInstruments.Controls;
using NationalInstruments.Core;

namespace NationalInstruments.Restricted.Controls.Design
{
    /// <summary>
    /// Interaction logic for UriStringEditor.xaml
    /// </summary>
    public partial class UriStringEditor : UserControl
    {
        private DataModel<string> _textDataModel;
        private string? _preeditText;

        public UriStringEditor()
        {
            InitializeComponent();
            _textDataModel = new DataModel<string>();
            _textDataModel.PropertyChanged += new PropertyChangedEventHandler(OnDataModelValueChanged);
            Binding textBinding = new Binding("Value");
            textBinding.Source = _textDataModel;
            textBinding.Mode = BindingMode.TwoWay;
            _editor.SetBinding(TextBox.TextProperty, textBinding);
        }

        private void OnDataModelValueChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Detaching first stops the assignments to Value below from re-entering this
                // handler; finally reattaches it even on the early return.
                _textDataModel.PropertyChanged -= OnDataModelValueChanged;
                // Nothing happens when the text already equals UriString, which also covers the
                // echo of a value pushed in from the property.
                if (_textDataModel.Value != UriString)
                {
                    if (!TryGetUriString(_textDataModel.Value, out string uriStr))
                    {
                        // Invalid input is discarded by restoring the last committed URI.
                        _textDataModel.Value = UriString;
                        return;
                    }
                    _textDataModel.Value = uriStr;
                    UriString = uriStr;
                }
            }
            finally
            {
                _textDataModel.PropertyChanged += OnDataModelValueChanged;
            }
        }

        private static bool IsSafeScheme(string scheme) => scheme == "http" || scheme == "https" || scheme == "mailto" || scheme == "mms";

        public static bool TryGetUriString(string url, out string uriString)
        {
            // On failure uriString is set to an empty string and false is returned.
            if (NavigationUriHelpers.TryBuildNavigationUri(url, out var url1))
            {
                uriString = url1.ToString();

                return true;
            }

            uriString = string.Empty;
            return false;
        }

        /// <summary>
        /// The callback sends changes, including those made by bindings, to the instance so the
        /// text model is kept in step.
        /// </summary>
        public static readonly DependencyProperty UriStringProperty =
            DependencyProperty.Register("UriString", typeof(string), typeof(UriStringEditor), new PropertyMetadata(
                new PropertyChangedCallback((sender, e) =>
                {
                    (sender as UriStringEditor)?.OnUriStringChanged();
                })));

        public string UriString
        {
            get { return (string)GetValue(UriStringProperty); }
            set { SetValue(UriStringProperty, value); }
        }

        private void OnUriStringChanged()
        {
            // The handler is detached so that copying the property into the text is not treated as
            // user input and written back.
            _textDataModel.PropertyChanged -= OnDataModelValueChanged;
            _textDataModel.Value = UriString;
            _textDataModel.PropertyChanged += OnDataModelValueChanged;
        }

        private void OnEditorGotFocus(object sender, RoutedEventArgs e)
        {
            // Captures the committed value at focus time; Escape uses it as the restore point.
            _preeditText = UriString;
        }

        private void OnEditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                _editor.Text = _preeditText;
            }
            else if (e.Key == Key.Enter)
            {
                // Enter validates at once. Valid text is committed in normalized form, and invalid
                // text is replaced with the last committed URI.
                if (TryGetUriString(_editor.Text, out string uriStr))
                {
                    UriString = uriStr;
                }
                else
                {
                    _editor.Text = UriString;
                }
                // Resets the restore point so a later Escape returns to the value just committed.
                _preeditText = UriString;
            }
        }
    }
}
