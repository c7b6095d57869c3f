/*
 * Decides whether a new data type may be bound to an IO name control's SelectedResource property,
 * compared against the type the model had when the moderator was built. Any other property gets
 * RequiredOnCheckIn without inspection. For SelectedResource, both types are split into a generic
 * definition and its arguments. The arguments must agree in presence, count and assignability,
 * with array arguments also needing equal element types. The definitions are then checked in turn
 * through a UDR class test, assignability with a buffer size of one, and a comparison of their
 * interface and ancestor sets.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Utility.ExceptionHandling;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Class for the type moderator that is used for the IOName
    /// </summary>
    public class IONameControlPropertyTypeModerator : PropertyTypeModerator
    {
        /// <summary>
        /// Set only in the constructor, so every check compares against the model's DataType at
        /// construction time, not its current one.
        /// </summary>
        private readonly NIType _refnumType;

        /// <summary>
        /// Initializes as new instance of <see cref="IONameControlPropertyTypeModerator"/> for <see cref="IONameControlModel"/>.
        /// </summary>
        /// <param name="ioNameControlModel"> Model that has the moderator is applied.</param>
        public IONameControlPropertyTypeModerator(IONameControlModel ioNameControlModel) : base(ioNameControlModel)
        {
            _refnumType = ioNameControlModel.DataType;
        }

        /// <inheritdoc cref="PropertyTypeModerator"/>
        public override string DefaultProperty => nameof(IONameControlModel.SelectedResource);

        /// <inheritdoc cref="PropertyTypeModerator"/>
        protected override PropertyBindingBehavior DefaultPropertyBindingBehavior =>
            new PropertyBindingBehavior(_refnumType);

        /// <inheritdoc cref="PropertyTypeModerator"/>
        protected override PropertyTypeCompatibilityResult IsCompatibleBehaviorCore(string propertyName,
            PropertyBindingBehavior newBehavior)
        {
            // Only the default property (SelectedResource) is type-checked; every other property
            // name returns RequiredOnCheckIn without looking at the new behavior.
            if (propertyName != DefaultProperty)
            {
                return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.RequiredOnCheckIn);
            }

            var currentType = _refnumType;
            IList<NIType> currentGenericArgs = null;
            // A generic type is split so its definition and arguments can be checked separately;
            // for example, Foo<A> becomes the definition Foo<> with the argument list [A].
            if (currentType.IsGenericType())
            {
                currentGenericArgs = currentType.GetGenericParameters().ToList();
                currentType = currentType.GetGenericTypeDefinition();
            }

            var assignedType = newBehavior.DataType;
            IList<NIType> assignedGenericArgs = null;
            if (assignedType.IsGenericType())
            {
                assignedGenericArgs = assignedType.GetGenericParameters().ToList();
                assignedType = assignedType.GetGenericTypeDefinition();
            }

            // Exclusive-or: the check is denied when exactly one side is generic, and continues
            // when both are generic or neither is.
            if ((currentGenericArgs != null) ^ (assignedGenericArgs != null))
            {
                return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Denied);
            }

            if (currentGenericArgs != null)
            {
                // GenericArgumentsAreCompatible pairs arguments by position, so differing counts
                // are denied before any pairing happens.
                if (currentGenericArgs.Count != assignedGenericArgs.Count)
                {
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Denied);
                }

                if (!GenericArgumentsAreCompatible(currentGenericArgs, assignedGenericArgs))
                {
                    return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Denied);
                }
            }

            // A UDR class match is accepted at once and skips both the assignability test and the
            // buffer-size test below.
            if (assignedType.IsOfUdrClass(currentType))
            {
                return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Compatible);
            }
            
            // The assigned definition must be assignable to the current one and use a buffer size
            // of exactly 1; for example, a buffer size of 0 or 2 is denied.
            if (!currentType.IsAssignableFrom(assignedType) || newBehavior.BufferSize != 1)
            {
                return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Denied);
            }
            var currentTypeInterfaces = GetInterfacesFromNIType(currentType);
            var assignedTypeInterfaces = GetInterfacesFromNIType(assignedType);
            // This only decides the result when both sets are non-empty and the assigned set holds
            // every current entry. For example, current {I1} with assigned {I1} is Compatible, and
            // current {I1} with assigned {I1, I2} is RequiredOnCheckIn. Every other case falls
            // through to Compatible.
            if (currentTypeInterfaces.Any() && assignedTypeInterfaces.Any() &&
                currentTypeInterfaces.All(i => assignedTypeInterfaces.Contains(i)))
            {
                return new PropertyTypeCompatibilityResult(assignedTypeInterfaces.All(i => currentTypeInterfaces.Contains(i))
                    ? PropertyTypeCompatibility.Compatible
                    : PropertyTypeCompatibility.RequiredOnCheckIn);
            }

            return new PropertyTypeCompatibilityResult(PropertyTypeCompatibility.Compatible);
        }

        /// <summary>
        /// Generic types yield their constraints and composite types yield all ancestor interfaces
        /// and classes. Any other type yields an empty sequence, which sends the caller to its
        /// final Compatible result.
        /// </summary>
        private IEnumerable<NIType> GetInterfacesFromNIType(NIType type)
        {
            if (type.IsGeneric())
            {
                return type.GetConstraints();
            }
            else if (type.IsComposite())
            {
                return type.GetAllAncestorInterfacesAndClasses();
            }
            else
            {
                return Enumerable.Empty<NIType>();
            }
        }
        
        /// <summary>
        /// Each positional pair must have the current argument assignable from the assigned one.
        /// When the current argument is an array, both element types must also be equal, so an
        /// assignable array with a different element type is rejected.
        /// </summary>
        private static bool GenericArgumentsAreCompatible(
            IEnumerable<NIType> currentGenericArgs,
            IEnumerable<NIType> assignedGenericArgs)
        {
            return EnumerableHelper.Zip(currentGenericArgs, assignedGenericArgs).All(argPair =>
            {
                var argumentAssignedType = argPair.Value;
                var argumentCurrentType = argPair.Key;
                if (!argumentCurrentType.IsAssignableFrom(argumentAssignedType))
                {
                    return false;
                }
                return !argumentCurrentType.IsArray() ||
                       Equals(argumentCurrentType.GetElementType(), argumentAssignedType.GetElementType());
            });
        }
    }
}
