using System.Collections.Generic;
using NationalInstruments.Controls;
using NationalInstruments.DataInfrastructure;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.Restricted.Controls.Design
{
    /// <include file='XMLDoc/CursorCollection.cs.xml' path='CursorCollection/Class/Member[@name="Class"]/docs/*'/>
    public sealed class CursorCollection : List<Cursor>
    {
        /// <include file='XMLDoc/CursorCollection.cs.xml' path='CursorCollection/Class/Member[@name="Constructor1"]/docs/*'/>
        public CursorCollection ()
        {
        }

        /// <include file='XMLDoc/CursorCollection.cs.xml' path='CursorCollection/Class/Member[@name="Constructor2"]/docs/*'/>
        public CursorCollection (IEnumerable<Cursor> cursors)
            : base(cursors)
        {
        }
    }
}
