namespace NationalInstruments.Controls.SourceModel
{
    using NationalInstruments.MocCommon.SourceModel;
    using NationalInstruments.SourceModel;
    using NationalInstruments.SourceModel.Rules;

    /// <summary>
    /// Factory class for ControlContainerMinimumSizeRule
    /// </summary>
    [ExportBatchRuleFactory(typeof(FunctionDefinition), typeof(GTypeControlDefinition))]
    public sealed class ControlContainerMinimumSizeRuleFactory : BatchRuleFactory<ControlContainerMinimumSizeRule>
    {
    }
}
