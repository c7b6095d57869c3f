// Stand-in for the host's type system: the common types and the cluster factory.
using System.Collections.Generic;

namespace NationalInstruments.DataTypes
{
    public static class NITypes
    {
        public static readonly NIType Boolean = new NIType(NITypeKind.Boolean);
        public static readonly NIType String = new NIType(NITypeKind.String);
        public static readonly NIType Int8 = new NIType(NITypeKind.Int8);
        public static readonly NIType UInt8 = new NIType(NITypeKind.UInt8);
        public static readonly NIType Int16 = new NIType(NITypeKind.Int16);
        public static readonly NIType UInt16 = new NIType(NITypeKind.UInt16);
        public static readonly NIType UInt32 = new NIType(NITypeKind.UInt32);
        public static readonly NIType Int32 = new NIType(NITypeKind.Int32);
        public static readonly NIType Single = new NIType(NITypeKind.Single);
        public static readonly NIType Double = new NIType(NITypeKind.Double);
        public static readonly NIType Int64 = new NIType(NITypeKind.Int64);
        public static readonly NIType UInt64 = new NIType(NITypeKind.UInt64);
        public static readonly NIType ComplexSingle = new NIType(NITypeKind.ComplexSingle);
        public static readonly NIType ComplexDouble = new NIType(NITypeKind.ComplexDouble);
        public static readonly NIType Timestamp = new NIType(NITypeKind.Timestamp);
        public static readonly NIType StringArray1D = String.MakeArray();
        public static readonly NIType Int32Array1D = Int32.MakeArray();
        public static readonly NIType Path = new NIType(NITypeKind.Path);

        /// <summary>Whether the type is a path.</summary>
        public static bool IsPath(NIType type) => type.GetKind() == NITypeKind.Path;
        public static readonly NIType Void = new NIType(NITypeKind.Void);
        public static readonly NIType DoubleArray1D = Double.MakeArray();
        public static readonly NIType DoubleArray2D = Double.MakeArray(2);
        public static readonly NIType ComplexDoubleArray1D = ComplexDouble.MakeArray();
        public static readonly NIType DigitalWaveform = new NIType(NITypeKind.DigitalWaveform);
        public static readonly NIType DigitalTable = new NIType(NITypeKind.DigitalTable);

        public static readonly NITypeFactory Factory = new NITypeFactory();
    }

    public sealed class NITypeFactory
    {
        public ClusterBuilder DefineCluster() => new ClusterBuilder();

        public NIType Double => NITypes.Double;

        public NIType Void => NITypes.Void;

        /// <summary>An analog waveform whose samples are of <paramref name="sampleType"/>.</summary>
        public NIType AnalogWaveformOf(NIType sampleType) => new NIType(NITypeKind.AnalogWaveform, elementType: sampleType);

        public NIType UInt32 => NITypes.UInt32;

        internal NIType DefineRefnum(string name) => new NIType(NITypeKind.Refnum, name);
    }

    /// <summary>Collects named fields, in order, and makes the cluster type.</summary>
    /// <summary>Builds a type.</summary>
    public abstract class NITypeBuilder
    {
        public abstract NIType CreateType();
    }

    public sealed class ClusterBuilder : NITypeBuilder
    {
        private readonly List<NIType> _fields = new List<NIType>();

        public void DefineField(NIType type, string name)
        {
            _fields.Add(type.WithName(name));
        }

        public override NIType CreateType() => new NIType(NITypeKind.Cluster, fields: _fields);

        /// <summary>A builder whose type is an array (of <paramref name="rank"/> dimensions) of this cluster.</summary>
        public ArrayBuilder DefineArray(int rank) => new ArrayBuilder(this, rank);
    }

    public sealed class ArrayBuilder
    {
        private readonly ClusterBuilder _element;
        private readonly int _rank;

        internal ArrayBuilder(ClusterBuilder element, int rank)
        {
            _element = element;
            _rank = rank;
        }

        public NIType CreateType() => _element.CreateType().MakeArray(_rank);
    }

    /// <summary>Describes the types of a bound control's properties.</summary>
    public interface IDescribePropertyType
    {
        IEnumerable<NIType> DependentTypes { get; }

        NIType GetNITypeOfProperty(string propertyName, string moderatedName);
    }
}
