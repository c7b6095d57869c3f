// Stand-in for the host: what the editor asks of a numeric model (its value formatter), and the
// interfaces a numeric, a numeric pointer or a time-stamp owner is known by.
using System;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Converters;
using NationalInstruments.SourceModel;

namespace NationalInstruments.PanelCommon.SourceModel
{
    public interface INumericModel
    {
        /// <summary>The value formatter text; empty means the default one.</summary>
        string ValueFormatter { get; set; }

        /// <summary>The value formatter, parsed (the default one when the text is empty).</summary>
        NumericValueFormatterModel NumericValueFormatter { get; }

        /// <summary>The radix the value is shown in.</summary>
        RadixBase Radix { get; }

        /// <summary>Whether the radix is shown with the value.</summary>
        NationalInstruments.Core.SMVisibility RadixVisibility { get; }
    }

    public interface INumericTextModel : INumericModel
    {
    }

    public interface INumericPointerModel : INumericModel
    {
    }

    public interface INumericCustomDivisionsModel
    {
    }

    public interface ITimeValueFormatterOwner
    {
        SMTimeValueFormatter ValueFormatter { get; }
    }

    public static class INumericModelExtensions
    {
        /// <summary>The radix of a numeric that shows none.</summary>
        public static readonly RadixBase DefaultRadixBase = RadixBase.None;

        /// <summary>The formatter a numeric falls back to: general format, default digits.</summary>
        public static NumericValueFormatterModel GetDefaultValueFormatter(this INumericModel model) =>
            NumericValueFormatterModel.DefaultNumericValueFormatterModel;

        /// <summary>The formatter text the view shows: the model's own, or the default one's.</summary>
        public static string GetViewNumericValueFormatter(this INumericModel model) =>
            string.IsNullOrEmpty(model.ValueFormatter)
                ? NumericValueFormatterModelGenerator.Generate(model.GetDefaultValueFormatter())
                : model.ValueFormatter;

        /// <summary>The display format that shows the model's radix.</summary>
        public static NumericDisplayFormat GetDisplayFormatFromRadix(this INumericModel model) =>
            NumericValueFormatterParser.DisplayFormatOf(model.Radix);

        /// <summary>Edits the model's own formatter with <paramref name="change"/>.</summary>
        public static void ApplyNumericValueFormatterChange(this INumericModel model, Action<NumericValueFormatterModel> change) =>
            model.ApplyNumericValueFormatterChange(model.ValueFormatter, change);

        /// <summary>Sets <paramref name="formatter"/> as the model's formatter, after <paramref name="change"/> edits its parsed form.</summary>
        public static void ApplyNumericValueFormatterChange(this INumericModel model, string formatter, Action<NumericValueFormatterModel> change)
        {
            if (!NumericValueFormatterParser.TryParse(formatter, out var formatterModel))
            {
                formatterModel = model.GetDefaultValueFormatter();
            }
            change(formatterModel);
            model.ValueFormatter = NumericValueFormatterModelGenerator.Generate(formatterModel);
        }
    }
}
