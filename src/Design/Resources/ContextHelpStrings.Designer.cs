namespace NationalInstruments.Controls.Design.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ContextHelpStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ContextHelpStrings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NationalInstruments.Controls.Design.Resources.ContextHelpStrings", typeof(ContextHelpStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string ArrayViewerModel_Description {
            get {
                return ResourceManager.GetString("ArrayViewerModel_Description", resourceCulture);
            }
        }

        internal static string ArrayViewerModel_Name {
            get {
                return ResourceManager.GetString("ArrayViewerModel_Name", resourceCulture);
            }
        }

        internal static string AttitudeModel_Description {
            get {
                return ResourceManager.GetString("AttitudeModel_Description", resourceCulture);
            }
        }

        internal static string AttitudeModel_Name {
            get {
                return ResourceManager.GetString("AttitudeModel_Name", resourceCulture);
            }
        }

        internal static string BooleanButtonModel_Description {
            get {
                return ResourceManager.GetString("BooleanButtonModel_Description", resourceCulture);
            }
        }

        internal static string BooleanButtonModel_Name {
            get {
                return ResourceManager.GetString("BooleanButtonModel_Name", resourceCulture);
            }
        }

        internal static string BooleanLEDModel_Description {
            get {
                return ResourceManager.GetString("BooleanLEDModel_Description", resourceCulture);
            }
        }

        internal static string BooleanLEDModel_Name {
            get {
                return ResourceManager.GetString("BooleanLEDModel_Name", resourceCulture);
            }
        }

        internal static string BooleanSwitchModel_Description {
            get {
                return ResourceManager.GetString("BooleanSwitchModel_Description", resourceCulture);
            }
        }

        internal static string BooleanSwitchModel_Name {
            get {
                return ResourceManager.GetString("BooleanSwitchModel_Name", resourceCulture);
            }
        }

        internal static string ByteViewerModel_Description {
            get {
                return ResourceManager.GetString("ByteViewerModel_Description", resourceCulture);
            }
        }

        internal static string ByteViewerModel_Name {
            get {
                return ResourceManager.GetString("ByteViewerModel_Name", resourceCulture);
            }
        }

        internal static string CartesianAxisModel_Name {
            get {
                return ResourceManager.GetString("CartesianAxisModel_Name", resourceCulture);
            }
        }

        internal static string CartesianGraphModel_Description {
            get {
                return ResourceManager.GetString("CartesianGraphModel_Description", resourceCulture);
            }
        }

        internal static string CartesianGraphModel_Name {
            get {
                return ResourceManager.GetString("CartesianGraphModel_Name", resourceCulture);
            }
        }

        internal static string CartesianPlotModel_Name {
            get {
                return ResourceManager.GetString("CartesianPlotModel_Name", resourceCulture);
            }
        }

        internal static string ChartModel_Description {
            get {
                return ResourceManager.GetString("ChartModel_Description", resourceCulture);
            }
        }

        internal static string ChartModel_Name {
            get {
                return ResourceManager.GetString("ChartModel_Name", resourceCulture);
            }
        }

        internal static string ClusterModel_Description {
            get {
                return ResourceManager.GetString("ClusterModel_Description", resourceCulture);
            }
        }

        internal static string ClusterModel_Name {
            get {
                return ResourceManager.GetString("ClusterModel_Name", resourceCulture);
            }
        }

        internal static string ColorScaleModel_Name {
            get {
                return ResourceManager.GetString("ColorScaleModel_Name", resourceCulture);
            }
        }

        internal static string ComboBoxSelectorInfoModel_Name {
            get {
                return ResourceManager.GetString("ComboBoxSelectorInfoModel_Name", resourceCulture);
            }
        }

        internal static string ComboBoxSelectorModel_Description {
            get {
                return ResourceManager.GetString("ComboBoxSelectorModel_Description", resourceCulture);
            }
        }

        internal static string ComboBoxSelectorModel_Name {
            get {
                return ResourceManager.GetString("ComboBoxSelectorModel_Name", resourceCulture);
            }
        }

        internal static string CompassModel_Description {
            get {
                return ResourceManager.GetString("CompassModel_Description", resourceCulture);
            }
        }

        internal static string CompassModel_Name {
            get {
                return ResourceManager.GetString("CompassModel_Name", resourceCulture);
            }
        }

        internal static string CursorLegendModel_Description {
            get {
                return ResourceManager.GetString("CursorLegendModel_Description", resourceCulture);
            }
        }

        internal static string CursorLegendModel_Name {
            get {
                return ResourceManager.GetString("CursorLegendModel_Name", resourceCulture);
            }
        }

        internal static string DigitalAxisModel_Name {
            get {
                return ResourceManager.GetString("DigitalAxisModel_Name", resourceCulture);
            }
        }

        internal static string DigitalGraphModel_Name {
            get {
                return ResourceManager.GetString("DigitalGraphModel_Name", resourceCulture);
            }
        }

        internal static string DigitalPlotModel_Name {
            get {
                return ResourceManager.GetString("DigitalPlotModel_Name", resourceCulture);
            }
        }

        internal static string DigitalSignalPlotModel_Name {
            get {
                return ResourceManager.GetString("DigitalSignalPlotModel_Name", resourceCulture);
            }
        }

        internal static string DigitalTableModel_Name {
            get {
                return ResourceManager.GetString("DigitalTableModel_Name", resourceCulture);
            }
        }

        internal static string DigitalWaveformViewerModel_Name {
            get {
                return ResourceManager.GetString("DigitalWaveformViewerModel_Name", resourceCulture);
            }
        }

        internal static string DropDownSelectorModel_Description {
            get {
                return ResourceManager.GetString("DropDownSelectorModel_Description", resourceCulture);
            }
        }

        internal static string DropDownSelectorModel_Name {
            get {
                return ResourceManager.GetString("DropDownSelectorModel_Name", resourceCulture);
            }
        }

        internal static string EnumSelectorInfoModel_Name {
            get {
                return ResourceManager.GetString("EnumSelectorInfoModel_Name", resourceCulture);
            }
        }

        internal static string EnumSelectorModel_Description {
            get {
                return ResourceManager.GetString("EnumSelectorModel_Description", resourceCulture);
            }
        }

        internal static string EnumSelectorModel_Name {
            get {
                return ResourceManager.GetString("EnumSelectorModel_Name", resourceCulture);
            }
        }

        internal static string FuelGaugeModel_Description {
            get {
                return ResourceManager.GetString("FuelGaugeModel_Description", resourceCulture);
            }
        }

        internal static string FuelGaugeModel_Name {
            get {
                return ResourceManager.GetString("FuelGaugeModel_Name", resourceCulture);
            }
        }

        internal static string GaugeModel_Description {
            get {
                return ResourceManager.GetString("GaugeModel_Description", resourceCulture);
            }
        }

        internal static string GaugeModel_Name {
            get {
                return ResourceManager.GetString("GaugeModel_Name", resourceCulture);
            }
        }

        internal static string GraphToolsModel_Description {
            get {
                return ResourceManager.GetString("GraphToolsModel_Description", resourceCulture);
            }
        }

        internal static string GraphToolsModel_Name {
            get {
                return ResourceManager.GetString("GraphToolsModel_Name", resourceCulture);
            }
        }

        internal static string GridLineModel_Name {
            get {
                return ResourceManager.GetString("GridLineModel_Name", resourceCulture);
            }
        }

        internal static string GridLinesModel_Name {
            get {
                return ResourceManager.GetString("GridLinesModel_Name", resourceCulture);
            }
        }

        internal static string GuidelineModel_Name {
            get {
                return ResourceManager.GetString("GuidelineModel_Name", resourceCulture);
            }
        }

        internal static string HtmlContainerModel_Description {
            get {
                return ResourceManager.GetString("HtmlContainerModel_Description", resourceCulture);
            }
        }

        internal static string HtmlContainerModel_Name {
            get {
                return ResourceManager.GetString("HtmlContainerModel_Name", resourceCulture);
            }
        }

        internal static string HyperlinkControlModel_Description {
            get {
                return ResourceManager.GetString("HyperlinkControlModel_Description", resourceCulture);
            }
        }

        internal static string HyperlinkControlModel_Name {
            get {
                return ResourceManager.GetString("HyperlinkControlModel_Name", resourceCulture);
            }
        }

        internal static string ImageModel_Name {
            get {
                return ResourceManager.GetString("ImageModel_Name", resourceCulture);
            }
        }

        internal static string IntensityGraphModel_Description {
            get {
                return ResourceManager.GetString("IntensityGraphModel_Description", resourceCulture);
            }
        }

        internal static string IntensityGraphModel_Name {
            get {
                return ResourceManager.GetString("IntensityGraphModel_Name", resourceCulture);
            }
        }

        internal static string IONameControlModel_Description {
            get {
                return ResourceManager.GetString("IONameControlModel_Description", resourceCulture);
            }
        }

        internal static string IONameControlModel_Name {
            get {
                return ResourceManager.GetString("IONameControlModel_Name", resourceCulture);
            }
        }

        internal static string KnobModel_Description {
            get {
                return ResourceManager.GetString("KnobModel_Description", resourceCulture);
            }
        }

        internal static string KnobModel_Name {
            get {
                return ResourceManager.GetString("KnobModel_Name", resourceCulture);
            }
        }

        internal static string LabelModel_Description {
            get {
                return ResourceManager.GetString("LabelModel_Description", resourceCulture);
            }
        }

        internal static string LabelModel_Name {
            get {
                return ResourceManager.GetString("LabelModel_Name", resourceCulture);
            }
        }

        internal static string LayoutPanelModel_Description {
            get {
                return ResourceManager.GetString("LayoutPanelModel_Description", resourceCulture);
            }
        }

        internal static string LayoutPanelModel_Name {
            get {
                return ResourceManager.GetString("LayoutPanelModel_Name", resourceCulture);
            }
        }

        internal static string ListBoxModel_Description {
            get {
                return ResourceManager.GetString("ListBoxModel_Description", resourceCulture);
            }
        }

        internal static string ListBoxModel_Name {
            get {
                return ResourceManager.GetString("ListBoxModel_Name", resourceCulture);
            }
        }

        internal static string ListBoxSelectorModel_Description {
            get {
                return ResourceManager.GetString("ListBoxSelectorModel_Description", resourceCulture);
            }
        }

        internal static string ListBoxSelectorModel_Name {
            get {
                return ResourceManager.GetString("ListBoxSelectorModel_Name", resourceCulture);
            }
        }

        internal static string LVCheckBoxModel_Description {
            get {
                return ResourceManager.GetString("LVCheckBoxModel_Description", resourceCulture);
            }
        }

        internal static string LVCheckBoxModel_Name {
            get {
                return ResourceManager.GetString("LVCheckBoxModel_Name", resourceCulture);
            }
        }

        internal static string LVColorBoxModel_Description {
            get {
                return ResourceManager.GetString("LVColorBoxModel_Description", resourceCulture);
            }
        }

        internal static string LVColorBoxModel_Name {
            get {
                return ResourceManager.GetString("LVColorBoxModel_Name", resourceCulture);
            }
        }

        internal static string LVDataGridColumnModel_Name {
            get {
                return ResourceManager.GetString("LVDataGridColumnModel_Name", resourceCulture);
            }
        }

        internal static string LVDataGridModel_Name {
            get {
                return ResourceManager.GetString("LVDataGridModel_Name", resourceCulture);
            }
        }

        internal static string LVLinearProgressBarModel_Description {
            get {
                return ResourceManager.GetString("LVLinearProgressBarModel_Description", resourceCulture);
            }
        }

        internal static string LVLinearProgressBarModel_Name {
            get {
                return ResourceManager.GetString("LVLinearProgressBarModel_Name", resourceCulture);
            }
        }

        internal static string LVRadialProgressBarModel_Description {
            get {
                return ResourceManager.GetString("LVRadialProgressBarModel_Description", resourceCulture);
            }
        }

        internal static string LVRadialProgressBarModel_Name {
            get {
                return ResourceManager.GetString("LVRadialProgressBarModel_Name", resourceCulture);
            }
        }

        internal static string LVRadioButtonModel_Description {
            get {
                return ResourceManager.GetString("LVRadioButtonModel_Description", resourceCulture);
            }
        }

        internal static string LVRadioButtonModel_Name {
            get {
                return ResourceManager.GetString("LVRadioButtonModel_Name", resourceCulture);
            }
        }

        internal static string LVTabControlModel_Description {
            get {
                return ResourceManager.GetString("LVTabControlModel_Description", resourceCulture);
            }
        }

        internal static string LVTabControlModel_Name {
            get {
                return ResourceManager.GetString("LVTabControlModel_Name", resourceCulture);
            }
        }

        internal static string LVTabItemModel {
            get {
                return ResourceManager.GetString("LVTabItemModel", resourceCulture);
            }
        }

        internal static string LVTabItemModel_Description {
            get {
                return ResourceManager.GetString("LVTabItemModel_Description", resourceCulture);
            }
        }

        internal static string LVTabItemModel_Name {
            get {
                return ResourceManager.GetString("LVTabItemModel_Name", resourceCulture);
            }
        }

        internal static string MaskedInputControlModel_Name {
            get {
                return ResourceManager.GetString("MaskedInputControlModel_Name", resourceCulture);
            }
        }

        internal static string MeterModel_Description {
            get {
                return ResourceManager.GetString("MeterModel_Description", resourceCulture);
            }
        }

        internal static string MeterModel_Name {
            get {
                return ResourceManager.GetString("MeterModel_Name", resourceCulture);
            }
        }

        internal static string MultiColumnListBoxModel_Name {
            get {
                return ResourceManager.GetString("MultiColumnListBoxModel_Name", resourceCulture);
            }
        }

        internal static string NIListBoxModel_Description {
            get {
                return ResourceManager.GetString("NIListBoxModel_Description", resourceCulture);
            }
        }

        internal static string NIListBoxModel_Name {
            get {
                return ResourceManager.GetString("NIListBoxModel_Name", resourceCulture);
            }
        }

        internal static string NumericTextBoxModel_Description {
            get {
                return ResourceManager.GetString("NumericTextBoxModel_Description", resourceCulture);
            }
        }

        internal static string NumericTextBoxModel_Name {
            get {
                return ResourceManager.GetString("NumericTextBoxModel_Name", resourceCulture);
            }
        }

        internal static string ObtainJavaScriptReference_Description {
            get {
                return ResourceManager.GetString("ObtainJavaScriptReference_Description", resourceCulture);
            }
        }

        internal static string ObtainJavaScriptReference_error_in_Description {
            get {
                return ResourceManager.GetString("ObtainJavaScriptReference_error in_Description", resourceCulture);
            }
        }

        internal static string ObtainJavaScriptReference_error_in_Name {
            get {
                return ResourceManager.GetString("ObtainJavaScriptReference_error in_Name", resourceCulture);
            }
        }

        internal static string ObtainJavaScriptReference_error_out_Description {
            get {
                return ResourceManager.GetString("ObtainJavaScriptReference_error out_Description", resourceCulture);
            }
        }

        internal static string ObtainJavaScriptReference_error_out_Name {
            get {
                return ResourceManager.GetString("ObtainJavaScriptReference_error out_Name", resourceCulture);
            }
        }

        internal static string ObtainJavaScriptReference_javascript_reference_out_Description {
            get {
                return ResourceManager.GetString("ObtainJavaScriptReference_javascript reference out_Description", resourceCulture);
            }
        }

        internal static string ObtainJavaScriptReference_javascript_reference_out_Name {
            get {
                return ResourceManager.GetString("ObtainJavaScriptReference_javascript reference out_Name", resourceCulture);
            }
        }

        internal static string ObtainJavaScriptReference_Name {
            get {
                return ResourceManager.GetString("ObtainJavaScriptReference_Name", resourceCulture);
            }
        }

        internal static string ObtainJavaScriptReference_reference_in_Description {
            get {
                return ResourceManager.GetString("ObtainJavaScriptReference_reference in_Description", resourceCulture);
            }
        }

        internal static string ObtainJavaScriptReference_reference_in_Name {
            get {
                return ResourceManager.GetString("ObtainJavaScriptReference_reference in_Name", resourceCulture);
            }
        }

        internal static string ObtainJavaScriptReference_reference_out_Description {
            get {
                return ResourceManager.GetString("ObtainJavaScriptReference_reference out_Description", resourceCulture);
            }
        }

        internal static string ObtainJavaScriptReference_reference_out_Name {
            get {
                return ResourceManager.GetString("ObtainJavaScriptReference_reference out_Name", resourceCulture);
            }
        }

        internal static string OdometerModel_Description {
            get {
                return ResourceManager.GetString("OdometerModel_Description", resourceCulture);
            }
        }

        internal static string OdometerModel_Name {
            get {
                return ResourceManager.GetString("OdometerModel_Name", resourceCulture);
            }
        }

        internal static string OpaqueRefnumModel_Name {
            get {
                return ResourceManager.GetString("OpaqueRefnumModel_Name", resourceCulture);
            }
        }

        internal static string PasswordControlModel_Description {
            get {
                return ResourceManager.GetString("PasswordControlModel_Description", resourceCulture);
            }
        }

        internal static string PasswordControlModel_Name {
            get {
                return ResourceManager.GetString("PasswordControlModel_Name", resourceCulture);
            }
        }

        internal static string PathSelectorModel_Description {
            get {
                return ResourceManager.GetString("PathSelectorModel_Description", resourceCulture);
            }
        }

        internal static string PathSelectorModel_Name {
            get {
                return ResourceManager.GetString("PathSelectorModel_Name", resourceCulture);
            }
        }

        internal static string PictureControlModel_Name {
            get {
                return ResourceManager.GetString("PictureControlModel_Name", resourceCulture);
            }
        }

        internal static string PictureDisplayModel_Description {
            get {
                return ResourceManager.GetString("PictureDisplayModel_Description", resourceCulture);
            }
        }

        internal static string PictureDisplayModel_Name {
            get {
                return ResourceManager.GetString("PictureDisplayModel_Name", resourceCulture);
            }
        }

        internal static string PictureModel_Description {
            get {
                return ResourceManager.GetString("PictureModel_Description", resourceCulture);
            }
        }

        internal static string PictureModel_Name {
            get {
                return ResourceManager.GetString("PictureModel_Name", resourceCulture);
            }
        }

        internal static string PlotLegendModel_Description {
            get {
                return ResourceManager.GetString("PlotLegendModel_Description", resourceCulture);
            }
        }

        internal static string PlotLegendModel_Name {
            get {
                return ResourceManager.GetString("PlotLegendModel_Name", resourceCulture);
            }
        }

        internal static string PlotRendererModel_Name {
            get {
                return ResourceManager.GetString("PlotRendererModel_Name", resourceCulture);
            }
        }

        internal static string PolarAngularAxisModel_Name {
            get {
                return ResourceManager.GetString("PolarAngularAxisModel_Name", resourceCulture);
            }
        }

        internal static string PolarGraphModel_Description {
            get {
                return ResourceManager.GetString("PolarGraphModel_Description", resourceCulture);
            }
        }

        internal static string PolarGraphModel_Name {
            get {
                return ResourceManager.GetString("PolarGraphModel_Name", resourceCulture);
            }
        }

        internal static string PolarPlotModel_Name {
            get {
                return ResourceManager.GetString("PolarPlotModel_Name", resourceCulture);
            }
        }

        internal static string PolarRadiusAxisModel_Name {
            get {
                return ResourceManager.GetString("PolarRadiusAxisModel_Name", resourceCulture);
            }
        }

        internal static string Property_ArrayViewerModel_ArrayElement_Name {
            get {
                return ResourceManager.GetString("Property_ArrayViewerModel_ArrayElement_Name", resourceCulture);
            }
        }

        internal static string Property_ArrayViewerModel_Columns_Name {
            get {
                return ResourceManager.GetString("Property_ArrayViewerModel_Columns_Name", resourceCulture);
            }
        }

        internal static string Property_ArrayViewerModel_DefaultElementValue_Name {
            get {
                return ResourceManager.GetString("Property_ArrayViewerModel_DefaultElementValue_Name", resourceCulture);
            }
        }

        internal static string Property_ArrayViewerModel_Dimensions_Name {
            get {
                return ResourceManager.GetString("Property_ArrayViewerModel_Dimensions_Name", resourceCulture);
            }
        }

        internal static string Property_ArrayViewerModel_ElementType_Name {
            get {
                return ResourceManager.GetString("Property_ArrayViewerModel_ElementType_Name", resourceCulture);
            }
        }

        internal static string Property_ArrayViewerModel_FixedSize_Name {
            get {
                return ResourceManager.GetString("Property_ArrayViewerModel_FixedSize_Name", resourceCulture);
            }
        }

        internal static string Property_ArrayViewerModel_IndexVisibility_Name {
            get {
                return ResourceManager.GetString("Property_ArrayViewerModel_IndexVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_ArrayViewerModel_IsFixedSize_Name {
            get {
                return ResourceManager.GetString("Property_ArrayViewerModel_IsFixedSize_Name", resourceCulture);
            }
        }

        internal static string Property_ArrayViewerModel_Orientation_Name {
            get {
                return ResourceManager.GetString("Property_ArrayViewerModel_Orientation_Name", resourceCulture);
            }
        }

        internal static string Property_ArrayViewerModel_Rows_Name {
            get {
                return ResourceManager.GetString("Property_ArrayViewerModel_Rows_Name", resourceCulture);
            }
        }

        internal static string Property_ArrayViewerModel_Value_Name {
            get {
                return ResourceManager.GetString("Property_ArrayViewerModel_Value_Name", resourceCulture);
            }
        }

        internal static string Property_AttitudeModel_InteractionMode_Name {
            get {
                return ResourceManager.GetString("Property_AttitudeModel_InteractionMode_Name", resourceCulture);
            }
        }

        internal static string Property_AttitudeModel_LowerBackground_Name {
            get {
                return ResourceManager.GetString("Property_AttitudeModel_LowerBackground_Name", resourceCulture);
            }
        }

        internal static string Property_AttitudeModel_LowerForeground_Name {
            get {
                return ResourceManager.GetString("Property_AttitudeModel_LowerForeground_Name", resourceCulture);
            }
        }

        internal static string Property_AttitudeModel_Pitch_Name {
            get {
                return ResourceManager.GetString("Property_AttitudeModel_Pitch_Name", resourceCulture);
            }
        }

        internal static string Property_AttitudeModel_Roll_Name {
            get {
                return ResourceManager.GetString("Property_AttitudeModel_Roll_Name", resourceCulture);
            }
        }

        internal static string Property_AttitudeModel_UpperBackground_Name {
            get {
                return ResourceManager.GetString("Property_AttitudeModel_UpperBackground_Name", resourceCulture);
            }
        }

        internal static string Property_AttitudeModel_UpperForeground_Name {
            get {
                return ResourceManager.GetString("Property_AttitudeModel_UpperForeground_Name", resourceCulture);
            }
        }

        internal static string Property_AxisModel_BaselineAlignment {
            get {
                return ResourceManager.GetString("Property_AxisModel_BaselineAlignment", resourceCulture);
            }
        }

        internal static string Property_AxisModel_LabelVisibility {
            get {
                return ResourceManager.GetString("Property_AxisModel_LabelVisibility", resourceCulture);
            }
        }

        internal static string Property_AxisModel_MajorGridLines_Name {
            get {
                return ResourceManager.GetString("Property_AxisModel_MajorGridLines_Name", resourceCulture);
            }
        }

        internal static string Property_AxisModel_Mode {
            get {
                return ResourceManager.GetString("Property_AxisModel_Mode", resourceCulture);
            }
        }

        internal static string Property_AxisModel_TickVisibility {
            get {
                return ResourceManager.GetString("Property_AxisModel_TickVisibility", resourceCulture);
            }
        }

        internal static string Property_BooleanButtonModel_Direction_Name {
            get {
                return ResourceManager.GetString("Property_BooleanButtonModel_Direction_Name", resourceCulture);
            }
        }

        internal static string Property_BooleanButtonModel_Shape_Name {
            get {
                return ResourceManager.GetString("Property_BooleanButtonModel_Shape_Name", resourceCulture);
            }
        }

        internal static string Property_BooleanContentButtonModel_FalseContent_Name {
            get {
                return ResourceManager.GetString("Property_BooleanContentButtonModel_FalseContent_Name", resourceCulture);
            }
        }

        internal static string Property_BooleanContentButtonModel_TrueContent_Name {
            get {
                return ResourceManager.GetString("Property_BooleanContentButtonModel_TrueContent_Name", resourceCulture);
            }
        }

        internal static string Property_BooleanControlModel_ClickMode_Name {
            get {
                return ResourceManager.GetString("Property_BooleanControlModel_ClickMode_Name", resourceCulture);
            }
        }

        internal static string Property_BooleanControlModel_Content_Name {
            get {
                return ResourceManager.GetString("Property_BooleanControlModel_Content_Name", resourceCulture);
            }
        }

        internal static string Property_BooleanControlModel_ContentVisibility_Name {
            get {
                return ResourceManager.GetString("Property_BooleanControlModel_ContentVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_BooleanControlModel_IsMomentary_Name {
            get {
                return ResourceManager.GetString("Property_BooleanControlModel_IsMomentary_Name", resourceCulture);
            }
        }

        internal static string Property_BooleanControlModel_IsReadOnly_Name {
            get {
                return ResourceManager.GetString("Property_BooleanControlModel_IsReadOnly_Name", resourceCulture);
            }
        }

        internal static string Property_BooleanControlModel_Latch_Name {
            get {
                return ResourceManager.GetString("Property_BooleanControlModel_Latch_Name", resourceCulture);
            }
        }

        internal static string Property_BooleanControlModel_Value_Name {
            get {
                return ResourceManager.GetString("Property_BooleanControlModel_Value_Name", resourceCulture);
            }
        }

        internal static string Property_BooleanLEDModel_OffColor_Name {
            get {
                return ResourceManager.GetString("Property_BooleanLEDModel_OffColor_Name", resourceCulture);
            }
        }

        internal static string Property_BooleanLEDModel_OnColor_Name {
            get {
                return ResourceManager.GetString("Property_BooleanLEDModel_OnColor_Name", resourceCulture);
            }
        }

        internal static string Property_BooleanLEDModel_Shape_Name {
            get {
                return ResourceManager.GetString("Property_BooleanLEDModel_Shape_Name", resourceCulture);
            }
        }

        internal static string Property_BooleanSwitchModel_Orientation_Name {
            get {
                return ResourceManager.GetString("Property_BooleanSwitchModel_Orientation_Name", resourceCulture);
            }
        }

        internal static string Property_BooleanSwitchModel_Shape_Name {
            get {
                return ResourceManager.GetString("Property_BooleanSwitchModel_Shape_Name", resourceCulture);
            }
        }

        internal static string Property_CartesianAxisModel_Adjuster_Name {
            get {
                return ResourceManager.GetString("Property_CartesianAxisModel_Adjuster_Name", resourceCulture);
            }
        }

        internal static string Property_CartesianAxisModel_Orientation_Name {
            get {
                return ResourceManager.GetString("Property_CartesianAxisModel_Orientation_Name", resourceCulture);
            }
        }

        internal static string Property_CartesianAxisModel_Range_Name {
            get {
                return ResourceManager.GetString("Property_CartesianAxisModel_Range_Name", resourceCulture);
            }
        }

        internal static string Property_CartesianAxisModel_ScaleKind_Name {
            get {
                return ResourceManager.GetString("Property_CartesianAxisModel_ScaleKind_Name", resourceCulture);
            }
        }

        internal static string Property_CartesianAxisModel_ValueType_Name {
            get {
                return ResourceManager.GetString("Property_CartesianAxisModel_ValueType_Name", resourceCulture);
            }
        }

        internal static string Property_CartesianGraphModel_PlotAreaMargin_Name {
            get {
                return ResourceManager.GetString("Property_CartesianGraphModel_PlotAreaMargin_Name", resourceCulture);
            }
        }

        internal static string Property_CartesianGraphModel_PreferIndexData_Name {
            get {
                return ResourceManager.GetString("Property_CartesianGraphModel_PreferIndexData_Name", resourceCulture);
            }
        }

        internal static string Property_CartesianGraphModel_RenderMode_Name {
            get {
                return ResourceManager.GetString("Property_CartesianGraphModel_RenderMode_Name", resourceCulture);
            }
        }

        internal static string Property_CartesianGraphModel_SuppressScaleLayout_Name {
            get {
                return ResourceManager.GetString("Property_CartesianGraphModel_SuppressScaleLayout_Name", resourceCulture);
            }
        }

        internal static string Property_CartesianPlotModel_HorizontalScale_Name {
            get {
                return ResourceManager.GetString("Property_CartesianPlotModel_HorizontalScale_Name", resourceCulture);
            }
        }

        internal static string Property_CartesianPlotModel_VerticalScale_Name {
            get {
                return ResourceManager.GetString("Property_CartesianPlotModel_VerticalScale_Name", resourceCulture);
            }
        }

        internal static string Property_ColorScaleModel_Adjuster_Name {
            get {
                return ResourceManager.GetString("Property_ColorScaleModel_Adjuster_Name", resourceCulture);
            }
        }

        internal static string Property_ColorScaleModel_HighColor_Name {
            get {
                return ResourceManager.GetString("Property_ColorScaleModel_HighColor_Name", resourceCulture);
            }
        }

        internal static string Property_ColorScaleModel_LowColor_Name {
            get {
                return ResourceManager.GetString("Property_ColorScaleModel_LowColor_Name", resourceCulture);
            }
        }

        internal static string Property_ColorScaleModel_Markers_Name {
            get {
                return ResourceManager.GetString("Property_ColorScaleModel_Markers_Name", resourceCulture);
            }
        }

        internal static string Property_ColorScaleModel_ScaleKind_Name {
            get {
                return ResourceManager.GetString("Property_ColorScaleModel_ScaleKind_Name", resourceCulture);
            }
        }

        internal static string Property_ComboBoxSelectorModel_AllowDifferentText_Name {
            get {
                return ResourceManager.GetString("Property_ComboBoxSelectorModel_AllowDifferentText_Name", resourceCulture);
            }
        }

        internal static string Property_CompassModel_InteractionMode_Name {
            get {
                return ResourceManager.GetString("Property_CompassModel_InteractionMode_Name", resourceCulture);
            }
        }

        internal static string Property_CompassModel_NumericHeadingVisibility_Name {
            get {
                return ResourceManager.GetString("Property_CompassModel_NumericHeadingVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_CompassModel_ReverseNeedleVisibility_Name {
            get {
                return ResourceManager.GetString("Property_CompassModel_ReverseNeedleVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_CompassModel_UseAnimation_Name {
            get {
                return ResourceManager.GetString("Property_CompassModel_UseAnimation_Name", resourceCulture);
            }
        }

        internal static string Property_ControlSize_LargeHeight_Name {
            get {
                return ResourceManager.GetString("Property_ControlSize_LargeHeight_Name", resourceCulture);
            }
        }

        internal static string Property_ControlSize_LargeWidth_Name {
            get {
                return ResourceManager.GetString("Property_ControlSize_LargeWidth_Name", resourceCulture);
            }
        }

        internal static string Property_ControlSize_MediumHeight_Name {
            get {
                return ResourceManager.GetString("Property_ControlSize_MediumHeight_Name", resourceCulture);
            }
        }

        internal static string Property_ControlSize_MediumWidth_Name {
            get {
                return ResourceManager.GetString("Property_ControlSize_MediumWidth_Name", resourceCulture);
            }
        }

        internal static string Property_ControlSize_SmallHeight_Name {
            get {
                return ResourceManager.GetString("Property_ControlSize_SmallHeight_Name", resourceCulture);
            }
        }

        internal static string Property_ControlSize_SmallWidth_Name {
            get {
                return ResourceManager.GetString("Property_ControlSize_SmallWidth_Name", resourceCulture);
            }
        }

        internal static string Property_ControlSize_TargetControlsId_Name {
            get {
                return ResourceManager.GetString("Property_ControlSize_TargetControlsId_Name", resourceCulture);
            }
        }

        internal static string Property_CursorLegendModel_CursorsSource_Name {
            get {
                return ResourceManager.GetString("Property_CursorLegendModel_CursorsSource_Name", resourceCulture);
            }
        }

        internal static string Property_CursorLegendModel_DefaultCursorForeground_Name {
            get {
                return ResourceManager.GetString("Property_CursorLegendModel_DefaultCursorForeground_Name", resourceCulture);
            }
        }

        internal static string Property_CursorLegendModel_DefaultCursorValuePresenter_Name {
            get {
                return ResourceManager.GetString("Property_CursorLegendModel_DefaultCursorValuePresenter_Name", resourceCulture);
            }
        }

        internal static string Property_CursorModel_CrosshairBrush_Name {
            get {
                return ResourceManager.GetString("Property_CursorModel_CrosshairBrush_Name", resourceCulture);
            }
        }

        internal static string Property_CursorModel_Foreground_Name {
            get {
                return ResourceManager.GetString("Property_CursorModel_Foreground_Name", resourceCulture);
            }
        }

        internal static string Property_CursorModel_HorizontalCrosshairLength_Name {
            get {
                return ResourceManager.GetString("Property_CursorModel_HorizontalCrosshairLength_Name", resourceCulture);
            }
        }

        internal static string Property_CursorModel_Label_Name {
            get {
                return ResourceManager.GetString("Property_CursorModel_Label_Name", resourceCulture);
            }
        }

        internal static string Property_CursorModel_LabelVisibility_Name {
            get {
                return ResourceManager.GetString("Property_CursorModel_LabelVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_CursorModel_SnapToData_Name {
            get {
                return ResourceManager.GetString("Property_CursorModel_SnapToData_Name", resourceCulture);
            }
        }

        internal static string Property_CursorModel_TargetBrush_Name {
            get {
                return ResourceManager.GetString("Property_CursorModel_TargetBrush_Name", resourceCulture);
            }
        }

        internal static string Property_CursorModel_TargetShape_Name {
            get {
                return ResourceManager.GetString("Property_CursorModel_TargetShape_Name", resourceCulture);
            }
        }

        internal static string Property_CursorModel_ValueVisibility_Name {
            get {
                return ResourceManager.GetString("Property_CursorModel_ValueVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_CursorModel_VerticalCrosshairLength_Name {
            get {
                return ResourceManager.GetString("Property_CursorModel_VerticalCrosshairLength_Name", resourceCulture);
            }
        }

        internal static string Property_CursorModel_Visibility_Name {
            get {
                return ResourceManager.GetString("Property_CursorModel_Visibility_Name", resourceCulture);
            }
        }

        internal static string Property_DigitalPlotModel_RenderModel_Name {
            get {
                return ResourceManager.GetString("Property_DigitalPlotModel_RenderModel_Name", resourceCulture);
            }
        }

        internal static string Property_DigitalPlotModel_Stroke_Name {
            get {
                return ResourceManager.GetString("Property_DigitalPlotModel_Stroke_Name", resourceCulture);
            }
        }

        internal static string Property_DigitalPlotModel_StrokeThickness_Name {
            get {
                return ResourceManager.GetString("Property_DigitalPlotModel_StrokeThickness_Name", resourceCulture);
            }
        }

        internal static string Property_DigitalPlotModel_TransitionLocation_Name {
            get {
                return ResourceManager.GetString("Property_DigitalPlotModel_TransitionLocation_Name", resourceCulture);
            }
        }

        internal static string Property_DigitalPlotModel_ValuePresenter_Name {
            get {
                return ResourceManager.GetString("Property_DigitalPlotModel_ValuePresenter_Name", resourceCulture);
            }
        }

        internal static string Property_FuelGaugeModel_LowFuelBrush_Name {
            get {
                return ResourceManager.GetString("Property_FuelGaugeModel_LowFuelBrush_Name", resourceCulture);
            }
        }

        internal static string Property_FuelGaugeModel_WarningArcPercentage_Name {
            get {
                return ResourceManager.GetString("Property_FuelGaugeModel_WarningArcPercentage_Name", resourceCulture);
            }
        }

        internal static string Property_GraphBaseModel_DataSource_Name {
            get {
                return ResourceManager.GetString("Property_GraphBaseModel_DataSource_Name", resourceCulture);
            }
        }

        internal static string Property_GraphBaseModel_DataSourceType_Name {
            get {
                return ResourceManager.GetString("Property_GraphBaseModel_DataSourceType_Name", resourceCulture);
            }
        }

        internal static string Property_GraphBaseModel_MetadataAlwaysOverridesPlotNames_Name {
            get {
                return ResourceManager.GetString("Property_GraphBaseModel_MetadataAlwaysOverridesPlotNames_Name", resourceCulture);
            }
        }

        internal static string Property_GraphSlaveModel_Graph_Name {
            get {
                return ResourceManager.GetString("Property_GraphSlaveModel_Graph_Name", resourceCulture);
            }
        }

        internal static string Property_GraphSlaveModel_OffsetX_Name {
            get {
                return ResourceManager.GetString("Property_GraphSlaveModel_OffsetX_Name", resourceCulture);
            }
        }

        internal static string Property_GraphSlaveModel_OffsetY_Name {
            get {
                return ResourceManager.GetString("Property_GraphSlaveModel_OffsetY_Name", resourceCulture);
            }
        }

        internal static string Property_GridLinesModel_Visibility_Name {
            get {
                return ResourceManager.GetString("Property_GridLinesModel_Visibility_Name", resourceCulture);
            }
        }

        internal static string Property_HyperlinkControlModel_Content_Name {
            get {
                return ResourceManager.GetString("Property_HyperlinkControlModel_Content_Name", resourceCulture);
            }
        }

        internal static string Property_HyperlinkControlModel_TargetName_Name {
            get {
                return ResourceManager.GetString("Property_HyperlinkControlModel_TargetName_Name", resourceCulture);
            }
        }

        internal static string Property_HyperlinkControlModel_TargetUrl_Name {
            get {
                return ResourceManager.GetString("Property_HyperlinkControlModel_TargetUrl_Name", resourceCulture);
            }
        }

        internal static string Property_IntensityGraphModel_IntensityType_Name {
            get {
                return ResourceManager.GetString("Property_IntensityGraphModel_IntensityType_Name", resourceCulture);
            }
        }

        internal static string Property_IONameControlModel_AllowMultipleSelection_Name {
            get {
                return ResourceManager.GetString("Property_IONameControlModel_AllowMultipleSelection_Name", resourceCulture);
            }
        }

        internal static string Property_IONameControlModel_AllowUndefinedValues_Name {
            get {
                return ResourceManager.GetString("Property_IONameControlModel_AllowUndefinedValues_Name", resourceCulture);
            }
        }

        internal static string Property_IONameControlModel_DataType_Name {
            get {
                return ResourceManager.GetString("Property_IONameControlModel_DataType_Name", resourceCulture);
            }
        }

        internal static string Property_IONameControlModel_IOClass_Name {
            get {
                return ResourceManager.GetString("Property_IONameControlModel_IOClass_Name", resourceCulture);
            }
        }

        internal static string Property_IONameControlModel_IOType_Name {
            get {
                return ResourceManager.GetString("Property_IONameControlModel_IOType_Name", resourceCulture);
            }
        }

        internal static string Property_IONameControlModel_SelectedResource_Name {
            get {
                return ResourceManager.GetString("Property_IONameControlModel_SelectedResource_Name", resourceCulture);
            }
        }

        internal static string Property_IONameControlModel_ShowUserBrowse_Name {
            get {
                return ResourceManager.GetString("Property_IONameControlModel_ShowUserBrowse_Name", resourceCulture);
            }
        }

        internal static string Property_IONameControlModel_ShowUserCreateResource_Name {
            get {
                return ResourceManager.GetString("Property_IONameControlModel_ShowUserCreateResource_Name", resourceCulture);
            }
        }

        internal static string Property_IONameControlModel_ShowUserRefresh_Name {
            get {
                return ResourceManager.GetString("Property_IONameControlModel_ShowUserRefresh_Name", resourceCulture);
            }
        }

        internal static string Property_LinearNumericPointerModel_Fill_Name {
            get {
                return ResourceManager.GetString("Property_LinearNumericPointerModel_Fill_Name", resourceCulture);
            }
        }

        internal static string Property_LinearNumericPointerModel_IsInverted_Name {
            get {
                return ResourceManager.GetString("Property_LinearNumericPointerModel_IsInverted_Name", resourceCulture);
            }
        }

        internal static string Property_LinearNumericPointerModel_Orientation_Name {
            get {
                return ResourceManager.GetString("Property_LinearNumericPointerModel_Orientation_Name", resourceCulture);
            }
        }

        internal static string Property_ListBoxModel_IsReadOnly_Name {
            get {
                return ResourceManager.GetString("Property_ListBoxModel_IsReadOnly_Name", resourceCulture);
            }
        }

        internal static string Property_LVLinearProgressBarModel_IsSegmented_Name {
            get {
                return ResourceManager.GetString("Property_LVLinearProgressBarModel_IsSegmented_Name", resourceCulture);
            }
        }

        internal static string Property_LVProgressBarModel_FillBrush_Name {
            get {
                return ResourceManager.GetString("Property_LVProgressBarModel_FillBrush_Name", resourceCulture);
            }
        }

        internal static string Property_LVProgressBarModel_IsIndeterminate_Name {
            get {
                return ResourceManager.GetString("Property_LVProgressBarModel_IsIndeterminate_Name", resourceCulture);
            }
        }

        internal static string Property_LVProgressBarModel_IsPercentVisible_Name {
            get {
                return ResourceManager.GetString("Property_LVProgressBarModel_IsPercentVisible_Name", resourceCulture);
            }
        }

        internal static string Property_LVProgressBarModel_Maximum_Name {
            get {
                return ResourceManager.GetString("Property_LVProgressBarModel_Maximum_Name", resourceCulture);
            }
        }

        internal static string Property_LVProgressBarModel_Minimum_Name {
            get {
                return ResourceManager.GetString("Property_LVProgressBarModel_Minimum_Name", resourceCulture);
            }
        }

        internal static string Property_LVProgressBarModel_Orientation_Name {
            get {
                return ResourceManager.GetString("Property_LVProgressBarModel_Orientation_Name", resourceCulture);
            }
        }

        internal static string Property_LVProgressBarModel_Value_Name {
            get {
                return ResourceManager.GetString("Property_LVProgressBarModel_Value_Name", resourceCulture);
            }
        }

        internal static string Property_LVRadioButtonModel_GroupName_Name {
            get {
                return ResourceManager.GetString("Property_LVRadioButtonModel_GroupName_Name", resourceCulture);
            }
        }

        internal static string Property_LVRadioButtonModel_IsThreeState_Name {
            get {
                return ResourceManager.GetString("Property_LVRadioButtonModel_IsThreeState_Name", resourceCulture);
            }
        }

        internal static string Property_LVSelectorModel_AllowDifferentText_Name {
            get {
                return ResourceManager.GetString("Property_LVSelectorModel_AllowDifferentText_Name", resourceCulture);
            }
        }

        internal static string Property_LVSelectorModel_AllowUndefinedValueEntry_Name {
            get {
                return ResourceManager.GetString("Property_LVSelectorModel_AllowUndefinedValueEntry_Name", resourceCulture);
            }
        }

        internal static string Property_LVSelectorModel_InteractionMode_Name {
            get {
                return ResourceManager.GetString("Property_LVSelectorModel_InteractionMode_Name", resourceCulture);
            }
        }

        internal static string Property_LVSelectorModel_IsTypeAheadEnabled_Name {
            get {
                return ResourceManager.GetString("Property_LVSelectorModel_IsTypeAheadEnabled_Name", resourceCulture);
            }
        }

        internal static string Property_LVSelectorModel_Value_Name {
            get {
                return ResourceManager.GetString("Property_LVSelectorModel_Value_Name", resourceCulture);
            }
        }

        internal static string Property_LVSelectorModel_ValueType_Name {
            get {
                return ResourceManager.GetString("Property_LVSelectorModel_ValueType_Name", resourceCulture);
            }
        }

        internal static string Property_LVSelectorModel_VisualMode_Name {
            get {
                return ResourceManager.GetString("Property_LVSelectorModel_VisualMode_Name", resourceCulture);
            }
        }

        internal static string Property_LVTabControlModel_HeaderForeground_Name {
            get {
                return ResourceManager.GetString("Property_LVTabControlModel_HeaderForeground_Name", resourceCulture);
            }
        }

        internal static string Property_LVTabControlModel_SelectedIndex_Name {
            get {
                return ResourceManager.GetString("Property_LVTabControlModel_SelectedIndex_Name", resourceCulture);
            }
        }

        internal static string Property_LVTabControlModel_Tabs_Name {
            get {
                return ResourceManager.GetString("Property_LVTabControlModel_Tabs_Name", resourceCulture);
            }
        }

        internal static string Property_LVTabControlModel_TabStripPlacement_Name {
            get {
                return ResourceManager.GetString("Property_LVTabControlModel_TabStripPlacement_Name", resourceCulture);
            }
        }

        internal static string Property_LVTabItemModel_Header_Name {
            get {
                return ResourceManager.GetString("Property_LVTabItemModel_Header_Name", resourceCulture);
            }
        }

        internal static string Property_NumericControlModel_Interval_Name {
            get {
                return ResourceManager.GetString("Property_NumericControlModel_Interval_Name", resourceCulture);
            }
        }

        internal static string Property_NumericControlModel_Maximum_Name {
            get {
                return ResourceManager.GetString("Property_NumericControlModel_Maximum_Name", resourceCulture);
            }
        }

        internal static string Property_NumericControlModel_Minimum_Name {
            get {
                return ResourceManager.GetString("Property_NumericControlModel_Minimum_Name", resourceCulture);
            }
        }

        internal static string Property_NumericControlModel_Value_Name {
            get {
                return ResourceManager.GetString("Property_NumericControlModel_Value_Name", resourceCulture);
            }
        }

        internal static string Property_NumericControlModel_ValueType_Name {
            get {
                return ResourceManager.GetString("Property_NumericControlModel_ValueType_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_BaselineStroke_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_BaselineStroke_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_BaselineStrokeThickness_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_BaselineStrokeThickness_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_CoercionMode_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_CoercionMode_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_InteractionMode_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_InteractionMode_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_LabelBrush_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_LabelBrush_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_LabelPresenter_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_LabelPresenter_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_MajorBaselineAlignment_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_MajorBaselineAlignment_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_MajorRangeDivisionsMode_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_MajorRangeDivisionsMode_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_MajorTickMark_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_MajorTickMark_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_MajorTickSize_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_MajorTickSize_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_MajorTickVisibility_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_MajorTickVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_MechanicalAction_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_MechanicalAction_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_MinorBaselineAlignment_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_MinorBaselineAlignment_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_MinorRangeDivisionsMode_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_MinorRangeDivisionsMode_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_MinorTickMark_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_MinorTickMark_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_MinorTickSize_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_MinorTickSize_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_MinorTickVisibility_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_MinorTickVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_PointerBrush_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_PointerBrush_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_RangeLabelsOrientation_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_RangeLabelsOrientation_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_RangeLabelsVisibility_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_RangeLabelsVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_ScaleKind_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_ScaleKind_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_ScaleLabel_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_ScaleLabel_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_ScaleLabelOrientation_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_ScaleLabelOrientation_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_ScaleLabelVisibility_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_ScaleLabelVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_ScaleVisibility_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_ScaleVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_NumericPointerModel_TickBrush_Name {
            get {
                return ResourceManager.GetString("Property_NumericPointerModel_TickBrush_Name", resourceCulture);
            }
        }

        internal static string Property_NumericTextBoxModel_ButtonsLocation_Name {
            get {
                return ResourceManager.GetString("Property_NumericTextBoxModel_ButtonsLocation_Name", resourceCulture);
            }
        }

        internal static string Property_NumericTextBoxModel_InteractionMode_Name {
            get {
                return ResourceManager.GetString("Property_NumericTextBoxModel_InteractionMode_Name", resourceCulture);
            }
        }

        internal static string Property_NumericTextBoxModel_IsReadOnly_Name {
            get {
                return ResourceManager.GetString("Property_NumericTextBoxModel_IsReadOnly_Name", resourceCulture);
            }
        }

        internal static string Property_NumericTextBoxModel_RadixBase_Name {
            get {
                return ResourceManager.GetString("Property_NumericTextBoxModel_RadixBase_Name", resourceCulture);
            }
        }

        internal static string Property_NumericTextBoxModel_RadixVisibility_Name {
            get {
                return ResourceManager.GetString("Property_NumericTextBoxModel_RadixVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_NumericTextBoxModel_ValueFormatter_Name {
            get {
                return ResourceManager.GetString("Property_NumericTextBoxModel_ValueFormatter_Name", resourceCulture);
            }
        }

        internal static string Property_OdometerModel_FractionBackground_Name {
            get {
                return ResourceManager.GetString("Property_OdometerModel_FractionBackground_Name", resourceCulture);
            }
        }

        internal static string Property_OdometerModel_FractionDigitCount_Name {
            get {
                return ResourceManager.GetString("Property_OdometerModel_FractionDigitCount_Name", resourceCulture);
            }
        }

        internal static string Property_OdometerModel_FractionForeground_Name {
            get {
                return ResourceManager.GetString("Property_OdometerModel_FractionForeground_Name", resourceCulture);
            }
        }

        internal static string Property_OdometerModel_IntegerDigitCount_Name {
            get {
                return ResourceManager.GetString("Property_OdometerModel_IntegerDigitCount_Name", resourceCulture);
            }
        }

        internal static string Property_OdometerModel_InteractionMode_Name {
            get {
                return ResourceManager.GetString("Property_OdometerModel_InteractionMode_Name", resourceCulture);
            }
        }

        internal static string Property_OdometerModel_UseAnimation_Name {
            get {
                return ResourceManager.GetString("Property_OdometerModel_UseAnimation_Name", resourceCulture);
            }
        }

        internal static string Property_OpaqueRefnumModel_RefnumType_Name {
            get {
                return ResourceManager.GetString("Property_OpaqueRefnumModel_RefnumType_Name", resourceCulture);
            }
        }

        internal static string Property_OpaqueRefnumModel_Value_Name {
            get {
                return ResourceManager.GetString("Property_OpaqueRefnumModel_Value_Name", resourceCulture);
            }
        }

        internal static string Property_PasswordControlModel_Password_Name {
            get {
                return ResourceManager.GetString("Property_PasswordControlModel_Password_Name", resourceCulture);
            }
        }

        internal static string Property_PathSelectorModel_BrowseDialogTitle_Name {
            get {
                return ResourceManager.GetString("Property_PathSelectorModel_BrowseDialogTitle_Name", resourceCulture);
            }
        }

        internal static string Property_PathSelectorModel_BrowseOption_Name {
            get {
                return ResourceManager.GetString("Property_PathSelectorModel_BrowseOption_Name", resourceCulture);
            }
        }

        internal static string Property_PathSelectorModel_Filter_Name {
            get {
                return ResourceManager.GetString("Property_PathSelectorModel_Filter_Name", resourceCulture);
            }
        }

        internal static string Property_PathSelectorModel_FilterLabel_Name {
            get {
                return ResourceManager.GetString("Property_PathSelectorModel_FilterLabel_Name", resourceCulture);
            }
        }

        internal static string Property_PathSelectorModel_InitialDirectory_Name {
            get {
                return ResourceManager.GetString("Property_PathSelectorModel_InitialDirectory_Name", resourceCulture);
            }
        }

        internal static string Property_PathSelectorModel_InteractionMode_Name {
            get {
                return ResourceManager.GetString("Property_PathSelectorModel_InteractionMode_Name", resourceCulture);
            }
        }

        internal static string Property_PathSelectorModel_Path_Name {
            get {
                return ResourceManager.GetString("Property_PathSelectorModel_Path_Name", resourceCulture);
            }
        }

        internal static string Property_PictureDisplayModel_Images_Name {
            get {
                return ResourceManager.GetString("Property_PictureDisplayModel_Images_Name", resourceCulture);
            }
        }

        internal static string Property_PictureDisplayModel_Stretch_Name {
            get {
                return ResourceManager.GetString("Property_PictureDisplayModel_Stretch_Name", resourceCulture);
            }
        }

        internal static string Property_PictureDisplayModel_Value_Name {
            get {
                return ResourceManager.GetString("Property_PictureDisplayModel_Value_Name", resourceCulture);
            }
        }

        internal static string Property_PlotLegendModel_ItemsSource_Name {
            get {
                return ResourceManager.GetString("Property_PlotLegendModel_ItemsSource_Name", resourceCulture);
            }
        }

        internal static string Property_PlotRendererModel_AreaBaseline_Name {
            get {
                return ResourceManager.GetString("Property_PlotRendererModel_AreaBaseline_Name", resourceCulture);
            }
        }

        internal static string Property_PlotRendererModel_AreaFill_Name {
            get {
                return ResourceManager.GetString("Property_PlotRendererModel_AreaFill_Name", resourceCulture);
            }
        }

        internal static string Property_PlotRendererModel_BarBaseline_Name {
            get {
                return ResourceManager.GetString("Property_PlotRendererModel_BarBaseline_Name", resourceCulture);
            }
        }

        internal static string Property_PlotRendererModel_BarFill_Name {
            get {
                return ResourceManager.GetString("Property_PlotRendererModel_BarFill_Name", resourceCulture);
            }
        }

        internal static string Property_PlotRendererModel_BarWidth_Name {
            get {
                return ResourceManager.GetString("Property_PlotRendererModel_BarWidth_Name", resourceCulture);
            }
        }

        internal static string Property_PlotRendererModel_LineStroke_Name {
            get {
                return ResourceManager.GetString("Property_PlotRendererModel_LineStroke_Name", resourceCulture);
            }
        }

        internal static string Property_PlotRendererModel_LineStyle_Name {
            get {
                return ResourceManager.GetString("Property_PlotRendererModel_LineStyle_Name", resourceCulture);
            }
        }

        internal static string Property_PlotRendererModel_LineThickness_Name {
            get {
                return ResourceManager.GetString("Property_PlotRendererModel_LineThickness_Name", resourceCulture);
            }
        }

        internal static string Property_PlotRendererModel_PointFill_Name {
            get {
                return ResourceManager.GetString("Property_PlotRendererModel_PointFill_Name", resourceCulture);
            }
        }

        internal static string Property_PlotRendererModel_PointShape_Name {
            get {
                return ResourceManager.GetString("Property_PlotRendererModel_PointShape_Name", resourceCulture);
            }
        }

        internal static string Property_PlotRendererModel_PointSize_Name {
            get {
                return ResourceManager.GetString("Property_PlotRendererModel_PointSize_Name", resourceCulture);
            }
        }

        internal static string Property_PolarAngularAxisModel_Mode_Name {
            get {
                return ResourceManager.GetString("Property_PolarAngularAxisModel_Mode_Name", resourceCulture);
            }
        }

        internal static string Property_PolarAngularAxisModel_ScaleKind_Name {
            get {
                return ResourceManager.GetString("Property_PolarAngularAxisModel_ScaleKind_Name", resourceCulture);
            }
        }

        internal static string Property_PolarRadiusAxisModel_Adjuster_Name {
            get {
                return ResourceManager.GetString("Property_PolarRadiusAxisModel_Adjuster_Name", resourceCulture);
            }
        }

        internal static string Property_PolarRadiusAxisModel_Radius_Name {
            get {
                return ResourceManager.GetString("Property_PolarRadiusAxisModel_Radius_Name", resourceCulture);
            }
        }

        internal static string Property_RadialNumericPointerModel_AllowsValueWraparound_Name {
            get {
                return ResourceManager.GetString("Property_RadialNumericPointerModel_AllowsValueWraparound_Name", resourceCulture);
            }
        }

        internal static string Property_RadialNumericPointerModel_ScaleArc_Name {
            get {
                return ResourceManager.GetString("Property_RadialNumericPointerModel_ScaleArc_Name", resourceCulture);
            }
        }

        internal static string Property_RangeLabeledDivisionsModel_BaselineAlignment_Name {
            get {
                return ResourceManager.GetString("Property_RangeLabeledDivisionsModel_BaselineAlignment_Name", resourceCulture);
            }
        }

        internal static string Property_RangeLabeledDivisionsModel_LabelPresenter_Name {
            get {
                return ResourceManager.GetString("Property_RangeLabeledDivisionsModel_LabelPresenter_Name", resourceCulture);
            }
        }

        internal static string Property_RangeLabeledDivisionsModel_LabelVisibility_Name {
            get {
                return ResourceManager.GetString("Property_RangeLabeledDivisionsModel_LabelVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_RangeLabeledDivisionsModel_Mode_Name {
            get {
                return ResourceManager.GetString("Property_RangeLabeledDivisionsModel_Mode_Name", resourceCulture);
            }
        }

        internal static string Property_RangeLabeledDivisionsModel_Mode_PolarAngularAxisModel_Name {
            get {
                return ResourceManager.GetString("Property_RangeLabeledDivisionsModel_Mode_PolarAngularAxisModel_Name", resourceCulture);
            }
        }

        internal static string Property_RangeLabeledDivisionsModel_TickVisibility_Name {
            get {
                return ResourceManager.GetString("Property_RangeLabeledDivisionsModel_TickVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_ReadFromTextFile_ReadLines_Name {
            get {
                return ResourceManager.GetString("Property_ReadFromTextFile_ReadLines_Name", resourceCulture);
            }
        }

        internal static string Property_RenderablePlotModel_AreaBaseline_Name {
            get {
                return ResourceManager.GetString("Property_RenderablePlotModel_AreaBaseline_Name", resourceCulture);
            }
        }

        internal static string Property_RenderablePlotModel_AreaFill_Name {
            get {
                return ResourceManager.GetString("Property_RenderablePlotModel_AreaFill_Name", resourceCulture);
            }
        }

        internal static string Property_RenderablePlotModel_BarBaseline_Name {
            get {
                return ResourceManager.GetString("Property_RenderablePlotModel_BarBaseline_Name", resourceCulture);
            }
        }

        internal static string Property_RenderablePlotModel_BarFill_Name {
            get {
                return ResourceManager.GetString("Property_RenderablePlotModel_BarFill_Name", resourceCulture);
            }
        }

        internal static string Property_RenderablePlotModel_BarWidth_Name {
            get {
                return ResourceManager.GetString("Property_RenderablePlotModel_BarWidth_Name", resourceCulture);
            }
        }

        internal static string Property_RenderablePlotModel_Label_Name {
            get {
                return ResourceManager.GetString("Property_RenderablePlotModel_Label_Name", resourceCulture);
            }
        }

        internal static string Property_RenderablePlotModel_LineStroke_Name {
            get {
                return ResourceManager.GetString("Property_RenderablePlotModel_LineStroke_Name", resourceCulture);
            }
        }

        internal static string Property_RenderablePlotModel_LineStyle_Name {
            get {
                return ResourceManager.GetString("Property_RenderablePlotModel_LineStyle_Name", resourceCulture);
            }
        }

        internal static string Property_RenderablePlotModel_LineThickness_Name {
            get {
                return ResourceManager.GetString("Property_RenderablePlotModel_LineThickness_Name", resourceCulture);
            }
        }

        internal static string Property_RenderablePlotModel_PointFill_Name {
            get {
                return ResourceManager.GetString("Property_RenderablePlotModel_PointFill_Name", resourceCulture);
            }
        }

        internal static string Property_RenderablePlotModel_PointShape_Name {
            get {
                return ResourceManager.GetString("Property_RenderablePlotModel_PointShape_Name", resourceCulture);
            }
        }

        internal static string Property_RenderablePlotModel_PointSize_Name {
            get {
                return ResourceManager.GetString("Property_RenderablePlotModel_PointSize_Name", resourceCulture);
            }
        }

        internal static string Property_RingSelectorModel_AllowNonSequentialValues_Name {
            get {
                return ResourceManager.GetString("Property_RingSelectorModel_AllowNonSequentialValues_Name", resourceCulture);
            }
        }

        internal static string Property_RingSelectorModel_Maximum_Name {
            get {
                return ResourceManager.GetString("Property_RingSelectorModel_Maximum_Name", resourceCulture);
            }
        }

        internal static string Property_RingSelectorModel_Minimum_Name {
            get {
                return ResourceManager.GetString("Property_RingSelectorModel_Minimum_Name", resourceCulture);
            }
        }

        internal static string Property_ScaleModel_BaselineAlignment_Name {
            get {
                return ResourceManager.GetString("Property_ScaleModel_BaselineAlignment_Name", resourceCulture);
            }
        }

        internal static string Property_ScaleModel_Label_Name {
            get {
                return ResourceManager.GetString("Property_ScaleModel_Label_Name", resourceCulture);
            }
        }

        internal static string Property_ScaleModel_LabelPresenter_Name {
            get {
                return ResourceManager.GetString("Property_ScaleModel_LabelPresenter_Name", resourceCulture);
            }
        }

        internal static string Property_ScaleModel_LabelVisibility_Name {
            get {
                return ResourceManager.GetString("Property_ScaleModel_LabelVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_ScaleModel_Location_Name {
            get {
                return ResourceManager.GetString("Property_ScaleModel_Location_Name", resourceCulture);
            }
        }

        internal static string Property_ScaleModel_MajorDivisions_Name {
            get {
                return ResourceManager.GetString("Property_ScaleModel_MajorDivisions_Name", resourceCulture);
            }
        }

        internal static string Property_ScaleModel_Visibility_Name {
            get {
                return ResourceManager.GetString("Property_ScaleModel_Visibility_Name", resourceCulture);
            }
        }

        internal static string Property_SelectorInfoModel_DisplayValue_Name {
            get {
                return ResourceManager.GetString("Property_SelectorInfoModel_DisplayValue_Name", resourceCulture);
            }
        }

        internal static string Property_SelectorInfoModel_IsEnabled_Name {
            get {
                return ResourceManager.GetString("Property_SelectorInfoModel_IsEnabled_Name", resourceCulture);
            }
        }

        internal static string Property_SelectorInfoModel_Value_Name {
            get {
                return ResourceManager.GetString("Property_SelectorInfoModel_Value_Name", resourceCulture);
            }
        }

        internal static string Property_SelectorInfoModel_ValueType_Name {
            get {
                return ResourceManager.GetString("Property_SelectorInfoModel_ValueType_Name", resourceCulture);
            }
        }

        internal static string Property_SpeedometerModel_DependentScaleVisibility_Name {
            get {
                return ResourceManager.GetString("Property_SpeedometerModel_DependentScaleVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_SpeedometerModel_ScaleType_Name {
            get {
                return ResourceManager.GetString("Property_SpeedometerModel_ScaleType_Name", resourceCulture);
            }
        }

        internal static string Property_SpeedometerModel_WarningArcThreshold_Name {
            get {
                return ResourceManager.GetString("Property_SpeedometerModel_WarningArcThreshold_Name", resourceCulture);
            }
        }

        internal static string Property_StringControlModel_AcceptsReturn_Name {
            get {
                return ResourceManager.GetString("Property_StringControlModel_AcceptsReturn_Name", resourceCulture);
            }
        }

        internal static string Property_StringControlModel_HorizontalScrollBarVisibility_Name {
            get {
                return ResourceManager.GetString("Property_StringControlModel_HorizontalScrollBarVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_StringControlModel_IsReadOnly_Name {
            get {
                return ResourceManager.GetString("Property_StringControlModel_IsReadOnly_Name", resourceCulture);
            }
        }

        internal static string Property_StringControlModel_SelectionBrush_Name {
            get {
                return ResourceManager.GetString("Property_StringControlModel_SelectionBrush_Name", resourceCulture);
            }
        }

        internal static string Property_StringControlModel_Text_Name {
            get {
                return ResourceManager.GetString("Property_StringControlModel_Text_Name", resourceCulture);
            }
        }

        internal static string Property_StringControlModel_TextAlignment_Name {
            get {
                return ResourceManager.GetString("Property_StringControlModel_TextAlignment_Name", resourceCulture);
            }
        }

        internal static string Property_StringControlModel_TypeToReplace_Name {
            get {
                return ResourceManager.GetString("Property_StringControlModel_TypeToReplace_Name", resourceCulture);
            }
        }

        internal static string Property_StringControlModel_VerticalScrollBarVisibility_Name {
            get {
                return ResourceManager.GetString("Property_StringControlModel_VerticalScrollBarVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_StringControlModel_WordWrap_Name {
            get {
                return ResourceManager.GetString("Property_StringControlModel_WordWrap_Name", resourceCulture);
            }
        }

        internal static string Property_TachometerModel_TachometerLabel_Name {
            get {
                return ResourceManager.GetString("Property_TachometerModel_TachometerLabel_Name", resourceCulture);
            }
        }

        internal static string Property_TachometerModel_WarningArcThreshold_Name {
            get {
                return ResourceManager.GetString("Property_TachometerModel_WarningArcThreshold_Name", resourceCulture);
            }
        }

        internal static string Property_TimeStampTextBoxModel_InteractionMode_Name {
            get {
                return ResourceManager.GetString("Property_TimeStampTextBoxModel_InteractionMode_Name", resourceCulture);
            }
        }

        internal static string Property_TimeStampTextBoxModel_ValueFormatter_Name {
            get {
                return ResourceManager.GetString("Property_TimeStampTextBoxModel_ValueFormatter_Name", resourceCulture);
            }
        }

        internal static string Property_VehicleNumericControlModel_MaximumValue_Name {
            get {
                return ResourceManager.GetString("Property_VehicleNumericControlModel_MaximumValue_Name", resourceCulture);
            }
        }

        internal static string Property_VehicleNumericControlModel_PointerBrush_Name {
            get {
                return ResourceManager.GetString("Property_VehicleNumericControlModel_PointerBrush_Name", resourceCulture);
            }
        }

        internal static string Property_VehicleNumericControlModel_ScaleArc_Name {
            get {
                return ResourceManager.GetString("Property_VehicleNumericControlModel_ScaleArc_Name", resourceCulture);
            }
        }

        internal static string Property_VehicleNumericControlModel_WarningArcBrush_Name {
            get {
                return ResourceManager.GetString("Property_VehicleNumericControlModel_WarningArcBrush_Name", resourceCulture);
            }
        }

        internal static string Property_VehicleNumericControlModel_WarningArcVisibility_Name {
            get {
                return ResourceManager.GetString("Property_VehicleNumericControlModel_WarningArcVisibility_Name", resourceCulture);
            }
        }

        internal static string Property_WaveformViewerModel_IsReadOnly_Name {
            get {
                return ResourceManager.GetString("Property_WaveformViewerModel_IsReadOnly_Name", resourceCulture);
            }
        }

        internal static string Property_WaveformViewerModel_WaveformData_Name {
            get {
                return ResourceManager.GetString("Property_WaveformViewerModel_WaveformData_Name", resourceCulture);
            }
        }

        internal static string Property_WaveformViewerModel_WaveformDataType_Name {
            get {
                return ResourceManager.GetString("Property_WaveformViewerModel_WaveformDataType_Name", resourceCulture);
            }
        }

        internal static string RadioButtonGroupInfoModel_Name {
            get {
                return ResourceManager.GetString("RadioButtonGroupInfoModel_Name", resourceCulture);
            }
        }

        internal static string RadioButtonGroupModel_Description {
            get {
                return ResourceManager.GetString("RadioButtonGroupModel_Description", resourceCulture);
            }
        }

        internal static string RadioButtonGroupModel_Name {
            get {
                return ResourceManager.GetString("RadioButtonGroupModel_Name", resourceCulture);
            }
        }

        internal static string RangeLabeledDivisionsModel_Name {
            get {
                return ResourceManager.GetString("RangeLabeledDivisionsModel_Name", resourceCulture);
            }
        }

        internal static string RangeLimitModel_Name {
            get {
                return ResourceManager.GetString("RangeLimitModel_Name", resourceCulture);
            }
        }

        internal static string RingSelectorInfoModel_Name {
            get {
                return ResourceManager.GetString("RingSelectorInfoModel_Name", resourceCulture);
            }
        }

        internal static string RingSelectorModel_Description {
            get {
                return ResourceManager.GetString("RingSelectorModel_Description", resourceCulture);
            }
        }

        internal static string RingSelectorModel_Name {
            get {
                return ResourceManager.GetString("RingSelectorModel_Name", resourceCulture);
            }
        }

        internal static string ScaleLegendModel_Name {
            get {
                return ResourceManager.GetString("ScaleLegendModel_Name", resourceCulture);
            }
        }

        internal static string ScrollToEnd_Description {
            get {
                return ResourceManager.GetString("ScrollToEnd_Description", resourceCulture);
            }
        }

        internal static string ScrollToEnd_error_in_Description {
            get {
                return ResourceManager.GetString("ScrollToEnd_error in_Description", resourceCulture);
            }
        }

        internal static string ScrollToEnd_error_in_Name {
            get {
                return ResourceManager.GetString("ScrollToEnd_error in_Name", resourceCulture);
            }
        }

        internal static string ScrollToEnd_error_out_Description {
            get {
                return ResourceManager.GetString("ScrollToEnd_error out_Description", resourceCulture);
            }
        }

        internal static string ScrollToEnd_error_out_Name {
            get {
                return ResourceManager.GetString("ScrollToEnd_error out_Name", resourceCulture);
            }
        }

        internal static string ScrollToEnd_Name {
            get {
                return ResourceManager.GetString("ScrollToEnd_Name", resourceCulture);
            }
        }

        internal static string ScrollToEnd_reference_in_Description {
            get {
                return ResourceManager.GetString("ScrollToEnd_reference in_Description", resourceCulture);
            }
        }

        internal static string ScrollToEnd_reference_in_Name {
            get {
                return ResourceManager.GetString("ScrollToEnd_reference in_Name", resourceCulture);
            }
        }

        internal static string ScrollToEnd_reference_out_Description {
            get {
                return ResourceManager.GetString("ScrollToEnd_reference out_Description", resourceCulture);
            }
        }

        internal static string ScrollToEnd_reference_out_Name {
            get {
                return ResourceManager.GetString("ScrollToEnd_reference out_Name", resourceCulture);
            }
        }

        internal static string SetImage_Description {
            get {
                return ResourceManager.GetString("SetImage_Description", resourceCulture);
            }
        }

        internal static string SetImage_error_in_Description {
            get {
                return ResourceManager.GetString("SetImage_error in_Description", resourceCulture);
            }
        }

        internal static string SetImage_error_in_Name {
            get {
                return ResourceManager.GetString("SetImage_error in_Name", resourceCulture);
            }
        }

        internal static string SetImage_error_out_Description {
            get {
                return ResourceManager.GetString("SetImage_error out_Description", resourceCulture);
            }
        }

        internal static string SetImage_error_out_Name {
            get {
                return ResourceManager.GetString("SetImage_error out_Name", resourceCulture);
            }
        }

        internal static string SetImage_image_path_in_Description {
            get {
                return ResourceManager.GetString("SetImage_image path in_Description", resourceCulture);
            }
        }

        internal static string SetImage_image_path_in_Name {
            get {
                return ResourceManager.GetString("SetImage_image path in_Name", resourceCulture);
            }
        }

        internal static string SetImage_Name {
            get {
                return ResourceManager.GetString("SetImage_Name", resourceCulture);
            }
        }

        internal static string SetImage_reference_in_Description {
            get {
                return ResourceManager.GetString("SetImage_reference in_Description", resourceCulture);
            }
        }

        internal static string SetImage_reference_in_Name {
            get {
                return ResourceManager.GetString("SetImage_reference in_Name", resourceCulture);
            }
        }

        internal static string SetImage_reference_out_Description {
            get {
                return ResourceManager.GetString("SetImage_reference out_Description", resourceCulture);
            }
        }

        internal static string SetImage_reference_out_Name {
            get {
                return ResourceManager.GetString("SetImage_reference out_Name", resourceCulture);
            }
        }

        internal static string SliderModel_Description {
            get {
                return ResourceManager.GetString("SliderModel_Description", resourceCulture);
            }
        }

        internal static string SliderModel_Name {
            get {
                return ResourceManager.GetString("SliderModel_Name", resourceCulture);
            }
        }

        internal static string SpeedometerModel_Description {
            get {
                return ResourceManager.GetString("SpeedometerModel_Description", resourceCulture);
            }
        }

        internal static string SpeedometerModel_Name {
            get {
                return ResourceManager.GetString("SpeedometerModel_Name", resourceCulture);
            }
        }

        internal static string StringControlModel_Description {
            get {
                return ResourceManager.GetString("StringControlModel_Description", resourceCulture);
            }
        }

        internal static string StringControlModel_Name {
            get {
                return ResourceManager.GetString("StringControlModel_Name", resourceCulture);
            }
        }

        internal static string SubPanelModel_Name {
            get {
                return ResourceManager.GetString("SubPanelModel_Name", resourceCulture);
            }
        }

        internal static string TableModel_Name {
            get {
                return ResourceManager.GetString("TableModel_Name", resourceCulture);
            }
        }

        internal static string TabularControlColumnModel_Name {
            get {
                return ResourceManager.GetString("TabularControlColumnModel_Name", resourceCulture);
            }
        }

        internal static string TachometerModel_Description {
            get {
                return ResourceManager.GetString("TachometerModel_Description", resourceCulture);
            }
        }

        internal static string TachometerModel_Name {
            get {
                return ResourceManager.GetString("TachometerModel_Name", resourceCulture);
            }
        }

        internal static string TankModel_Description {
            get {
                return ResourceManager.GetString("TankModel_Description", resourceCulture);
            }
        }

        internal static string TankModel_Name {
            get {
                return ResourceManager.GetString("TankModel_Name", resourceCulture);
            }
        }

        internal static string TimeStampTextBoxModel_Description {
            get {
                return ResourceManager.GetString("TimeStampTextBoxModel_Description", resourceCulture);
            }
        }

        internal static string TimeStampTextBoxModel_Name {
            get {
                return ResourceManager.GetString("TimeStampTextBoxModel_Name", resourceCulture);
            }
        }

        internal static string TreeControlModel_Name {
            get {
                return ResourceManager.GetString("TreeControlModel_Name", resourceCulture);
            }
        }

        internal static string TwoStateImageButtonModel_Description {
            get {
                return ResourceManager.GetString("TwoStateImageButtonModel_Description", resourceCulture);
            }
        }

        internal static string TwoStateImageButtonModel_Name {
            get {
                return ResourceManager.GetString("TwoStateImageButtonModel_Name", resourceCulture);
            }
        }

        internal static string UrlImageModel_Description {
            get {
                return ResourceManager.GetString("UrlImageModel_Description", resourceCulture);
            }
        }

        internal static string UrlImageModel_Name {
            get {
                return ResourceManager.GetString("UrlImageModel_Name", resourceCulture);
            }
        }

        internal static string VariantControlModel_Name {
            get {
                return ResourceManager.GetString("VariantControlModel_Name", resourceCulture);
            }
        }

        internal static string WaveformViewerModel_Name {
            get {
                return ResourceManager.GetString("WaveformViewerModel_Name", resourceCulture);
            }
        }
    }
}
