using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Provides data binding support for editing information in a plot-hosting graph model list
    /// about which plots enabled for snap behavior of a cursor model.
    /// </summary>
    public class CursorWatchedPlotsDataViewModel : INotifyPropertyChanged, IModelObserver
    {
        private readonly CursorModel _cursorModel;

        private IEnumerable<WatchablePlotModelEntry> _watchablePlots;

        /// <summary>
        /// Rebuilds the list from scratch, one entry per plot of the owning graph in graph order,
        /// each flagged by whether the cursor's allowable plots contain it. If the owner is not a
        /// graph or has no plots, the list is empty rather than null.
        /// </summary>
        private void UpdateWatchablePlots()
        {
            var list = new List<WatchablePlotModelEntry>();
            var graph = _cursorModel.Owner as GraphBaseModel;
            if (graph?.Plots != null)
            {
                // Built once, so each plot's membership check is a hash lookup instead of a rescan
                // of the allowable plots.
                var allowablePlots = _cursorModel.AllowablePlots.ToHashSet();
                foreach (var plot in graph.Plots)
                    list.Add(new WatchablePlotModelEntry(_cursorModel, graph, plot, allowablePlots.Contains(plot)));
            }
            WatchablePlots = list;
        }

        /// <summary>
        /// Gets an enumeration of <see cref="WatchablePlotModelEntry"/> for each of the plots with
        /// compatible value space for use by the associated cursor.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1709", Justification = "Watched should only be capitalized at the beginning of words.")]
        public IEnumerable<WatchablePlotModelEntry> WatchablePlots
        {
            get { return _watchablePlots; }
            private set
            {
                // The whole enumeration is replaced and announced, so a bound grid reloads every
                // row.
                _watchablePlots = value;
                RaisePropertyChanged("WatchablePlots");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CursorWatchedPlotsDataViewModel"/> class.
        /// </summary>
        /// <param name="cursorViewModel">The <see cref="CursorViewModel"/> whose model this view model targets.</param>
        public CursorWatchedPlotsDataViewModel(CursorViewModel cursorViewModel)
        {
            _cursorModel = cursorViewModel.CursorModel;
            // Registers for the cursor's property changes, so changes to AllowablePlots and the
            // snap settings reach ModelPropertyChanged.
            _cursorModel.GetModelNotificationManager().AddObserver(_cursorModel, this);
            UpdateWatchablePlots();
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc />
        public void ModelPropertyChanged(Element modelElement, string propertyName, TransactionItem transactionItem)
        {
            if (propertyName == "AllowablePlots")
                UpdateWatchablePlots();
            else if (propertyName == "SnapToData" ||
                     propertyName == "SnapToWatchedPlotsOnly")
            {
                // Snap setting changes leave the entries as they are; raising the property again
                // makes bindings re-read the same entries.
                RaisePropertyChanged("WatchablePlots");
            }
        }

        /// <inheritdoc />
        public bool ModelDetached(Element modelElement) => true;

        private void RaisePropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <inheritdoc />
        void IModelObserver.ComponentAdded(Element owner, Element newComponent, int insertedAtIndex, TransactionItem transactionItem)
        {
        }

        /// <inheritdoc />
        void IModelObserver.ComponentRemoved(Element owner, Element oldComponent, TransactionItem transactionItem)
        {
        }
    }
}
