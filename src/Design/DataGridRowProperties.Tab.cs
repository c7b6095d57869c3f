using System.Windows;

namespace NationalInstruments.Controls.Design
{
	// The same class is declared in TablePropertiesViewModel.cs, which is not built yet; this file
	// goes away when that one comes into the build.

	/// <summary>
	/// Holds properties on a <see cref="System.Windows.Controls.DataGridRow"/>.
	/// </summary>
	public static class DataGridRowProperties
	{
		/// <summary>
		/// The index of the row.
		/// </summary>
		public static readonly DependencyProperty RowIndexProperty = DependencyProperty.RegisterAttached("RowIndex", typeof(int), typeof(DataGridRowProperties), new PropertyMetadata(default(int)));

		/// <summary>
		/// Gets the index of the row.
		/// </summary>
		/// <param name="element">The element to get the value from.</param>
		public static int GetRowIndex(DependencyObject element)
		{
			return (int)element.GetValue(RowIndexProperty);
		}

		/// <summary>
		/// Sets the index of the row.
		/// </summary>
		/// <param name="element">The element to set the value on.</param>
		/// <param name="value">The index of the row.</param>
		public static void SetRowIndex(DependencyObject element, int value)
		{
			element.SetValue(RowIndexProperty, value);
		}
	}
}
