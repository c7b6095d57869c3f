/*
 * Converts NIListBox elements into ListBoxSelector elements in the same design namespace. For each
 * one it renames the element and turns the comma-separated ItemsSource into one
 * ListBoxSelectorInfo child per item. It also folds AllowEmptySelection and AllowMultipleSelection
 * into a single SelectionMode and moves IsReadOnly into InteractionMode. The private helpers split
 * the list on unescaped commas and then strip quotes and escapes from each item. Every NIListBox
 * found counts as a mutation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Core;
using NationalInstruments.SourceModel.Mutation;

namespace NationalInstruments.Controls.SourceModel.Mutation
{
    internal sealed class ReplaceNIListBoxWithListBoxSelectorMutation : ForwardMutation
    {
        public ReplaceNIListBoxWithListBoxSelectorMutation(string version, DateTime dateAdded) :
            base(version, dateAdded) {}

        private const string FrontPanelNamespace = "http://www.ni.com/Controls.LabVIEW.Design";

        public override bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            addedNamespaces = null;
            bool didMutate = false;
            foreach (var element in rootElement.Descendants(XName.Get("NIListBox", FrontPanelNamespace)))
            {
                element.Name = XName.Get("ListBoxSelector", FrontPanelNamespace);
                XAttribute itemsSourceAttribute = element.Attribute(XName.Get("ItemsSource"));
                if (itemsSourceAttribute != null)
                {
                    // Example: the ItemsSource text a,"b\,c" yields the items a and b,c. Each item
                    // is added as a child whose DisplayValue is "[string]" followed by the item.
                    foreach (var exportedString in UnescapeStringEnumerableFromXmlContent(itemsSourceAttribute.Value, ','))
                    {
                        XElement newInfo = new XElement(
                            XName.Get("ListBoxSelectorInfo", FrontPanelNamespace),
                            new XAttribute(XName.Get("DisplayValue"), "[string]" + exportedString)
                            );
                        element.Add(newInfo);
                    }

                    itemsSourceAttribute.Remove();
                }


                XAttribute allowEmptySelectionAttribute = element.Attribute(XName.Get("AllowEmptySelection"));
                // A missing AllowEmptySelection allows empty selection; only a value equal to
                // "[bool]False", ignoring case, disallows it. Multiple selection works the other
                // way: only "[bool]True" enables it.
                bool allowEmptySelection = allowEmptySelectionAttribute == null ||
                                  String.Compare(allowEmptySelectionAttribute.Value, "[bool]False",
                                      StringComparison.InvariantCultureIgnoreCase) != 0;
                if (allowEmptySelectionAttribute != null)
                {
                    allowEmptySelectionAttribute.Remove();
                }

                XAttribute allowMultipleSelectionAttribute = element.Attribute(XName.Get("AllowMultipleSelection"));
                bool allowMultipleSelection = allowMultipleSelectionAttribute != null &&
                                  String.Compare(allowMultipleSelectionAttribute.Value, "[bool]True",
                                      StringComparison.InvariantCultureIgnoreCase) == 0;
                if (allowMultipleSelectionAttribute != null)
                {
                    allowMultipleSelectionAttribute.Remove();
                }

                //Add selectionmode
                string selectionmode;
                // Mapping: empty allowed with multiple gives ZeroOrMore, and empty allowed alone
                // gives ZeroOrOne. Multiple alone gives OneOrMore, and neither gives One. An
                // element with no selection attributes therefore becomes ZeroOrOne.
                if (allowEmptySelection)
                {
                    selectionmode = allowMultipleSelection ? "[SMListBoxSelectionMode]ZeroOrMore" : "[SMListBoxSelectionMode]ZeroOrOne";
                }
                else
                {
                    selectionmode = allowMultipleSelection ? "[SMListBoxSelectionMode]OneOrMore" : "[SMListBoxSelectionMode]One";
                }
                element.SetAttributeValue(XName.Get("SelectionMode"), selectionmode);

                //Remove readonly set InteractionMode=SelectorInteractionModes]ReadOnly as readonly is now part of InteractionMode
                XAttribute readOnlyAttribute = element.Attribute(XName.Get("IsReadOnly"));
                // Only the presence of IsReadOnly is checked, not its value, so any IsReadOnly
                // attribute produces the ReadOnly interaction mode.
                if (readOnlyAttribute != null)
                {
                    element.SetAttributeValue(XName.Get("InteractionMode"), "[SelectorInteractionModes]ReadOnly");
                    readOnlyAttribute.Remove();
                }

                didMutate = true;
            }
            return didMutate;
        }

        private static IEnumerable<string> UnescapeStringEnumerableFromXmlContent(string text, char separator)
        {
            // Null or empty text yields no items rather than one empty item.
            if (string.IsNullOrEmpty(text))
            {
                return Enumerable.Empty<string>();
            }

            var split = SplitOnSeparator(text, separator);
            if (!split.Any())
            {
                return Enumerable.Empty<string>();
            }

            var result = new List<string>();
            foreach (var s in split)
            {
                var unescaped = UnescapeStringFromXmlContent(s, separator);
                result.Add(unescaped);
            }

            return result;
        }

        private static IEnumerable<string> SplitOnSeparator(string text, char separator)
        {
            // We can't use String.Split because it blindly takes the next character after a slash
            using (var builder = PooledStringBuilder.GetInstance())
            using (var reader = new System.IO.StringReader(text))
            {
                // A backslash and the character after it are copied together, so an escaped
                // separator does not end an item. The escapes are left for
                // UnescapeStringFromXmlContent to resolve.
                int val;
                while ((val = reader.Read()) != -1)
                {
                    if (val == separator)
                    {
                        yield return builder.ToString();
                        builder.Builder.Clear();
                        continue;
                    }

                    builder.Append((char)val);
                    if (val == '\\')
                    {
                        val = reader.Read();
                        if (val != -1)
                        {
                            builder.Append((char)val);
                        }
                    }
                }
                // Yields the final item after the loop, so text without separators gives one item
                // and a trailing separator gives a last empty item.
                yield return builder.ToString();
            }
        }

        private static string UnescapeStringFromXmlContent(string text, char? unescapeChar)
        {
            // An empty string and a pair of double quotes both give an empty item.
            if (string.IsNullOrEmpty(text) || text == @"""""")
            {
                return string.Empty;
            }

            // Unquoted items are returned as they are, escapes included; only items starting with
            // a double quote are unescaped.
            if (text[0] != '"')
            {
                return text;
            }

            // Removes the first and last characters as the enclosing quotes.
            var withoutQuotes = text.Substring(1, text.Length - 2);

            using (var builder = PooledStringBuilder.GetInstance())
            using (var reader = new System.IO.StringReader(withoutQuotes))
            {
                int val;
                while ((val = reader.Read()) != -1)
                {
                    // 0x5C - BackSlash
                    if (val == 0x5C)
                    {
                        // The backslash itself is never appended; the character read here replaces
                        // it. Escaped t, r and n become tab, carriage return and line feed, an
                        // escaped separator becomes the separator, and any other escaped character
                        // is kept alone, so \q yields q.
                        val = reader.Read();

                        if (val == 't')
                        {
                            val = 9; // Horizontal tab
                        }
                        else if (val == 'r')
                        {
                            val = 13; // Carriage return
                        }
                        else if (val == 'n')
                        {
                            val = 10; // Line feed
                        }
                        else if (unescapeChar != null && val == unescapeChar)
                        {
                            // For the above cases, we want to leave behind just the unescaped character
                            // If this isn't one of those cases, we want to leave behind the backslash + character
                            val = (int)unescapeChar;
                        }
                    }

                    builder.Append((char)val);
                }

                return builder.ToString();
            }
        }
    }
}
