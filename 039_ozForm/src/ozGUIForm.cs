/*
 * Copies a live WinForms control and all of its descendants into a tree of plain objects, one per
 * control. The tree is linked downward through childProp and upward by each node's ParentName.
 * FromControl reads the shared layout, font and color values straight from the control. It then
 * adds to OptionalProp one small record for each WinForms base type the control belongs to, and
 * the getOptionalProp* properties hand back the first record of the asked type, or null. Errors
 * the caller passes in are attached by control name during the same walk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ozForm
{
    /// <summary>
    /// A WinForms control tree taken apart into plain data, so that ozGUIForm2HTML can render a
    /// plugin's config form as HTML. FromControl walks a live form; the type-specific values go
    /// into OptionalProp and are read back through the getOptionalProp* properties.
    /// </summary>
    public class ozGUIForm
    {
        public delegate string translatorFunction(string text);

        /// <summary>
        /// Each record type is checked on its own, so a control can carry more than one of them; a
        /// CheckBox, for example, gets a button record and a Checked record.
        /// </summary>
        public class ozOptionalPropTextBoxBase { public bool Multiline; public bool ReadOnly; }
        public class ozOptionalPropButtonBase { public ContentAlignment TextAlign; }
        public class ozOptionalPropLabel { public ContentAlignment TextAlign; }
        public class ozOptionalPropChecked { public bool Checked; }
        /// <summary>
        /// Items keeps the combo's item objects as they are, not their text.
        /// </summary>
        public class ozOptionalPropComboBox { public ArrayList Items = new ArrayList(); public object SelectedItem; }
        /// <summary>
        /// Unlike the combo record, both Items and SelectedItems here hold the ToString() form of
        /// each entry.
        /// </summary>
        public class ozOptionalPropListBox { public ArrayList Items = new ArrayList(); public string[] SelectedItems; }

        public string Name = "";
        public string Text = "";
        public string Typestr = "";
        public string ParentName = "";
        public Size Size;
        public Point Location;
        public Font Font = Control.DefaultFont;
        public Color ForeColor = Control.DefaultForeColor;
        public Color BackColor = Control.DefaultBackColor;
        public Padding Margin;
        public Padding Padding;
        public int TabIndex;
        public object Tag;
        /// <summary>
        /// Holds children in the order of control.Controls, and stays empty for leaf controls.
        /// </summary>
        public List<ozGUIForm> childProp = new List<ozGUIForm>();
        /// <summary>
        /// Holds instances of the nested record types; an absent type makes its getOptionalProp*
        /// property return null.
        /// </summary>
        public ArrayList OptionalProp = new ArrayList();
        // -1: no error; 2000 and above: a warning.
        public int ConfigErrorCode = -1;
        public string ConfigErrorString = "";
        /// <summary>
        /// FromControl leaves these three HTML fields at their defaults.
        /// </summary>
        public int HTMLFontHeight;
        public string HTMLFontStyle = "";
        public Dictionary<double, string> HTMLFontStyleMultiplied = new Dictionary<double, string>();
        /// <summary>
        /// Starts as trdefault, which returns the text unchanged, so no translation happens unless
        /// this is replaced.
        /// </summary>
        public translatorFunction tr = trdefault;

        public static string trdefault(string text)
        {
            return text;
        }

        public ozOptionalPropTextBoxBase getOptionalPropTextBoxBase { get { return getOptionalProp<ozOptionalPropTextBoxBase>(); } }
        public ozOptionalPropButtonBase getOptionalPropButtonBase { get { return getOptionalProp<ozOptionalPropButtonBase>(); } }
        public ozOptionalPropLabel getOptionalPropLabel { get { return getOptionalProp<ozOptionalPropLabel>(); } }
        public ozOptionalPropChecked getOptionalPropChecked { get { return getOptionalProp<ozOptionalPropChecked>(); } }
        public ozOptionalPropComboBox getOptionalPropComboBox { get { return getOptionalProp<ozOptionalPropComboBox>(); } }
        public ozOptionalPropListBox getOptionalPropListBox { get { return getOptionalProp<ozOptionalPropListBox>(); } }

        /// <summary>
        /// Scans in insertion order and returns the first match; the is-test also accepts
        /// subclasses of T.
        /// </summary>
        private T getOptionalProp<T>() where T : class
        {
            foreach (object prop in OptionalProp)
            {
                if (prop is T) return (T)prop;
            }
            return null;
        }

        /// <summary>
        /// Copies a control and its children. A control named in errors gets that error text and
        /// code, so the renderer marks it; errors maps a control name to (code, text).
        /// </summary>
        public static ozGUIForm FromControl(Control control, string parentName, IDictionary<string, KeyValuePair<int, string>> errors)
        {
            ozGUIForm gui = new ozGUIForm();
            gui.Name = control.Name;
            gui.Text = control.Text;
            gui.Typestr = control.GetType().FullName;
            gui.ParentName = parentName;
            gui.Size = control.Size;
            gui.Location = control.Location;
            gui.Font = control.Font;
            gui.ForeColor = control.ForeColor;
            gui.BackColor = control.BackColor;
            gui.Margin = control.Margin;
            gui.Padding = control.Padding;
            gui.TabIndex = control.TabIndex;
            gui.Tag = control.Tag;
            // The lookup is by Name, so controls sharing a name all get the same error; with
            // errors null, ConfigErrorCode stays -1.
            KeyValuePair<int, string> error;
            if (errors != null && errors.TryGetValue(control.Name, out error))
            {
                gui.ConfigErrorCode = error.Key;
                gui.ConfigErrorString = error.Value;
            }
            // These are separate ifs, not else-ifs, so every base type the control matches adds
            // its own record.
            if (control is TextBoxBase)
            {
                gui.OptionalProp.Add(new ozOptionalPropTextBoxBase { Multiline = ((TextBoxBase)control).Multiline, ReadOnly = ((TextBoxBase)control).ReadOnly });
            }
            if (control is ButtonBase)
            {
                gui.OptionalProp.Add(new ozOptionalPropButtonBase { TextAlign = ((ButtonBase)control).TextAlign });
            }
            if (control is Label)
            {
                gui.OptionalProp.Add(new ozOptionalPropLabel { TextAlign = ((Label)control).TextAlign });
            }
            if (control is CheckBox)
            {
                gui.OptionalProp.Add(new ozOptionalPropChecked { Checked = ((CheckBox)control).Checked });
            }
            if (control is RadioButton)
            {
                gui.OptionalProp.Add(new ozOptionalPropChecked { Checked = ((RadioButton)control).Checked });
            }
            if (control is ComboBox)
            {
                ozOptionalPropComboBox combo = new ozOptionalPropComboBox();
                // AddRange copies the item references from the ObjectCollection, not their
                // strings.
                combo.Items.AddRange(((ComboBox)control).Items);
                // When nothing is selected, or the text was typed freely, SelectedItem is null and
                // the control's Text is stored instead.
                combo.SelectedItem = ((ComboBox)control).SelectedItem ?? control.Text;
                gui.OptionalProp.Add(combo);
            }
            if (control is ListBox)
            {
                ozOptionalPropListBox list = new ozOptionalPropListBox();
                foreach (object item in ((ListBox)control).Items) list.Items.Add(item.ToString());
                List<string> selected = new List<string>();
                foreach (object item in ((ListBox)control).SelectedItems) selected.Add(item.ToString());
                list.SelectedItems = selected.ToArray();
                gui.OptionalProp.Add(list);
            }
            // Recursion follows the nesting of the form, and each child records this control's
            // Name as its parent.
            foreach (Control child in control.Controls)
            {
                gui.childProp.Add(FromControl(child, control.Name, errors));
            }
            return gui;
        }
    }
}
