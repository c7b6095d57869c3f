/*
 * Exposes the start and sweep angles of an ArcSweep property as two separate editable values
 * across one or more selected UI models. Reading goes through GetAngleFromValue, which uses the
 * single shared value or, when the selection is mixed, returns an angle only if every distinct arc
 * agrees on it. Writing packs the angle kind and new value into a tuple that
 * SetValueOnAllElementsAndNotify hands to the SetValueOnOneElement override. That override builds
 * a fresh ArcSweep for each element and keeps that element's own other angle. Instances are made
 * only through the shared creator returned by GetCreator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls;
using NationalInstruments.DynamicProperties;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Restricted.Controls.Design
{
    /// <summary>
    /// Provides the datamodel for Angles of Symbol Arcs
    /// </summary>
    public sealed class ArcSweepDataModel : UIModelPropertySymbolDataModel
    {
        /// <summary>
        /// Selects which of the two angles an operation reads or replaces; it also travels inside
        /// the tuple passed to SetValueOnOneElement.
        /// </summary>
        private enum AngleType
        {
            Start,
            Sweep,
        }

        const string StartAngleName = "StartAngle";
        const string SweepAngleName = "SweepAngle";

        /// <summary>
        /// One creator instance serves every request, since it holds no state of its own.
        /// </summary>
        private static readonly ArcSweepDataModelCreator _creator = new ArcSweepDataModelCreator();

        private sealed class ArcSweepDataModelCreator : PropertySymbolDataModelCreator
        {
            /// <summary>
            /// Elements that are not UIModel are dropped by OfType before the data model is built.
            /// </summary>
            protected override PropertySymbolDataModel ConstructDataModel(
                IEnumerable<Element> models,
                PropertySymbol property,
                Type propertyType,
                bool startTransaction)
            {
                return new ArcSweepDataModel(
                    models.OfType<UIModel>(),
                    property,
                    propertyType,
                    startTransaction);
            }
        }

        private ArcSweepDataModel(
            IEnumerable<UIModel> models,
            PropertySymbol property,
            Type propertyType,
            bool startTransaction)
            : base(models, property, propertyType, null, startTransaction, startTransaction)
        {
        }

        /// <summary>
        /// Returns a PropertySymbolDataModelCreator that can be used to get or initialize ArcSweepDataModels.
        /// </summary>
        /// <returns>A PropertySymbolDataModelCreator that can be used with GetDataModel.</returns>
        public static PropertySymbolDataModelCreator GetCreator() => _creator;

        /// <summary>
        /// Both angle properties derive from the single underlying arc value, so each base change
        /// notification must also refresh StartAngle and SweepAngle bindings.
        /// </summary>
        protected override void RaisePropertiesChangedCore()
        {
            base.RaisePropertiesChangedCore();

            RaisePropertyChanged(StartAngleName);
            RaisePropertyChanged(SweepAngleName);
        }

        /// <summary>
        /// Gets or sets the start angle of the Arc
        /// </summary>
        public double? StartAngle
        {
            get
            {
                return GetAngleFromValue(AngleType.Start);
            }
            set
            {
                SetAngle(AngleType.Start, value);
            }
        }

        /// <summary>
        /// Gets or sets the sweep angle of the Arc
        /// </summary>
        public double? SweepAngle
        {
            get
            {
                return GetAngleFromValue(AngleType.Sweep);
            }
            set
            {
                SetAngle(AngleType.Sweep, value);
            }
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        public object Value
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        static private bool IsStartAngle(AngleType angleType)
        {
            return angleType == AngleType.Start;
        }

        /// <summary>
        /// A null value is ignored and leaves the arcs unchanged. When the selection is mixed for
        /// this angle, GetAngleFromValue returns null, so any non-null value counts as different
        /// and is written to all elements.
        /// </summary>
        private void SetAngle(AngleType angleType, double? value)
        {
            if (value == null)
            {
                return;
            }

            // change value only if it's different
            if(value != GetAngleFromValue(angleType))
            {
                string propertyName = (IsStartAngle(angleType)) ? StartAngleName : SweepAngleName;

                // The tuple carries the angle kind so that each element can rebuild its arc while
                // keeping its own value for the other angle.
                SetValueOnAllElementsAndNotify(propertyName, Tuple.Create(angleType, value.Value));
            }
        }

        /// <summary>
        /// Sets the start or sweep angle on a single element
        /// </summary>
        protected override void SetValueOnOneElement(Element model, object value)
        {
            // The value must be the tuple built by SetAngle; any other object fails this cast.
            var storedValue = (Tuple<AngleType, double>)value;
            // Example: an element holding start 30 and sweep 90 that receives (Sweep, 45) is given
            // a new arc of start 30 and sweep 45.
            var newArc = CreateArc((ArcSweep)GetValueOnOneElement(model), storedValue.Item1, storedValue.Item2);
            base.SetValueOnOneElement(model, newArc);
        }

        /// <summary>
        /// Always returns a new ArcSweep and never changes currentArc. If currentArc is null, the
        /// unchanged angle becomes 0.0.
        /// </summary>
        private static ArcSweep CreateArc(ArcSweep currentArc, AngleType angleType, double angleValue)
        {
            if (IsStartAngle(angleType))
            {
                return new ArcSweep
                {
                    StartAngle = angleValue,
                    SweepAngle = GetAngleFromArc(currentArc, AngleType.Sweep)
                };
            }

            return new ArcSweep
            {
                StartAngle = GetAngleFromArc(currentArc, AngleType.Start),
                SweepAngle = angleValue
            };
        }

        /// <summary>
        /// Example: distinct arcs (start 0, sweep 90) and (start 45, sweep 90) give 90 for Sweep
        /// but null for Start. A non-mixed null value also gives null.
        /// </summary>
        private double? GetAngleFromValue(AngleType angleType)
        {
            if (!IsMixed)
            {
                var arc = (ArcSweep)base.Value;
                if (arc != null)
                {
                    return GetAngleFromArc(arc, angleType);
                }

                return null;
            }
            else
            {
                // mixed value
                // check if all the angles are equal
                double? angleValue = null;
                foreach (ArcSweep arc in DistinctValues)
                {
                    if (!angleValue.HasValue)
                    {
                        angleValue = GetAngleFromArc(arc, angleType);
                    }
                    else if(GetAngleFromArc(arc, angleType) != angleValue.Value)
                    {
                        return null;   // Mixed
                    }
                }

                return angleValue;
            }
        }

        /// <summary>
        /// A null arc reads as 0.0 for either angle.
        /// </summary>
        private static double GetAngleFromArc(ArcSweep arc, AngleType angleType)
        {
            if(arc is null)
            {
                return 0.0;
            }

            if (IsStartAngle(angleType))
            {
                return arc.StartAngle;
            }
            return arc.SweepAngle;
        }
    }
}
