namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// A monitor of a view's properties that writes their changes back to the model.
    /// </summary>
    public interface IViewMonitor
    {
        /// <summary>
        /// Gets whether the model change under way comes from the view.
        /// </summary>
        bool IsFromView { get; }

        /// <summary>
        /// Gets or sets whether the view's changes are not written back to the model.
        /// </summary>
        bool DisableViewNotifications { get; set; }
    }
}
