using System;
using System.Linq;
using NationalInstruments.SourceModel;
using NationalInstruments.DataTypes;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;

namespace NationalInstruments.Controls.SourceModel
{
	/// <include file="SourceModelDoc.xml" path="doc/shouldRegenerateSource/*"/>
	public abstract class RefnumControlFactory : ControlFactory
	{
		/// <summary>The minimum height of an IO Name control when the Type sub-control is visible</summary>
		protected const float IONameControlMinHeightWhenTypeShown = 48f;
		/// <summary>The minimum height of an IO Name control when the Type sub-control is hidden</summary>
		protected const float IONameControlMinHeightWhenTypeHidden = 24f;

		/// <include file="SourceModelDoc.xml" path="doc/AddRefnumWithNamespaceClass/*"/>
		protected void AddRefnum(string namespaceName, string className, string baseName, ControlCreator controlCreator, ControlConfigurator controlConfigurator)
		{
			// Matches only types whose namespace and class both equal the captured names.
			Predicate<ICreateControlContext> predicate = context => RefnumAttributes.IsOfUdrNamespaceAndUdrClass(context.Type, namespaceName, className);
			AddPredicateMapping(predicate, baseName, controlCreator, controlConfigurator);
		}

		/// <include file="SourceModelDoc.xml" path="doc/AddRefnumWithNamespaceOnly/*"/>
		protected void AddRefnum(string namespaceName, string baseName, ControlCreator controlCreator, ControlConfigurator controlConfigurator)
		{
			// Matches any type in the namespace, whatever its class.
			Predicate<ICreateControlContext> predicate = context => RefnumAttributes.IsOfUdrNamespace(context.Type, namespaceName);
			AddPredicateMapping(predicate, baseName, controlCreator, controlConfigurator);
		}

		/// <summary>
		/// The default configurator for Refnum controls
		/// </summary>
		/// <param name="context">The context that exposes a query service for determining the data type of the ultimate control model</param>
		/// <param name="controlModel">The model of the control being configured</param>
		protected virtual void ConfigureGenericNameControl(ICreateControlContext context, UIModel controlModel)
		{
			// Models that are not IONameControlModel are left unchanged.
			var ioNameControlModel = controlModel as IONameControlModel;
			if (ioNameControlModel != null)
			{
				// The model is only configured when the type has both the namespace and the class
				// attribute.
				if (RefnumAttributes.HasRefnumUdrNamespaceAttribute(context.Type) && RefnumAttributes.HasRefnumUdrClassAttribute(context.Type))
				{
					ioNameControlModel.Width = 136f;
					ioNameControlModel.DataType = context.Type;
					// If there is no control model, or it is not an INameElement, these three
					// settings keep their current values.
					var model = context.QueryService<IControlModel>().FirstOrDefault() as INameElement;
					if (model != null)
					{
						ioNameControlModel.AllowUndefinedValues = model.AllowUndefinedValues;
						ioNameControlModel.MultipleSelectionMode = model.MultipleSelectionMode;
						ioNameControlModel.ShowType = model.ShowType;
					}

					// This runs after ShowType is copied, so the height follows the copied value:
					// 48 when the type is shown, 24 when hidden.
					ioNameControlModel.Height = ioNameControlModel.ShowType ? IONameControlMinHeightWhenTypeShown : IONameControlMinHeightWhenTypeHidden;
				}
			}
		}
	}
}
