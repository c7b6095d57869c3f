using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Shell;

namespace NationalInstruments.Controls.Design
{
	/// <summary>
	/// Derives from ShellDataGrid to add support for setting up the data grid's SortDescription's.
	/// </summary>
	public class SortableDataGrid : ShellDataGrid
	{
		public event EventHandler<ValueChangingEventArgs<IEnumerable>> SetupSortDescriptions;

		/// <summary>
		/// Override for the ItemsSourceChanged. If the SetupSortDescriptions is not null (has attached), then if
		/// the newValue is actually a ListCollectionView, invoke the attached events (with the oldValue,newValue).
		/// </summary>
		/// <param name="oldValue"></param>
		/// <param name="newValue"></param>
		protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			// Handlers run before the base grid takes the new source. Only a ListCollectionView
			// raises the event; null or any other source is passed on without it.
			if (SetupSortDescriptions != null && newValue is ListCollectionView)
				SetupSortDescriptions(this, new ValueChangingEventArgs<IEnumerable>(oldValue, newValue));
			base.OnItemsSourceChanged(oldValue, newValue);
		}
	}
}
