/*
 * Plain data shapes for building a form and collecting its answers. FormItem carries one field's
 * key, name, value, icon, nested sections, rule delegates and date limits. FormItemResult holds
 * what a field returned as text, index, bytes or paths. FormButton pairs a label with a callback
 * that gets results keyed by string. FormRules offers string checks that return whether a value
 * passes.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Lannolio.Controls
{
    public class FormItem
    {

        public String Key;
        public String Name;
        public String Value;
        public String Icon;
        public Boolean Enabled = true;
        /// <summary>
        /// Each inner list is one section of child items; it starts empty rather than null, so
        /// callers can add sections directly.
        /// </summary>
        public List<List<FormItem>> ItemsSections = new List<List<FormItem>>();
        public DinamicValue DinamicValue;
        public String Description;
        public String ErrorMessage;
        public String PrecompiledValue;
        public List<String> PrecompiledImages;
        public String DateFormat;
        public FormAction OnChangeAction;
        public Dictionary<String, String> ValueMultiple;
        public FormItemType Type;
        public FormRuleIsValid RuleIsValid;
        public FormRuleActivateSection RuleActivateSection;
        public DateTime MinDate, MaxDate;
        public Keyboard Keyboard;

        public FormItem()
        {
        }
    }

    public class FormItemResult{

        public String Key;
        public String StringValue;
        public Int32 SelectedIndex;
        public Byte[] ByteValue;
        public List<Byte[]> ByteValues = new List<byte[]>();
        public List<String> PathValues = new List<String>();
    }

    public class FormButton{
        public String Text;
        public Action<Boolean, Dictionary<String, FormItemResult>> Click { get; set; }
    }

    public static class FormRules{
        public static Boolean NotEmpty(String valuestr){
            return ! String.IsNullOrEmpty(valuestr);
        }
        public static Boolean OptionalNumeric(String valuestr)
        {
            // A null or empty value is treated as "0" and passes; only non-empty text that
            // Double.TryParse rejects in the current culture fails, such as "abc".
            if(String.IsNullOrEmpty(valuestr)){
                valuestr = "0";
            }

			Double value;
            if (!Double.TryParse(valuestr, out value))
			{
				return false;
			}
            return true;
        }

        public static Boolean NotEmptyNumeric(String valuestr)
        {
            if(String.IsNullOrEmpty(valuestr)){
                return false;
            }

            // Same parse as OptionalNumeric, but null or empty text fails instead of counting as
            // zero.
            Double value;
            if (!Double.TryParse(valuestr, out value))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts every value, including null.
        /// </summary>
        public static Boolean Optional(String valuestr)
        {
            return true;
        }
    }
}
