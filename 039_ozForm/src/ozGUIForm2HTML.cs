/*
 * Renders a tree of ozGUIForm control descriptions as an HTML form whose controls are placed
 * absolutely at their Location and Size. ConvertFormToHTML writes the outer table, form and
 * container DIV. It then calls iterateChildGUI, which dispatches each child on Typestr to a parse
 * method; that method writes the child's wrapper and recurses into the child's own childProp. One
 * StringBuilder collects the markup in document order. A second buffer gathers configuration error
 * text across the whole walk, and a leading "!displayErrors" marker in it turns off error styling
 * and the Errors tab. Tab pages depend on inline script written before them, so output order
 * matters.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using ozForm;
using System.Text.RegularExpressions;
using System.Globalization;

namespace ozForm
{
    public static class ozGUIForm2HTML
    {   
        /// <summary>
        /// Returns the stylesheet that defines the classes the generated markup uses: form, label,
        /// label_warn, label_error, tabactive and tabinactive. ConvertFormToHTML does not embed it,
        /// so the page must include it separately.
        /// </summary>
        public static string getFormCSS()
        {
            return " .formBackground {\r\n    background-color:#F1F3F6;\r\n}\r\n.tabactive {\r\n    color: #000000;\r\n    background-color: #F1F3F6;\r\n}\r\n.tabinactive {\r\n    color: #6C6C6C; \r\n    background-color: #B5B7BA;\r\n}\r\n.tabactive:link {\r\n    color: #000000;\r\n}\r\n.tabinactive:link {\r\n    color: #6C6C6C; \r\n}\r\n.tabactive:visited {\r\n    color: #000000;\r\n}\r\n.tabinactive:visited {\r\n    color: #6C6C6C; \r\n}\r\n.tabactive:active {\r\n    color: #000000;\r\n}\r\n.tabinactive:active {\r\n    color: #6C6C6C; \r\n}\r\n.label {\r\n    color: #000000;\r\n    background-color: #F1F3F6;\r\n}\r\n.label_warn {\r\n    color: #D40C0C;\r\n    background-color: #F1F3F6;\r\n}\r\n.label_error {\r\n    color: #FF0000;\r\n    background-color: #F1F3F6;\r\n}\r\n.form {\r\n    color: #000000;\r\n    background-color: #F1F3F6;\r\n}";
        }

        /// <summary>
        /// Same as the three-argument overload, with the output wrapped in CENTER.
        /// </summary>
        public static string ConvertFormToHTML(ozGUIForm currGUI, bool displayErrors)
        {
            return ConvertFormToHTML(currGUI, displayErrors, true);
        }

        /// <summary>
        /// Builds the whole form as one HTML string. The form ACTION and extra content are left as
        /// the literal tokens $OZFORMACTION and $OZFORMEXTRA for the caller to substitute.
        /// </summary>
        public static string ConvertFormToHTML(ozGUIForm currGUI, bool displayErrors, bool arrangeToCenter)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder configErrorString = new StringBuilder();

            // Seeding the shared error buffer with this marker is how hidden mode reaches the
            // helpers: getLabelErrorClass, getColorOrErrorColor and the Errors-tab test each check
            // StartsWith("!displayErrors"). It also makes the buffer non-empty, so the
            // displayErrors test on the alert below is what keeps the alert off.
            if (!displayErrors)
            {
                configErrorString.AppendLine("!displayErrors");
            }

            if (arrangeToCenter)
            {
                sb.AppendLine("<CENTER>");
            }
                sb.AppendLine("<TABLE><TR><TD>");
                sb.AppendLine("<FORM METHOD=\"POST\" ACTION=\"$OZFORMACTION\">$OZFORMEXTRA");
                    // getSizeModified(currGUI, 36, 0) takes 36 px off the height and leaves the
                    // width alone, because left is 0. A 400x300 form gives
                    // width:400px;height:264px.
                    sb.AppendLine("<DIV STYLE=\"position:relative;top:0px;left:0px;" + getSizeModified(currGUI, 36, 0) + "background-color:Transparent;" + getFont(currGUI) + getPadding("margin", currGUI.Margin)+ getPadding("padding", currGUI.Padding) +"\" ID=\"divContainer_" + currGUI.Name + "\" >");
                        // Writes every descendant control into sb and appends each node's error
                        // text to configErrorString along the way.
                        iterateChildGUI(currGUI, sb, configErrorString);
                    sb.AppendLine("</DIV>");
                sb.AppendLine("</FORM>");
            sb.AppendLine("</TD></TR></TABLE>");
            if (arrangeToCenter)
            {
                sb.AppendLine("</CENTER>");
            }
            // The alert is emitted only when errors are to be shown and at least one node
            // contributed error text during the walk.
            if (displayErrors && configErrorString.Length > 0)
            {
                sb.AppendLine("<script language=\"javascript\" type=\"text/javascript\" defer=\"defer\"> alert('There were some errors in your configuration! Please check the Errors tab.'); </script>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Converts the node's BackColor to an HTML color string through ColorTranslator.ToHtml and
        /// hands it back through the out parameter.
        /// </summary>
        private static void getBGColor(ozGUIForm currGUI, out string formBGColor)
        {
            formBGColor = System.Drawing.ColorTranslator.ToHtml(currGUI.BackColor);
        }

        /// <summary>
        /// Writes markup for each entry of currGUI.childProp in list order and appends currGUI's
        /// own ConfigErrorString, unless the node's name ends with "_LABEL". Returns without
        /// writing anything for a null node. When a TabPage child appears, it also manages the tab
        /// script and may add a synthetic Errors tab after the loop.
        /// </summary>
        private static void iterateChildGUI(ozGUIForm currGUI, StringBuilder sb, StringBuilder configErrorString)
        {
            if (currGUI == null) return;

            // Scratch node that copies the first TabPage's geometry and font, so that a synthetic
            // Errors tab can be drawn with the same size and position.
            ozGUIForm firstTabGUI = new ozGUIForm();
            firstTabGUI.tr = currGUI.tr;
            bool firstTabPageOccured = false;
            string firstPanelName = "";
            if (currGUI.ConfigErrorString.Length > 0 && !currGUI.Name.EndsWith("_LABEL"))
            {
                configErrorString.Append(currGUI.ConfigErrorString);
            }
            foreach (ozGUIForm childGUI in currGUI.childProp)
            {
                // Each child inherits the parent's translator before it is rendered, so text
                // translation carries down the whole tree.
                childGUI.tr = currGUI.tr;
                if (childGUI.Typestr == "System.Windows.Forms.Label")
                {
                    parseLabel(childGUI, sb, configErrorString);
                }
                else if (childGUI.Typestr == "System.Windows.Forms.RadioButton")
                {
                    // The parent's name is passed along because getRadioButtonName uses it as the
                    // group name for buttons whose names lack an _ON/_OFF suffix.
                    parseRadioButton(childGUI, currGUI.Name, sb, configErrorString);
                }
                else if (childGUI.Typestr == "System.Windows.Forms.CheckBox")
                {
                    parseCheckBox(childGUI, sb, configErrorString);
                }
                else if (childGUI.Typestr == "System.Windows.Forms.TextBox")
                {
                    parseTextBox(childGUI, sb, configErrorString);
                }
                else if (childGUI.Typestr == "System.Windows.Forms.Button")
                {
                    parseButton(childGUI, sb, configErrorString);
                }
                else if (childGUI.Typestr == "System.Windows.Forms.ComboBox")
                {
                    parseComboBox(childGUI, sb, configErrorString);
                }
                else if (childGUI.Typestr == "System.Windows.Forms.ListBox")
                {
                    parseListBox(childGUI, sb, configErrorString);
                }
                else if (childGUI.Typestr == "System.Windows.Forms.TabPage")
                {    
                    // The tab script, which declares the panels array and the showPanel function,
                    // is written once per container and before the first page's own script. Each
                    // page's script pushes into that array, so reversing this order would leave
                    // those scripts referring to undefined variables.
                    if (!firstTabPageOccured)
                    {
                        firstTabPageOccured = true;
                        generateTabPageJS(childGUI, currGUI.Name, sb, configErrorString);
                        // The JavaScript variables are keyed by the container's name, not the
                        // page's name. After the loop this name is used to activate the first
                        // panel.
                        firstPanelName = currGUI.Name ;
                        firstTabGUI.Typestr = childGUI.Typestr;
                        firstTabGUI.Size = childGUI.Size;
                        firstTabGUI.Location = childGUI.Location;
                        firstTabGUI.Padding = childGUI.Padding;
                        firstTabGUI.Margin = childGUI.Margin;
                        firstTabGUI.ParentName = childGUI.ParentName;
                        firstTabGUI.Font = childGUI.Font;
                    }
                    // Every TabPage, including the first, registers itself and writes its hidden
                    // panel DIV.
                    parseTabPage(childGUI, currGUI.Name, sb, configErrorString);
                }
                else if (childGUI.Typestr == "System.Windows.Forms.TabControl")
                {
                    parseTabControl(childGUI, sb, configErrorString);
                }
                else if (childGUI.Typestr == "System.Windows.Forms.GroupBox")
                {
                    parseGroupBox(childGUI, sb, configErrorString);
                }
                else if (childGUI.Typestr == "System.Windows.Forms.Panel")
                {
                    parsePanel(childGUI, sb, configErrorString);
                }
                else
                {
                    parseControl(childGUI, sb, configErrorString);
                }
            }
            if (firstTabPageOccured)
            {
                // The Errors tab is added only if the buffer holds error text, the text is not the
                // hidden-mode marker, and this container's ParentName ends with "_ConfigForm". The
                // buffer at this point holds everything gathered so far in the walk, including
                // this container's subtree.
                if (configErrorString.Length > 0 && !configErrorString.ToString().StartsWith("!displayErrors") && currGUI.ParentName.EndsWith("_ConfigForm"))
                {
                    firstTabGUI.Name = "Errors";
                    firstTabGUI.Text = "Errors";
                    ozGUIForm errorTextGUI = new ozGUIForm();
                    errorTextGUI.tr = currGUI.tr;
                    errorTextGUI.Typestr = "System.Windows.Forms.TextBox";
                    // Marking the box as multiline and read-only makes parseTextBox emit a
                    // TEXTAREA carrying READONLY.
                    ozGUIForm.ozOptionalPropTextBoxBase op = new ozGUIForm.ozOptionalPropTextBoxBase();
                    op.Multiline = true;
                    op.ReadOnly = true;
                    errorTextGUI.OptionalProp.Clear();
                    errorTextGUI.OptionalProp.Add(op);
                    errorTextGUI.Text = configErrorString.ToString();
                    errorTextGUI.Name = "ERROR_TEXT";
                    errorTextGUI.ForeColor = Color.Red;
                    errorTextGUI.BackColor = Color.FromName("Window");
                    errorTextGUI.Size = firstTabGUI.Size;
                    errorTextGUI.Location = firstTabGUI.Location;
                    // The error text box is made 10 px narrower and 40 px shorter than the first
                    // tab page. A 300x200 page gives a 290x160 box.
                    Size sz = new Size();
                    sz = errorTextGUI.Size;
                    sz.Width -= 10;
                    sz.Height -= 40;
                    errorTextGUI.Size = sz;
                    firstTabGUI.childProp.Clear();
                    firstTabGUI.childProp.Add(errorTextGUI);
                    // A throwaway buffer is passed so that rendering the Errors tab does not
                    // append anything further to the shared error buffer.
                    StringBuilder sbtmp = new StringBuilder();
                    parseTabPage(firstTabGUI, firstTabGUI.ParentName, sb, sbtmp);
                }

                // Runs after all pages have registered. It calls showPanel with the first
                // registered panel name and its "<name>_link" anchor, so the first tab starts out
                // active and visible.
                sb.AppendLine("<script language=\"JavaScript\" type=\"text/javascript\">");
                sb.AppendLine("showPanel_" + firstPanelName + "(document.getElementById(panels_" + firstPanelName + "[0]+\"_link\"), panels_" + firstPanelName + "[0])");
                sb.AppendLine("</script>");
            }
        }

        /// <summary>
        /// Draws a bordered box with its caption laid over the top border. The offset is half the
        /// font height, cached in HTMLFontHeight when that is 0. With a font height of 14 the
        /// offset is 7: the inner box sits 7 px down and is 7 px shorter, and the caption moves up
        /// 9 px (7 plus the 2 px border).
        /// </summary>
        private static void parseGroupBox(ozGUIForm currGUI, StringBuilder sb, StringBuilder configErrorString)
        {
            int fontHeight = currGUI.HTMLFontHeight;
            if (fontHeight == 0)
            {
                fontHeight = currGUI.Font.Height;
                currGUI.HTMLFontHeight = fontHeight;
            }
            int groupboxbordersize = fontHeight/2;
            sb.AppendLine("<DIV STYLE=\"" + getPosition(currGUI) + "\" ID=\"divContainer_" + currGUI.Name + "\" >");
                sb.AppendLine("<DIV CLASS=\"form\" STYLE=\"position:relative;top:"+groupboxbordersize+"px;left:0px;" + getSizeModified(currGUI, groupboxbordersize, 0) + "display: block;border: 2px groove #fff;\" ID=\"pan_" + currGUI.Name + "\" >");
                    sb.AppendLine("<DIV CLASS=\"form\" STYLE=\"position: relative;top: -" + (groupboxbordersize+2) +"px;left: 5px;display: inline;" + getFont(currGUI) + "padding-left:4px;padding-right:4px;\" ID=\"title_" + currGUI.Name + "\" >" + textToHTML(currGUI.tr, currGUI.Text));
                    sb.AppendLine("</DIV>");
            // This closes the bordered box before the children are written, so the children are
            // positioned within the outer container DIV rather than inside the bordered one.
            sb.AppendLine("</DIV>");
            if (currGUI.childProp != null)
            {
                    iterateChildGUI(currGUI, sb, configErrorString);
            }
            sb.AppendLine("</DIV>");
        }

        /// <summary>
        /// Writes an empty strip DIV named "tabdiv_&lt;name&gt;" at the control's location; the tab
        /// page scripts fill it with links while the page loads. The pages follow inside a DIV
        /// whose ID is the bare control name.
        /// </summary>
        private static void parseTabControl(ozGUIForm currGUI, StringBuilder sb, StringBuilder configErrorString)
        {
            // getLocationModified with both offsets 0 places the strip exactly at the control's
            // Location. The z-index stacks it above sibling content that has a lower z-index.
            sb.AppendLine("<div style=\"z-index:100;padding: 6px 0.5em 0px 0.5em; margin-top: 4px; margin-left: 2px;margin-right: 0px;margin-bottom: 0px; " + getLocationModified(currGUI,0,0) + "\" id=\"tabdiv_" + currGUI.Name + "\"></div>");
            sb.AppendLine("<DIV STYLE=\"" + getPosition(currGUI) + "\" ID=\"" + currGUI.Name + "\" >");
            if (currGUI.childProp != null) iterateChildGUI(currGUI, sb, configErrorString);
            sb.AppendLine("</DIV>");
        }

        /// <summary>
        /// Declares page-global JavaScript for one container, suffixed with its name so that
        /// several tab sets on one page do not collide. showPanel resets the previously selected
        /// link to tabinactive with no top padding, and marks the clicked one tabactive with 4 px
        /// padding. It colors any "Errors_link" red and sets display:block only on the panel whose
        /// name matches. It returns false so the "#" href is not followed.
        /// </summary>
        private static void generateTabPageJS(ozGUIForm childGUI, string parent, StringBuilder sb, StringBuilder configErrorString)
        {
            sb.Append(@"<script language=""JavaScript"" type=""text/javascript"">
var panels_" + parent + @" = new Array();
var selectedTab_" + parent + @" = null;
var tabPageNum_" + parent + @" = 0;
function showPanel_" + parent + @"(tab, name) {
  if (selectedTab_" + parent + @") {
     selectedTab_" + parent + @".style.paddingTop = '0px';
     selectedTab_" + parent + @".className = 'tabinactive';
  }
  selectedTab_" + parent + @" = tab;
  selectedTab_" + parent + @".style.paddingTop = ""4px"";
  selectedTab_" + parent + @".className = 'tabactive';

  if (document.getElementById(""Errors_link"")!=null)document.getElementById(""Errors_link"").style.color='red';
  for(i = 0; i < panels_" + parent + @".length; i++) {
      document.getElementById(panels_" + parent + @"[i]).style.display = (name == panels_" + parent + @"[i]) ? ""block"":""none"";
  }
  return false;
}
</script>
");
        }

        /// <summary>
        /// Plain CSS rgb() string of the color, with no channel changed.
        /// </summary>
        private static string toRGBColor(System.Drawing.Color color)
        {
            return getColorModified(color, 0, 0, 0);
        }

        /// <summary>
        /// Adds the given offset to each channel and clamps the result to 0..255. When all three
        /// offsets are 0 it returns at once. For example, R=200 with mr=120 gives 320, which is
        /// written as "255"; a channel of 10 with an offset of -30 is written as "0".
        /// </summary>
        private static string getColorModified(System.Drawing.Color color, int mr, int mg, int mb)
        {
            string R;
            string G;
            string B;
            if (mr == 0 && mg == 0 && mb == 0)
            {
                return "rgb(" + color.R + ", " + color.G + ", " + color.B+ ")";
            }
            if (color.R + mr >= 0)
            {
                if (color.R + mr <= 255) R = ((byte)(color.R + mr)).ToString(); else R = "255";
            }
            else R = "0";
            if (color.G + mg >= 0)
            {
                if (color.G + mg <= 255) G = ((byte)(color.G + mg)).ToString(); else G = "255";
            }
            else G = "0";
            if (color.B + mb >= 0)
            {
                if (color.B + mb <= 255) B = ((byte)(color.B + mb)).ToString(); else B = "255";
            }
            else B = "0";

            return "rgb(" + R + ", " + G + ", " + B + ")";
        }

        /// <summary>
        /// Subtracts the same amount from each channel, with a floor of 0. With amount 50, a
        /// channel of 30 gives "0" and a channel of 100 gives "50".
        /// </summary>
        private static string darkenColor(System.Drawing.Color color, int amount)
        {
            string R;
            string G;
            string B;
            if (color.R <= amount) R = "0"; else R = ((byte)(color.R - amount)).ToString();
            if (color.G <= amount) G = "0"; else G = ((byte)(color.G - amount)).ToString();
            if (color.B <= amount) B = "0"; else B = ((byte)(color.B - amount)).ToString();

            return "rgb(" + R + ", " + G + ", " + B + ")";
        }

        /// <summary>
        /// Emits inline script that increments tabPageNum, pushes the page name into
        /// panels_&lt;parent&gt;, and appends an anchor to the tabdiv strip's innerHTML. The
        /// anchor's accesskey is the running page number, and its onclick calls showPanel. The
        /// panel DIV is then written with display:none, twice the font size below its origin.
        /// generateTabPageJS for the same parent and the tabdiv element must both appear earlier in
        /// the document.
        /// </summary>
        private static void parseTabPage(ozGUIForm currGUI, string parent, StringBuilder sb, StringBuilder configErrorString)
        {
            // Single quotes in the font style and the escaped text let them sit inside the
            // single-quoted JS string. The closing tag is written as "<\/a>" within the script
            // literal.
            sb.AppendLine("<script language=\"JavaScript\" type=\"text/javascript\">tabPageNum_" + parent + "++;panels_" + parent + "[panels_" + parent + ".length] = (\"" + currGUI.Name + "\");hrefs=document.getElementById('tabdiv_" + parent + "').innerHTML;document.getElementById('tabdiv_" + parent + "').innerHTML=hrefs+'<a href=\"#\" CLASS=\"tabinactive\" id=\"" + currGUI.Name + "_link\" accesskey='+tabPageNum_" + parent + ".toString()+' onclick=\"return showPanel_" + parent + "(this,\\'" + currGUI.Name + "\\');\" STYLE=\"border-collapse: collapse; border-style: outset outset" + " none outset;border-width: 2px 2px 0px 2px; padding: 0px 0.5em 0px 0.5em;text-align: center; vertical-align: bottom;" + (getFont(currGUI).Replace("'", @"\'")) + "\">" + textToJSStringHTML(currGUI.tr(currGUI.Text)) + "<\\/a>';</script><DIV CLASS=\"form\" style=\"display: none;position:absolute;top: " + getFontSizeMultiply(2.0,currGUI) + ";left:5px;" + getSize(currGUI) + "border: solid 1px black; padding: 0px; margin: -1px 0px 0px 0px;overflow: hidden;\" ID=\"" + currGUI.Name + "\" >");
            if (currGUI.childProp != null) iterateChildGUI(currGUI, sb, configErrorString);
            sb.AppendLine("</DIV>");
        }

        /// <summary>
        /// Writes a SELECT inside a container shifted 4 px up and left. Each item becomes an OPTION
        /// whose HTML-encoded ToString is the VALUE. The visible label comes from getItemString,
        /// and getSelected decides whether the option is SELECTED.
        /// </summary>
        private static void parseComboBox(ozGUIForm currGUI, StringBuilder sb, StringBuilder configErrorString)
        {
            sb.Append("<DIV CLASS=\"form\" STYLE=\"" + getLocationOffset(currGUI, -4,-4) + getSize(currGUI) + getFont(currGUI) + getPadding("margin", currGUI.Margin) + getPadding("padding", currGUI.Padding) + "white-space:nowrap;\" ID=\"divContainer_" + currGUI.Name + "\" ><SELECT STYLE=\"" + getSize(currGUI) + getColor(currGUI) + getFont(currGUI) + "\" name=\"OZFORM_" + currGUI.Name + "\" " + "ID=\"OZFORM_" + currGUI.Name + "\">");
            foreach (object item in currGUI.getOptionalPropComboBox.Items)
            {
                sb.Append("<OPTION VALUE=\"" + System.Net.WebUtility.HtmlEncode(item.ToString()) + "\"" + getSelected(currGUI, item) + ">" + System.Net.WebUtility.HtmlEncode(getItemString(item)));
            }
            sb.AppendLine("</SELECT>");
            if (currGUI.childProp != null)
            {
                iterateChildGUI(currGUI, sb, configErrorString);
            }
            sb.AppendLine("</DIV>");
        }

        /// <summary>
        /// HTML-encodes the text, then escapes backslashes, single quotes, CR and LF so the result
        /// fits in a single-quoted JavaScript string; null becomes "". Backslashes are doubled
        /// first so the escapes added afterwards are not doubled again.
        /// </summary>
        private static string textToJSStringHTML(string text)
        {
            return System.Net.WebUtility.HtmlEncode(text ?? "").Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        /// <summary>
        /// A blank or whitespace-only item is shown as "None". Only the label changes; the OPTION
        /// VALUE keeps the original string.
        /// </summary>
        private static string getItemString(object item)
        {
            if (item.ToString().Trim().Length == 0) return "None";
            return item.ToString();
        }

        /// <summary>
        /// Every button shares the name OZFORM_BUTTON. A browser submits only the clicked submit
        /// button, so the posted value is that button's translated text.
        /// </summary>
        private static void parseButton(ozGUIForm currGUI, StringBuilder sb, StringBuilder configErrorString)
        {
            sb.AppendLine("<DIV CLASS=\"form\" STYLE=\"" + getPosition(currGUI) + getFont(currGUI) + getPadding("margin", currGUI.Margin) + getPadding("padding", currGUI.Padding) + "white-space:nowrap;\" ID=\"divContainer_" + currGUI.Name + "\" ><INPUT type=" + getButtonType(currGUI) + " NAME=\"OZFORM_BUTTON\" STYLE=\"" + getSize(currGUI) + "\" ID=\"OZFORM_" + currGUI.Name + "\" value=\"" + textToHTML(currGUI.tr, currGUI.Text) + "\" "+getTabIndex(currGUI)+">");
            if (currGUI.childProp != null)
            {
                    iterateChildGUI(currGUI, sb, configErrorString);
            }
            sb.AppendLine("</DIV>");
        }

        /// <summary>
        /// Compares the name without regard to case. Only "BCANCEL" yields a reset button; "BOK"
        /// and every other name yield submit.
        /// </summary>
        private static string getButtonType(ozGUIForm currGUI)
        {
            if (currGUI.Name.ToUpper(CultureInfo.InvariantCulture) == "BOK")
            {
                return "\"SUBMIT\"";
            }
            else if (currGUI.Name.ToUpper(CultureInfo.InvariantCulture) == "BCANCEL")
            {
                return "\"RESET\"";
            }
            else
            {
                return "\"SUBMIT\"";
            }
        }

        private static void parseLabel(ozGUIForm currGUI, StringBuilder sb, StringBuilder configErrorString)
        {
            sb.AppendLine("<DIV CLASS=\"" + getLabelErrorClass(currGUI, configErrorString) + "\" STYLE=\"" + getPosition(currGUI) + getFont(currGUI) + "text-align:" + getAlign(currGUI.getOptionalPropLabel.TextAlign) + ";vertical-align:" + getValign(currGUI.getOptionalPropLabel.TextAlign) + ";" + getPadding("margin", currGUI.Margin) + getPadding("padding", currGUI.Padding) + "\" ID=\"OZFORM_" + currGUI.Name + "\" >" + textToHTML(currGUI.tr, currGUI.Text, true));
            if (currGUI.childProp != null)
            {
                    iterateChildGUI(currGUI, sb, configErrorString);
            }
            sb.AppendLine("</DIV>");
        }

        /// <summary>
        /// The posted value comes from Tag or Text through the default translator, so it stays
        /// untranslated while the visible caption uses the node's translator. The INPUT's ID is the
        /// same string as its NAME.
        /// </summary>
        private static void parseRadioButton(ozGUIForm currGUI, string parentName, StringBuilder sb, StringBuilder configErrorString)
        {
            sb.AppendLine("<DIV CLASS=\"form\" STYLE=\"" + getPosition(currGUI) + getFont(currGUI) + getPadding("margin", currGUI.Margin) + getPadding("padding", currGUI.Padding) + "white-space:nowrap;\" ID=\"divContainer_" + currGUI.Name + "\" ><INPUT type=\"RADIO\" NAME=\"" + getRadioButtonName(currGUI, parentName) + "\" value=\"" + textToHTML(ozGUIForm.trdefault, getRadioButtonValue(currGUI)) + "\"" + getChecked(currGUI) + " STYLE=\"text-align:" + getAlign(currGUI.getOptionalPropButtonBase.TextAlign) + ";\" ID=\"" + getRadioButtonName(currGUI, parentName) + "\" " + getTabIndex(currGUI) + ">" + textToHTML(currGUI.tr, currGUI.Text));
            if (currGUI.childProp != null)
            {
                    iterateChildGUI(currGUI, sb, configErrorString);
            }
            sb.AppendLine("</DIV>");
        }

        /// <summary>
        /// Prefers the Tag's string form and falls back to Text when Tag is null.
        /// </summary>
        private static string getRadioButtonValue(ozGUIForm currGUI)
        {
            if (currGUI.Tag == null) return currGUI.Text;
            else return currGUI.Tag.ToString();
        }

        /// <summary>
        /// Names ending in _ON or _OFF, in any case, group by their uppercased stem, so "Mode_on"
        /// and "Mode_off" both become "OZFORM_MODE". Any other name falls into the group
        /// "OZFORM_&lt;parentName&gt;", with the parent name left as it is.
        /// </summary>
        private static string getRadioButtonName(ozGUIForm currGUI, string parentName)
        {
            if (currGUI.Name.ToUpper(CultureInfo.InvariantCulture).EndsWith("_ON"))
            {
                return "OZFORM_" + currGUI.Name.ToUpper(CultureInfo.InvariantCulture).Substring(0, currGUI.Name.Length - 3);
            }
            else if (currGUI.Name.ToUpper(CultureInfo.InvariantCulture).EndsWith("_OFF"))
            {
                return "OZFORM_" + currGUI.Name.ToUpper(CultureInfo.InvariantCulture).Substring(0, currGUI.Name.Length - 4);
            }
            else
            {
                return "OZFORM_" + parentName;
            }
        }

        /// <summary>
        /// A hidden input with value "off" and the same name comes before the checkbox, so an
        /// unchecked box still posts "off". A checked box posts both fields, the hidden "off" first
        /// and then the checkbox's default "on".
        /// </summary>
        private static void parseCheckBox(ozGUIForm currGUI, StringBuilder sb, StringBuilder configErrorString)
        {
            sb.AppendLine("<DIV CLASS=\"form\" STYLE=\"" + getLocationOffset(currGUI, -7, -4) + getSize(currGUI) + getForeColor(currGUI) + getFont(currGUI) + getPadding("margin", currGUI.Margin) + getPadding("padding", currGUI.Padding) + "white-space:nowrap;\" ID=\"divContainer_" + currGUI.Name + "\" ><INPUT type=\"HIDDEN\" ID=\"OZFORM_" + currGUI.Name + "\" NAME=\"OZFORM_" + currGUI.Name + "\" VALUE=\"off\"><INPUT type=\"CHECKBOX\" STYLE=\"text-align:" + getAlign(currGUI.getOptionalPropButtonBase.TextAlign) + ";vertical-align:" + getValign(currGUI.getOptionalPropButtonBase.TextAlign) + ";\" ID=\"OZFORM_" + currGUI.Name + "\" NAME=\"OZFORM_" + currGUI.Name + "\"" + getChecked(currGUI) + " " + getTabIndex(currGUI) + ">" + textToHTML(currGUI.tr, currGUI.Text));
            if (currGUI.childProp != null)
            {
                    iterateChildGUI(currGUI, sb, configErrorString);
            }
            sb.AppendLine("</DIV>");
        }

        /// <summary>
        /// Multiline boxes become a TEXTAREA, with the &lt;BR&gt; produced by textToHTML turned
        /// back into newlines. Otherwise an INPUT is written, of type PASSWORD when the name starts
        /// with "PASSW" in any case. The text uses the default translator, not the node's.
        /// </summary>
        private static void parseTextBox(ozGUIForm currGUI, StringBuilder sb, StringBuilder configErrorString)
        {
            sb.Append("<DIV STYLE=\"" + getLocationOffset(currGUI,-4,-4) + getSize(currGUI) + getPadding("margin", currGUI.Margin) + getPadding("padding", currGUI.Padding) + "white-space:nowrap;\" ID=\"divContainer_" + currGUI.Name + "\" >");
            if (currGUI.getOptionalPropTextBoxBase.Multiline)
            {
                sb.Append("<TEXTAREA STYLE=\"" + getSize(currGUI) + getColor(currGUI) + getFont(currGUI) + "\" ID=\"OZFORM_" + currGUI.Name + "\" NAME=\"OZFORM_" + currGUI.Name + "\" " + getTextBoxReadOnly(currGUI) + " " + getTabIndex(currGUI) + ">" + textToHTML(ozGUIForm.trdefault, currGUI.Text).Replace("<BR>", Environment.NewLine) + "</TEXTAREA>");
            }
            else
            {
                string type = "TEXT";
                if (currGUI.Name.ToUpper(CultureInfo.InvariantCulture).StartsWith("PASSW"))
                    type = "PASSWORD";
                sb.Append("<INPUT type=\"" + type + "\" STYLE=\"" + getSize(currGUI) + getColor(currGUI) + getFont(currGUI) + "\" ID=\"OZFORM_" + currGUI.Name + "\" NAME=\"OZFORM_" + currGUI.Name + "\" value=\"" + textToHTML(ozGUIForm.trdefault, currGUI.Text) + "\" " + getTextBoxReadOnly(currGUI) + " " + getTabIndex(currGUI) + ">");
            }
            if (currGUI.childProp != null)
            {
                    iterateChildGUI(currGUI, sb, configErrorString);
            }
            sb.AppendLine("</DIV>");
        }

        /// <summary>
        /// Same item handling as parseComboBox, but with a multi-select SELECT. The container sits
        /// exactly at Location, without the -4 px shift used for combo boxes.
        /// </summary>
        private static void parseListBox(ozGUIForm currGUI, StringBuilder sb, StringBuilder configErrorString)
        {
            sb.Append("<DIV CLASS=\"form\" STYLE=\"" + getPosition(currGUI) + getFont(currGUI) + getPadding("margin", currGUI.Margin) + getPadding("padding", currGUI.Padding) + "white-space:nowrap;\" ID=\"divContainer_" + currGUI.Name + "\" ><SELECT multiple STYLE=\"" + getSize(currGUI) + getColor(currGUI) + getFont(currGUI) + "\" name=\"OZFORM_" + currGUI.Name + "\" ID=\"OZFORM_" + currGUI.Name + "\">");
            foreach (object item in currGUI.getOptionalPropListBox.Items)
            {
                sb.Append("<OPTION VALUE=\"" + System.Net.WebUtility.HtmlEncode(item.ToString()) + "\"" + getSelected(currGUI, item) + ">" + System.Net.WebUtility.HtmlEncode(getItemString(item)));
            }
            sb.AppendLine("</SELECT>");
            if (currGUI.childProp != null)
            {
                    iterateChildGUI(currGUI, sb, configErrorString);
            }
            sb.AppendLine("</DIV>");
        }

        /// <summary>
        /// Fallback for any Typestr not matched above. Writes a positioned DIV with the translated
        /// text, then the control's children.
        /// </summary>
        private static void parseControl(ozGUIForm currGUI, StringBuilder sb, StringBuilder configErrorString)
        {
            sb.AppendLine("<DIV CLASS=\"form\" STYLE=\"" + getPosition(currGUI) + getFont(currGUI) + getPadding("margin", currGUI.Margin) + getPadding("padding", currGUI.Padding) + "\" ID=\"divContainer_" + currGUI.Name + "\" >" + textToHTML(currGUI.tr, currGUI.Text));
            if (currGUI.childProp != null)
            {
                iterateChildGUI(currGUI, sb, configErrorString);
            }
            sb.AppendLine("</DIV>");
        }

        /// <summary>
        /// Writes only a positioned container with no class, font or padding, so the children carry
        /// their own styling.
        /// </summary>
        private static void parsePanel(ozGUIForm currGUI, StringBuilder sb, StringBuilder configErrorString)
        {
            sb.AppendLine("<DIV STYLE=\"" + getPosition(currGUI) + "\" ID=\"divContainer_" + currGUI.Name + "\" >" );
                if (currGUI.childProp != null)
                {
                    iterateChildGUI(currGUI, sb, configErrorString);
                }
            sb.AppendLine("</DIV>");
        }

        private static string getTextBoxReadOnly(ozGUIForm currGUI)
        {
            if (currGUI.getOptionalPropTextBoxBase.ReadOnly)
            {
                return " READONLY";
            }
            else return "";
        }

        /// <summary>
        /// Scans the array from its end and stops at the first exact match. Returns false for an
        /// empty array.
        /// </summary>
        public static bool contains(string[] paramValue, string value)
        {
            bool isSelected = false;
            for (int i = paramValue.Length - 1; i > -1 && !isSelected; i--)
            {
                if (paramValue[i] == value) isSelected = true;
            }
            return isSelected;
        }

        /// <summary>
        /// A list-box selection list, when present, wins and is matched by exact string equality
        /// after casting the item to string. Otherwise the combo box's SelectedItem is compared
        /// with the item's ToString without regard to case.
        /// </summary>
        private static string getSelected(ozGUIForm currGUI, object obj)
        {
            if (currGUI.getOptionalPropListBox != null && currGUI.getOptionalPropListBox.SelectedItems != null)
            {
                if (contains(currGUI.getOptionalPropListBox.SelectedItems, (string)obj))
                {
                    return " SELECTED";
                }
                else
                {
                    return "";
                }
            }
            else if (currGUI.getOptionalPropComboBox != null && currGUI.getOptionalPropComboBox.SelectedItem != null
                && currGUI.getOptionalPropComboBox.SelectedItem.ToString().ToUpper(CultureInfo.InvariantCulture) == obj.ToString().ToUpper(CultureInfo.InvariantCulture))
            {
                return " SELECTED";
            }
            else return "";
        }

        /// <summary>
        /// Returns the CHECKED attribute, with a leading space, when the node's Checked flag is
        /// set; otherwise "".
        /// </summary>
        private static string getChecked(ozGUIForm currGUI)
        {
            if (currGUI.getOptionalPropChecked.Checked)
            {
                return " CHECKED";
            }
            else return "";
        }

        private static string getColor(ozGUIForm currGUI)
        {
            return getForeColor(currGUI) + getBackColor(currGUI);
        }

        /// <summary>
        /// An error code of -1, or hidden mode, gives the normal colors. A code of 2000 or more
        /// adds 120 to the foreground's red channel, so black (0,0,0) becomes rgb(120, 0, 0). Any
        /// other code gives plain red text.
        /// </summary>
        private static string getColorOrErrorColor(ozGUIForm currGUI, StringBuilder configErrorString)
        {
            if (currGUI.ConfigErrorCode == -1 || configErrorString.ToString().StartsWith("!displayErrors"))
            {
                return getForeColor(currGUI) + getBackColor(currGUI);
            }
            else if (currGUI.ConfigErrorCode >= 2000)
            {
                return "color:" + getColorModified(currGUI.ForeColor, 120, 0, 0) + ";" + getBackColor(currGUI);
            }
            else
            {
                return "color:red;" + getBackColor(currGUI);
            }
        }

        /// <summary>
        /// Uses the same thresholds as getColorOrErrorColor, but maps them to the label, label_warn
        /// and label_error classes from getFormCSS.
        /// </summary>
        private static string getLabelErrorClass(ozGUIForm currGUI, StringBuilder configErrorString)
        {
            if (currGUI.ConfigErrorCode == -1 || configErrorString.ToString().StartsWith("!displayErrors"))
            {
                return "label";
            }
            else if (currGUI.ConfigErrorCode >= 2000)
            {
                return "label_warn";
            }
            else
            {
                return "label_error";
            }
        }

        /// <summary>
        /// ColorTranslator.ToHtml yields a color name or a #RRGGBB value, either of which works as
        /// a CSS color.
        /// </summary>
        private static string getForeColor(ozGUIForm currGUI)
        {
            return "color:" + System.Drawing.ColorTranslator.ToHtml(currGUI.ForeColor) + ";";
        }

        private static string getBackColor(ozGUIForm currGUI)
        {
            return "background-color:" + System.Drawing.ColorTranslator.ToHtml(currGUI.BackColor) + ";";
        }

        private static string getPosition(ozGUIForm currGUI)
        {
            return getLocation(currGUI) + getSize(currGUI);
        }

        private static string getLocation(ozGUIForm currGUI)
        {
            return getLocationOffset(currGUI, 0, 0);
        }

        /// <summary>
        /// Adds the offsets to Location, so negative offsets move the element up or left. Location
        /// (20,30) with offsets (-4,-4) gives top:26px;left:16px.
        /// </summary>
        private static string getLocationOffset(ozGUIForm currGUI, int offsetx, int offsety)
        {
            return "position:absolute;top:" + (currGUI.Location.Y + offsety) + "px;left:" + (currGUI.Location.X + offsetx) + "px;";
        }

        private static string getWidth(ozGUIForm currGUI)
        {
            return "width:" + currGUI.Size.Width + "px;";
        }

        private static string getHeight(ozGUIForm currGUI)
        {
            return "height: " + currGUI.Size.Height + "px;";
        }

        private static string getSize(ozGUIForm currGUI)
        {
            return getWidth(currGUI) + getHeight(currGUI);
        }
        /// <summary>
        /// The width drops by twice left and the height drops by top. A 200x100 node with top 10
        /// and left 5 gives width:190px;height:90px.
        /// </summary>
        private static string getSizeModified(ozGUIForm currGUI, int top, int left)
        {
            return "width:" + ((Convert.ToInt32(currGUI.Size.Width) - 2*left)).ToString() + "px;height:" + (Convert.ToInt32(currGUI.Size.Height) - top).ToString() + "px;";
        }

        /// <summary>
        /// Moves the top up by top and the left edge left by twice left. With both at 0 the element
        /// sits at its Location.
        /// </summary>
        private static string getLocationModified(ozGUIForm currGUI, int top, int left)
        {
            return "position:absolute;top:" + (Convert.ToInt32(currGUI.Location.Y) - top).ToString() + "px;left:" + (Convert.ToInt32(currGUI.Location.X) - 2*left).ToString() + "px;";
        }

        /// <summary>
        /// The font CSS is built on the first call, while HTMLFontStyle is still "", and stored on
        /// the node. Later calls return the stored string.
        /// </summary>
        private static string getFont(ozGUIForm currGUI)
        {
            if (currGUI.HTMLFontStyle == "")
            {
                currGUI.HTMLFontStyle = getFontWOWeight(currGUI) + getFontWeight(currGUI.Font);
            }
            return currGUI.HTMLFontStyle;
        }

        private static string getFontWOWeight(ozGUIForm form)
        {
            return "font-family:'" + form.Font.FontFamily.Name + "';" + getFontSize(form) + getFontStyle(form.Font) + getTextDecoration(form.Font);
        }

        /// <summary>
        /// Results are cached per node and keyed by the multiplier. Inch, millimeter, pixel and
        /// point fonts map directly to the in, mm, px and pt CSS units. Display, Document, World
        /// and any other unit fall back to SizeInPoints in pt. An 8.25 pt font with multiplier 2.0
        /// gives "16.5pt", formatted with the invariant culture so the decimal separator is always
        /// a dot.
        /// </summary>
        private static string getFontSizeMultiply(double multiply, ozGUIForm GUIForm)
        {
            if (!(GUIForm.HTMLFontStyleMultiplied.ContainsKey(multiply)))
            {
                // The empty entry is stored first; the switch then fills it, and an empty result
                // triggers the point fallback below.
                GUIForm.HTMLFontStyleMultiplied.Add(multiply,"");
                Font font = GUIForm.Font;
                switch (font.Unit)
                {
                    case GraphicsUnit.Display:
                        GUIForm.HTMLFontStyleMultiplied[multiply] = "";
                        break;
                    case GraphicsUnit.Document:
                        GUIForm.HTMLFontStyleMultiplied[multiply] = "";
                        break;
                    case GraphicsUnit.Inch:
                        GUIForm.HTMLFontStyleMultiplied[multiply] = ((multiply * font.Size).ToString(CultureInfo.InvariantCulture)) + "in";
                        break;
                    case GraphicsUnit.Millimeter:
                        GUIForm.HTMLFontStyleMultiplied[multiply] = ((multiply * font.Size).ToString(CultureInfo.InvariantCulture)) + "mm";
                        break;
                    case GraphicsUnit.Pixel:
                        GUIForm.HTMLFontStyleMultiplied[multiply] = ((multiply * font.Size).ToString(CultureInfo.InvariantCulture)) + "px";
                        break;
                    case GraphicsUnit.Point:
                        GUIForm.HTMLFontStyleMultiplied[multiply] = ((multiply * font.Size).ToString(CultureInfo.InvariantCulture)) + "pt";
                        break;
                    case GraphicsUnit.World:
                        GUIForm.HTMLFontStyleMultiplied[multiply] = "";
                        break;
                    default:
                        GUIForm.HTMLFontStyleMultiplied[multiply] = "";
                        break;
                }
                if (GUIForm.HTMLFontStyleMultiplied[multiply] == "")
                {
                    GUIForm.HTMLFontStyleMultiplied[multiply] = ((multiply * font.SizeInPoints).ToString(CultureInfo.InvariantCulture)) + "pt";
                }
            }
            return GUIForm.HTMLFontStyleMultiplied[multiply];
        }

        private static string getFontSize(ozGUIForm form)
        {
            return "font-size:" + getFontSizeMultiply(1.0, form) + ";";
        }

        /// <summary>
        /// Writes the top, left, right and bottom values under the given prefix, for example
        /// "margin-top:3;", as the bare numbers from the Padding.
        /// </summary>
        private static string getPadding(string prefix, Padding padding)
        {
            return prefix + "-top:" + padding.Top + ";" + prefix + "-left:" + padding.Left + ";" + prefix + "-right:" + padding.Right + ";" + prefix + "-bottom:" + padding.Bottom + ";";
        }

        public static string getTextDecoration(System.Drawing.Font font)
        {
            if (font.Underline)
            {
                return "text-decoration: underline;";
            }
            else
            {
                return "text-decoration: none;";
            }
        }

        public static string getFontStyle(System.Drawing.Font font)
        {
            if (font.Italic)
            {
                return "font-style: italic;";
            }
            else
            {
                return "font-style: normal;";
            }
        }

        public static string getFontWeight(System.Drawing.Font font)
        {
            if (font.Bold)
            {
                return "font-weight: bold;";
            }
            else
            {
                return "font-weight: normal;";
            }
        }


        /// <summary>
        /// Maps the column of a ContentAlignment (left, center or right) to a CSS text-align value,
        /// or "" for anything else.
        /// </summary>
        public static string getAlign(ContentAlignment ca)
        {
            if (ca == ContentAlignment.TopLeft || ca == ContentAlignment.MiddleLeft || ca == ContentAlignment.BottomLeft)
            {
                return "left";
            }
            if (ca == ContentAlignment.TopCenter || ca == ContentAlignment.MiddleCenter || ca == ContentAlignment.BottomCenter)
            {
                return "center";
            }
            if (ca == ContentAlignment.TopRight || ca == ContentAlignment.MiddleRight || ca == ContentAlignment.BottomRight)
            {
                return "right";
            }
            return "";
        }

        /// <summary>
        /// Maps the row of a ContentAlignment (top, middle or bottom) to a vertical-align value, or
        /// "" for anything else.
        /// </summary>
        public static string getValign(ContentAlignment ca)
        {
            if (ca == ContentAlignment.TopLeft || ca == ContentAlignment.TopCenter || ca == ContentAlignment.TopRight)
            {
                return "top";
            }
            if (ca == ContentAlignment.MiddleLeft || ca == ContentAlignment.MiddleCenter || ca == ContentAlignment.MiddleRight)
            {
                return "middle";
            }
            if (ca == ContentAlignment.BottomLeft || ca == ContentAlignment.BottomCenter || ca == ContentAlignment.BottomRight)
            {
                return "bottom";
            }
            return "";
        }

        /// <summary>
        /// The attribute is written with no leading space, so callers put a space before it.
        /// </summary>
        public static string getTabIndex(ozGUIForm currGUI)
        {
            return "TABINDEX=" + currGUI.TabIndex.ToString();
        }

        /// <summary>
        /// Identity translator, used when no translation is wanted.
        /// </summary>
        public static string trnone(string text)
        {
            return text;
        }

        public static string textToHTML(string text)
        {
            return textToHTML(trnone, text);
        }

        public static string textToHTML(ozGUIForm.translatorFunction tr, string text)
        {
            return textToHTML(tr, text, false);
        }
        
        public static string textToHTML(ozGUIForm.translatorFunction tr, string text, bool parseURL)
        {
            if (tr != null) text = tr(text);
            if (parseURL)
            {
                text = Regex.Replace(text, "(http://[^ \n\r]*)", "__nyito__a href='$1'__zaro__$1__nyito__/a__zaro__");
            }
            text = text.Replace("&", "&amp;").Replace("  ", "&nbsp;&nbsp;").Replace("\"", "&quot;").Replace("<", "&lt;").Replace(">", "&gt;").Replace(Environment.NewLine, "<BR>").Replace("__nyito__", "<").Replace("__zaro__", ">");
            return text;
        }
    }

}
