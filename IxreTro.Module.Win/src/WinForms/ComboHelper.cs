/*
 * Extension methods that fill a WinForms ComboBox with ComboItem entries, each holding a display
 * text and a key in Tag, and that read or set the selection by key or by text. Lookups use
 * reflection to find public fields named Tag or Text on each item. Any item type with such fields
 * therefore works the same way, and items without them are compared directly.
 */
using PririRa.Shared;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace IxreTro.Module.Win.WinForms {
    public class ComboItem {
        public string Text;
        public object Tag;
        /// <summary>
        /// The ComboBox displays an item's ToString, so the displayed text is Text.
        /// </summary>
        public override string ToString() {
            return Text;
        }
    }
    public static class ComboHelper {
        /// <summary>
        /// Items are appended in list order; existing items stay unless clearIfHasItems is true. An
        /// override replaces the text for its key, and a null override becomes an empty string. For
        /// example, overrides {A: "X"} show "X" for key A.
        /// </summary>
        public static void InitializeFromDictionary<T>(this ComboBox cb, IList<KeyValuePair<T, string>> dict, bool clearIfHasItems = false, Dictionary<T, string> nameOverrides = null) {
            if (clearIfHasItems)
                cb.Items.Clear();
            foreach (var pair in dict) {
                string text = (nameOverrides != null && nameOverrides.ContainsKey(pair.Key)) ? (nameOverrides[pair.Key] ?? string.Empty) : pair.Value;
                cb.Items.Add(new ComboItem() { Text = text, Tag = pair.Key });
            }
        }
        public static void InitializeFromEnumMap<T>(this ComboBox cb, Dictionary<T, string> nameOverrides = null) {
            // Items are appended to any existing ones, because clearing is not requested here.
            InitializeFromDictionary<T>(cb, EnumMapper.GetEnumMap<T>(), nameOverrides: nameOverrides);
        }
        public static T SelectedObject<T>(this ComboBox cb) {
            // With no selection this returns default(T), for example null or 0.
            if (cb.SelectedIndex == -1)
                return default(T);
            var type = cb.SelectedItem.GetType();
            var tag = type.GetField("Tag");
            if (tag != null) {
                var value = tag.GetValue(cb.SelectedItem);
                // The cast throws InvalidCastException if the Tag holds a different type than T.
                return (T)value;
            } else {
                return (T)cb.SelectedItem;
            }
        }
        /// <summary>
        /// If o is null, item is still not selected.
        /// </summary>
		public static void SelectByObject(this ComboBox cb, object o, bool addIfNotExisting = false) {
            // A null object clears both the text and the selection.
            if (o == null) {
                cb.ResetText();
                cb.SelectedIndex = -1;
                return;
            }
            // The first item whose Tag, or the item itself, equals o is selected.
            foreach (var item in cb.Items) {
                var type = item.GetType();
                var tag = type.GetField("Tag");
                if (tag != null) {
                    var value = tag.GetValue(item);
                    if (value.Equals(o)) {
                        cb.SelectedItem = item;
                        return;
                    }
                } else {
                    if (item.Equals(o)) {
                        cb.SelectedItem = item;
                        return;
                    }
                }
            }
            // The raw object is added as an item, so it has no Tag field, and SelectedObject later
            // casts the item itself.
            if (addIfNotExisting) {
                cb.Items.Add(o);
                cb.SelectedItem = o;
            }
        }
		/// <summary>
		/// If text is null or empty, item is still not selected.
		/// </summary>
		public static void SelectByText(this ComboBox cb, string text) {
            // An empty or null text clears the selection; text that matches no item leaves the
            // selection unchanged.
            if (string.IsNullOrEmpty(text)) {
                cb.ResetText();
                cb.SelectedIndex = -1;
                return;
            }
            foreach (var item in cb.Items) {
                var type = item.GetType();
                var textField = type.GetField("Text");
                if (textField != null) {
                    var value = (string)textField.GetValue(item);
                    if (text == value) {
                        cb.SelectedItem = item;
                        return;
                    }
                } else {
                    // Items without a Text field match only if they are strings equal to the text.
                    if (item as string == text) {
                        cb.SelectedItem = item;
                        return;
                    }
                }
            }
        }
    }
}
