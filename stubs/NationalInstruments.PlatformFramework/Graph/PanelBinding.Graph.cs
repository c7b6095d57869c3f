// Stands in for the host's panel-binding layer as the graph editor uses it: the buffer size a bound
// chart keeps, and the data models that show it and are told when it changes.
using System.Collections.Generic;
using NationalInstruments.Shell;

namespace NationalInstruments.SourceModel
{
    /// <summary>Gives the buffer size (history length) a bound control keeps.</summary>
    public interface IBufferSizeProvider
    {
        int BufferSize { get; set; }

        /// <summary>Tells <paramref name="dataModel"/> of each later change of the buffer size.</summary>
        void RegisterForBufferSizeChanges(PropertySymbolDataModel dataModel);
    }

    public sealed partial class BufferSizeProvider : IBufferSizeProvider
    {
        private readonly List<PropertySymbolDataModel> _registeredDataModels = new List<PropertySymbolDataModel>();
        private int _bufferSize;

        /// <summary>The buffer size; a change is told to the registered data models.</summary>
        public int BufferSize
        {
            get => _bufferSize;
            set
            {
                if (_bufferSize == value)
                {
                    return;
                }
                _bufferSize = value;
                foreach (var dataModel in _registeredDataModels)
                {
                    dataModel.RaisePropertiesChanged();
                }
            }
        }

        public void RegisterForBufferSizeChanges(PropertySymbolDataModel dataModel) => _registeredDataModels.Add(dataModel);
    }
}
