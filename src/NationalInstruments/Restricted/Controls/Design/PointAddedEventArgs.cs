using System;
using System.Windows;
using System.Windows.Media;

namespace NationalInstruments.Restricted.Controls.Design
{
    /// <summary>Provides the event arguments for PointAdded events.</summary>
    public class PointAddedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the geometry before and after a point was added. Both are stored as given, with no
        /// copy, so later edits to either object show through.
        /// </summary>
        PathGeometry _oldPathGeometry;
        PathGeometry _newPathGeometry;

        /// <summary>Initializes a new instance of the <see cref="PointAddedEventArgs"/>class.</summary>
        /// <param name="oldGeometry">The old geometry.</param>
        /// <param name="newGeometry">The new geometry.</param>
        public PointAddedEventArgs(PathGeometry oldGeometry, PathGeometry newGeometry)
        {
            _oldPathGeometry = oldGeometry;
            _newPathGeometry = newGeometry;
        }

        /// <summary>Gets the old path geometry.</summary>
        ///<value>The old path geometry.</value>
        public PathGeometry OldPathGeometry
        {
            get
            {
                return _oldPathGeometry;
            }
        }

        /// <summary>Gets the new path geometry.</summary>
        ///<value>The new path geometry.</value>
        public PathGeometry NewPathGeometry
        {
            get
            {
                return _newPathGeometry;
            }
        }
    }
}
