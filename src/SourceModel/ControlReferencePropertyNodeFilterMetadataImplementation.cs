using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using NationalInstruments.Core;
using NationalInstruments.Dfir;

namespace NationalInstruments.Controls.SourceModel
{
    /// <summary>
    /// Provides a concrete implementation for <see cref="IControlReferencePropertyNodeFilterMetadata"/>
    /// </summary>
    public class ControlReferencePropertyNodeFilterMetadataImplementation : MetadataViewBase, IControlReferencePropertyNodeFilterMetadata
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ControlReferencePropertyNodeFilterMetadataImplementation"/> class.
        /// </summary>
        /// <param name="metadataValues">The metadata values.</param>
        public ControlReferencePropertyNodeFilterMetadataImplementation(IDictionary<string, Object> metadataValues) : base(metadataValues) { }

        /// <inheritdoc />
        public string SupportedProxyTypeName { get; private set; }

        /// <inheritdoc />
        public string UniqueIdentifier { get; private set; }
    }

    /// <summary>
    /// Custom exporter for UIPartProxyPropertyNodeFilter
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ExportControlReferencePropertyNodeFilterAttribute : ExportAttribute, IControlReferencePropertyNodeFilterMetadata
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportControlReferencePropertyNodeFilterAttribute"/> class.
        /// </summary>
        /// <param name="supportedProxyType">Type of the supported UIPartProxy.</param>
        /// <param name="uniqueIdentifier">Unique Identifier used by the <see cref="PropertyNodeFilterMetadata"/></param>
        public ExportControlReferencePropertyNodeFilterAttribute(Type supportedProxyType, string uniqueIdentifier)
            : base(typeof(IPropertyNodeFilter))
        {
            // The type name is stored instead of the Type so that the exported metadata is a plain
            // string. A null type throws NullReferenceException here.
            SupportedProxyTypeName = supportedProxyType.FullName;
            // The single-argument constructor passes an empty string here. Because of
            // MetadataAttribute, both property names also act as the metadata keys that the
            // implementation class mirrors.
            UniqueIdentifier = uniqueIdentifier;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportControlReferencePropertyNodeFilterAttribute"/> class.
        /// </summary>
        /// <param name="supportedProxyType">Type of the supported UIPartProxy.</param>
        public ExportControlReferencePropertyNodeFilterAttribute(Type supportedProxyType)
            : this(supportedProxyType, String.Empty)
        {
        }

        /// <inheritdoc />
        public string SupportedProxyTypeName { get; }

        /// <inheritdoc />
        public string UniqueIdentifier { get; }
    }
}
