/*
 * Checks how control data types are described. It covers resolvers that map proxy property ids to
 * NITypes, and describers for ring and tree properties whose types depend on a bound data type. It
 * also covers the event data types built for tree selection and folding events. Each resolver,
 * describer or factory is built directly, and composite types are compared by their field names
 * and kinds rather than as whole types.
 */
using System.Linq;
using NationalInstruments.CommonModel;
using NationalInstruments.Controls.CommonModel;
using NationalInstruments.Controls.DataTypes;
using NationalInstruments.DataTypes;
using NationalInstruments.Dfir;
using Xunit;

namespace NationalInstruments.Controls.Tests
{
    public class DataTypesTests
    {
        [Fact]
        public void ProxyTypeResolvers_AnswerTheirOwnIdsAndPassOnTheRest()
        {
            // A resolver returns the type for the ids it knows.
            Assert.Equal(ControlsTypes.ScrollBarVisibility, new StringControlPropertyTypeResolver().ResolveType("StringControlProxy_ScrollBarVisibility"));
            Assert.Equal(new[] { "None", "Automatic" }, ControlsTypes.ScrollBarVisibility.ElementType.EnumItems);
            var subPanel = new SubPanelProxyPropertyTypeResolver();
            // The container bounds resolve to a cluster whose fields are Width then Height, in
            // that order.
            Assert.Equal(new[] { "Width", "Height" }, subPanel.ResolveType("SubPanelProxy_ContainerBounds").Fields.Select(f => f.Name));
            Assert.Equal(DfirTypes.VIReference, subPanel.ResolveType("SubPanelProxy_InsertedVI"));
            // An id the resolver does not know resolves to Unset, as the sub panel resolver does
            // for a string control id.
            Assert.True(subPanel.ResolveType("StringControlProxy_ScrollBarVisibility").IsUnset());
        }

        [Fact]
        public void RingDescriber_DescribesItemsAndValuesOnlyForABoundType()
        {
            // Bound to UInt32, the ring's ItemsAndValues property becomes an array of clusters
            // that pair a String with a value of the bound type.
            var bound = new RingBoundPropertyTypeDescriber(NITypes.UInt32);
            var itemsAndValues = bound.GetNITypeOfProperty("Anything", "ItemsAndValues");

            // DependentTypes holds one type, equal to the ItemsAndValues type obtained above.
            Assert.Equal(new[] { itemsAndValues }, bound.DependentTypes);
            Assert.Equal(new[] { NITypeKind.String, NITypeKind.UInt32 }, itemsAndValues.GetElementType().Fields.Select(f => f.Kind));
            // With ItemsAndValues as the first argument and Value as the second, the result is
            // Unset.
            Assert.True(bound.GetNITypeOfProperty("ItemsAndValues", "Value").IsUnset());
            // With an Unset bound type there are no dependent types at all.
            Assert.Empty(new RingBoundPropertyTypeDescriber(NIType.Unset).DependentTypes);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TreeDescriberAndSelectionEvent_FollowTheSelectionMode(bool single)
        {
            var data = NITypes.Double.MakeArray();
            // Single selection gives a String selection and a single Double as selected data.
            // Multiple selection gives a String array and the whole Double array.
            var selection = single ? NITypes.String : NITypes.StringArray1D;
            var selected = single ? NITypes.Double : data;
            var describer = new TreeBoundPropertyTypeDescriber(data, single);

            // The dependent types come in the order data, selection, selected data.
            Assert.Equal(new[] { data, selection, selected }, describer.DependentTypes);
            Assert.Equal(selected, describer.GetNITypeOfProperty("x", "SelectedData"));
            Assert.True(describer.GetNITypeOfProperty("x", "Other").IsUnset());

            // The selection changed event carries the old and new selection, both of the selection
            // type, then the selected data.
            var eventType = new TreeSelectionChangedEventDataFactory("Selection Changed", single, null)
                .CreateEventDataType(new PropertyBindingBehavior(data));
            Assert.Equal(new[] { "OldSelection", "NewSelection", "SelectedData" }, eventType.Fields.Select(f => f.Name));
            Assert.Equal(new[] { selection.Kind, selection.Kind, selected.Kind }, eventType.Fields.Select(f => f.Kind));
        }

        [Fact]
        public void FoldingEvent_CarriesTheLocationAndTheItemData()
        {
            // For a binding to an Int32 array, the folding event's Data field is an Int32, the
            // element type, and Location is a String.
            var eventType = new TreeItemFoldingChangedEventDataFactory("Item Opened", null)
                .CreateEventDataType(new PropertyBindingBehavior(NITypes.Int32.MakeArray()));

            Assert.Equal(new[] { "Location", "Data" }, eventType.Fields.Select(f => f.Name));
            Assert.Equal(new[] { NITypeKind.String, NITypeKind.Int32 }, eventType.Fields.Select(f => f.Kind));
        }
    }
}
