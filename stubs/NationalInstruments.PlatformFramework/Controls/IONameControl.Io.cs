// Stands in for the host: the runtime I/O name control, the dictionary of instance data it carries
// (the resource provider, the class and namespace of the resource, and named entries) and the
// names of its parts' render properties.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace NationalInstruments.Controls
{
    /// <summary>
    /// The runtime I/O name control: a WPF control (its model needs WindowsBase to load anyway), with
    /// the properties its generated XAML and its view model set; no drawing.
    /// </summary>
    public class IONameControl : System.Windows.Controls.Control
    {
        public bool AllowUndefinedValues { get; set; }

        public bool ShowType { get; set; }

        public bool ShowUserBrowse { get; set; }

        public bool ShowUserCreateResource { get; set; }

        public bool ShowUserRefresh { get; set; }

        public NationalInstruments.ExecutionFramework.MultipleSelectionModes MultipleSelectionMode { get; set; }

        /// <summary>The text of the selected resource.</summary>
        public string SelectedResource { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsCaseSensitive { get; set; }
    }

    /// <summary>The instance data of a name control: named entries, and what identifies its resource; tells each change of the entries.</summary>
    public class InstanceDataDictionary : IEnumerable<KeyValuePair<string, object>>, INotifyCollectionChanged
    {
        private readonly Dictionary<string, object> _entries = new Dictionary<string, object>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>The identifier of the provider of the resources the control names.</summary>
        public string ProviderIdentifier { get; set; } = string.Empty;

        /// <summary>The class of the resource.</summary>
        public string UdrClass { get; set; } = string.Empty;

        /// <summary>The namespace of the resource's class.</summary>
        public string UdrNamespace { get; set; } = string.Empty;

        /// <summary>The entry's value; setting it adds or replaces the entry.</summary>
        public object this[string key]
        {
            get => _entries[key];
            set
            {
                var entry = new KeyValuePair<string, object>(key, value);
                if (_entries.TryGetValue(key, out var old))
                {
                    _entries[key] = value;
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, entry, new KeyValuePair<string, object>(key, old)));
                }
                else
                {
                    _entries[key] = value;
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, entry));
                }
            }
        }

        /// <summary>Drops the entry; false when there was none.</summary>
        public bool Remove(string key)
        {
            if (!_entries.TryGetValue(key, out var old))
            {
                return false;
            }
            _entries.Remove(key);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new KeyValuePair<string, object>(key, old)));
            return true;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The render properties of the I/O name control's parts.</summary>
    public static class IONameRenderProperties
    {
        public static readonly RenderProperty DefaultGlyphImageProperty = new RenderProperty("DefaultGlyphImage", typeof(IONameRenderProperties));
        public static readonly RenderProperty TextBoxBackgroundImageProperty = new RenderProperty("TextBoxBackgroundImage", typeof(IONameRenderProperties));
        public static readonly RenderProperty DropDownButtonBackgroundImageProperty = new RenderProperty("DropDownButtonBackgroundImage", typeof(IONameRenderProperties));
        public static readonly RenderProperty DropDownButtonImageProperty = new RenderProperty("DropDownButtonImage", typeof(IONameRenderProperties));
    }
}

namespace NationalInstruments.Controls.Converters
{
    /// <summary>The runtime converter that shows a refnum as its text (only the type is used).</summary>
    public class RefnumToStringConverter
    {
    }
}
