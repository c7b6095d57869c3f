using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.Design;
using NationalInstruments.DynamicProperties;
using NationalInstruments.SourceModel;
using NationalInstruments.Controls.Runtime;
using NationalInstruments.Restricted;


namespace NationalInstruments.Controls.Design
{
    /// <summary>
    /// Base class for meter and gauge.
    /// </summary>
    public abstract class VehicleNumericControlViewModel : NumericControlViewModel
    {
        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="model">The source model.</param>
        protected VehicleNumericControlViewModel(Element model) : base(model)
        {
        }

        /// <summary>
        /// Gets the Resize directions, allow rotation and aspectRatio behavior for Tach and Speedometer.
        /// </summary>
        public override ResizeDirections ResizeDirections
        {
            // Only corner handles are offered, which together with FixedAspectRatio makes a resize
            // scale both dimensions together.
            get { return NationalInstruments.SourceModel.ResizeDirections.TopLeft | NationalInstruments.SourceModel.ResizeDirections.TopRight | NationalInstruments.SourceModel.ResizeDirections.BottomLeft | NationalInstruments.SourceModel.ResizeDirections.BottomRight; }
        }

        /// <summary>
        /// Gets the Aspect Ratio Behavior. Setting this to "FixedAspectRatio" prevents resizing of the control to anything but the control's native aspect ratio.
        /// User will not be able to stretch the tach/speedometer ( by resizing bounds). The overall size of the control will change.
        /// </summary>
        public override AspectRatioBehavior AspectRatioBehavior
        {
            get { return AspectRatioBehavior.FixedAspectRatio; }
        }

        /// <summary>
        /// Disables skin selection for Tach and Speedometer by returning an empty enumerable.
        /// </summary>
        /// <remarks> This is required in order to block ICD generation failure on trying to find skin(s) for Tach and Speedometer.</remarks>
        public override IEnumerable<Type> SkinTypes
        {
            get
            {
                return Enumerable.Empty<Type>();
            }
        }

        #region MemberManagement
        /// <summary>
        /// SetProperty for meter and gauge.
        /// </summary>
        /// <param name="identifier">The property being set.</param>
        /// <param name="value">The new value.</param>
        protected override void SetProperty(PropertySymbol identifier, object value)
        {
            var proxiedControl = (VehicleNumericControl)ProxiedElement;

            switch (identifier.Name)
            {
                case "ScaleArc":
                    ArcSweep arc = (ArcSweep)value;
                    // Freeze makes this arc instance read-only for every holder of it, not only
                    // the view. Views that are neither Tachometer nor Speedometer ignore ScaleArc.
                    arc.Freeze();
                    
                     Tachometer t = proxiedControl as Tachometer;
                    if (t != null)
                        t.ScaleArc = arc;
                    
                    else
                    {
                        Speedometer s = proxiedControl as Speedometer;
                        if (s != null)
                            s.ScaleArc = arc;
                    }


                    break;
                case "WarningArcVisibility":
                    proxiedControl.WarningArcVisibility = (Visibility)value;
                    break;
                case "MaximumValue":
                    // Any IConvertible number is accepted; for example, an int 100 becomes 100.0.
                    proxiedControl.MaximumValue = (double)Convert.ChangeType(value, typeof(double), CultureInfo.InvariantCulture);
                    break;
                case "PointerBrush":
                    SMBrush brush = value as SMBrush;
                    // A null or non-brush value clears the pointer brush on the view.
                    proxiedControl.PointerBrush = brush != null ? brush.ToBrush() : null;
                    break;
                case "WarningArcBrush":
                    SMBrush arcBrush = value as SMBrush;
                    proxiedControl.WarningArcBrush = arcBrush != null ? arcBrush.ToBrush() : null;

                    break;
                default:
                    base.SetProperty(identifier, value);
                    break;
            }
        }
        #endregion
        #region Event_Handlers
        /// <summary>
        ///  Creates the view generically.
        /// </summary>
        public override object CreateView()
        {
            var view = base.CreateView();
            // Only views that are Controls get the Loaded hook; the handler stays attached, so it
            // runs on every Loaded.
            if (view is Control control)
            {
                control.Loaded += OnViewLoaded;
            }
            return view;
        }

        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            ((Control)sender).InvalidateProperty(Control.ForegroundProperty);
        }
        #endregion
    }
}
