/*
 * Makes the box's inner input ignore clicks and focus while read-only, and focuses it and selects
 * its text when it becomes editable.
 */
using NationalInstruments.Controls;

namespace NationalInstruments.Controls.Design
{
	public sealed class IntensityDialogNumericTextBox : NumericTextBoxDouble
	{
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			bool isReadOnly = IsReadOnly;
			// The inverted old value only fills the parameter so the inner input matches the
			// current setting once the template is applied.
			OnIsReadOnlyChanged(!isReadOnly, isReadOnly);
		}

		protected override void OnIsReadOnlyChanged(bool oldValue, bool newValue)
		{
			if (ValueInput != null)
			{
				if (newValue)
				{
					ValueInput.IsHitTestVisible = false;
					ValueInput.Focusable = false;
				}
				else
				{
					ValueInput.IsHitTestVisible = true;
					ValueInput.Focusable = true;
					ValueInput.Focus();
					ValueInput.SelectAll();
				}
			}
		}
	}
}
