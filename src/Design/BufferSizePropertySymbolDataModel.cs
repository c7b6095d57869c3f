using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.DynamicProperties;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
	/// <summary>
	/// A data model that wraps the Monikered Buffers associated with a Bindable control
	/// </summary>
	public class BufferSizePropertySymbolDataModel : UIModelPropertySymbolDataModel
	{
		/// <summary>
		/// A single shared creator serves every request, and GetCreator always returns this
		/// instance.
		/// </summary>
		private static readonly BufferSizePropertySymbolDataModelCreator _creator = new BufferSizePropertySymbolDataModelCreator();

		#region Creators
		/// <summary>
		/// Primary way to retrieve a creator.  This assures we have only one instance of the creator
		/// </summary>
		/// <returns>The creator instance for Monikered Buffer IndivualViewModels</returns>
		public static PropertySymbolDataModelCreator GetCreator()
		{
			return _creator;
		}
		#endregion

		/// <summary>
		/// ViewModel is constructed here
		/// </summary>
		/// <param name="models">Bindable models the viewmodel will have</param>
		/// <param name="property">property that the IndivualViewModel will handle</param>
		public BufferSizePropertySymbolDataModel(IEnumerable<UIModel> models,
			PropertySymbol property)
			: base(models, property)
		{
			// Each bound model's buffer size provider is registered with this data model. Models
			// without a provider are skipped and so never notify it.
			var providers
				= from model in models
				  select model.ToBindable().GetBufferSizeProvider();

			foreach (IBufferSizeProvider provider in providers)
			{
				if (provider != null)
				{
					provider.RegisterForBufferSizeChanges(this);
				}
			}
		}

		/// <summary>
		/// Retrieved the value on one element
		/// </summary>
		/// <param name="model">The model from which we'll take the value</param>
		/// <returns>The value of our desired element</returns>
		protected override object GetValueOnOneElement(Element model)
		{
			IBufferSizeProvider provider = (model as UIModel).ToBindable().GetBufferSizeProvider();
			// Models without a provider report 0 rather than failing.
			return (provider != null) ? provider.BufferSize : 0;
		}
		/// <summary>
		/// Sets the value on one element.
		/// </summary>
		/// <param name="model">The model that we want to set the value for.</param>
		/// <param name="value">The value we're setting.</param>
		protected override void SetValueOnOneElement(Element model, object value)
		{
			IBufferSizeProvider provider = (model as UIModel).ToBindable().GetBufferSizeProvider();
			if (provider != null)
			{
				// The value must be a boxed int. Models without a provider ignore the write.
				provider.BufferSize = (int)value;
			}
		}
	}

	/// <summary>
	/// Creator for BufferSizePropertySymbolDataModels
	/// </summary>
	public class BufferSizePropertySymbolDataModelCreator : PropertySymbolDataModelCreator
	{
		/// <summary>
		/// Constructs the viewmodel.
		/// </summary>
		/// <param name="models">The models that will be attached to the viewmodel</param>
		/// <param name="property">The property that will be attached to the viewmodel</param>
		/// <param name="propertyType">propertyType will always be null for now</param>
		/// <param name="startTransaction">If this is true, it specifies you want one transaction per viewmodel.
		/// Otherwise, you need to start the transactions yourself.</param>
		/// <returns>The IndevidualViewModel</returns>
		protected override PropertySymbolDataModel ConstructDataModel(
			IEnumerable<Element> models,
			PropertySymbol property,
			Type propertyType,
			bool startTransaction)
		{
			// Create our viewmodel just as we planned
			var boundModels = models.OfType<UIModel>();
			// Elements that are not UI models are filtered out before construction.
			var vm = new BufferSizePropertySymbolDataModel(boundModels, property);
			return vm;
		}

		/// <summary>
		/// Create *one* data model for the UI models among the given models.
		/// </summary>
		/// <param name="models">Models either supporting or going to support the propertyType.</param>
		/// <param name="property">Corresponds to the PropertySymbol of models that the data models editor will be editing.</param>
		/// <param name="handler">The handler for viewmodel changes.</param>
		/// <param name="startTransaction">True if we need a transaction around each data model we create.</param>
		/// <returns>The new data model</returns>
		public override PropertySymbolDataModel AttemptToCreate(
		   IEnumerable<Element> models,
		   PropertySymbol property,
		   PropertyChangedEventHandler handler,
		   bool startTransaction)
		{
			// return it
			return ConstructDataModel(models, property, null, startTransaction);
		}
	}
}
