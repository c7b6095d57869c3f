/*
 * Classifies managed .NET types by mapping them to NI types. An array counts as a scalar array
 * when its element maps to a numeric or complex NIType. A type, or an array's element, counts as
 * an analog waveform when it maps to a non-complex analog waveform. Cluster and enumerable types
 * are refused before mapping, so they never qualify.
 */
using System;

using NationalInstruments.DataTypes;
using NationalInstruments.DataValues;
using NationalInstruments.ExecutionFramework;
using System.Collections;

namespace NationalInstruments.Controls.SourceModel
{
    internal static class NativeDataWrapperSupportHelper
    {
        internal static bool IsScalarArray(Type managedType)
        {
            NIType elementType;
            return TryGetNITypeFromManagedArray(managedType, out elementType) && IsNumericScalar(elementType);
        }

        internal static bool IsAnalogWaveformArray(Type managedType)
        {
            NIType elementType;
            return TryGetNITypeFromManagedArray(managedType, out elementType) && IsAnalogWaveform(elementType);
        }

        internal static bool IsAnalogWaveform(Type managedType)
        {
            NIType niType;
            return TryGetNIType(managedType, out niType) && IsAnalogWaveform(niType);
        }

        private static bool IsNumericScalar(NIType niType)
        {
            return niType.IsNumeric() || niType.IsComplex();
        }

        private static bool IsAnalogWaveform(NIType niType)
        {
            return niType.IsAnalogWaveform() && !niType.IsComplexAnalogWaveform();
        }

        private static bool TryGetNITypeFromManagedArray(Type managedType, out NIType elementType)
        {
            elementType = NIType.Unset;
            // Non-array types return false and leave elementType as Unset. For int[], the element
            // type int is mapped instead.
            return managedType.IsArray && TryGetNIType(managedType.GetElementType(), out elementType);
        }

        private static bool TryGetNIType(Type managedType, out NIType niType)
        {
            // Strings implement IEnumerable, so a string element, as in string[], is rejected here
            // rather than mapped.
            niType = IsCluster(managedType) || IsEnumerable(managedType) ? NIType.Unset : PFTypes.TypeToNIType(managedType);
            return !niType.IsUnset();
        }

        private static bool IsCluster(Type managedType)
        {
            return typeof(ICluster).IsAssignableFrom(managedType);
        }

        private static bool IsEnumerable(Type managedType)
        {
            return typeof(IEnumerable).IsAssignableFrom(managedType);
        }
    }
}
