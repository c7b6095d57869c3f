using System;
using NationalInstruments.SourceModel;

namespace NationalInstruments.Controls.Design
{
  /// <summary>
  /// Provides a class to represent the different column types
  /// </summary>
  public class DataGridColumnType
  {
    /// <summary>
    /// Type of the column
    /// </summary>
    public Type ElementType { get; private set; }

    /// <summary>
    /// Returns new instance of control for the column
    /// </summary>
    public Func<IElementCreateInfo, VisualModel> ElementFactoryMethod { get; private set; }

    /// <summary>
    /// Label to display on designer to represent the column type
    /// </summary>
    public string Label { get; private set; }

    /// <summary>
    /// Creates a new instance of the column type.
    /// </summary>
    /// <param name="elementType">type of the column</param>
    /// <param name="elementFactoryMethod">Function which creates a new instance of that column control</param>
    /// <param name="label">name of the column type to show on UI</param>
    public DataGridColumnType(Type elementType, Func<IElementCreateInfo, VisualModel> elementFactoryMethod, string label)
    {
      // Nothing is checked here. GetNextColumn calls ElementFactoryMethod of the first type and
      // uses its Label as the base of a unique header, so that entry needs both set.
      ElementType = elementType;
      ElementFactoryMethod = elementFactoryMethod;
      Label = label;
    }
  }
}
