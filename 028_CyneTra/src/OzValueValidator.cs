using System;
using System.Collections;
using System.Text;

namespace CyneTra
{
    /// <summary>
    /// One checked setting: its name, the value found (or the default put in its place) and what
    /// the check needs to judge and report it.
    /// </summary>
    public class OzValueProperties
    {
        public OzLogger Logger;
        public StringBuilder Error;
        public string ParamName;
        /// <summary>
        /// The value the caller uses; callers may write back a changed (e.g. encrypted) value.
        /// </summary>
        public object ParamValue;
        public object DefaultValue;
        public ArrayList ValueList;
        public bool UseDefault;
        public bool AddAllowed;
        public bool Optional;
        /// <summary>
        /// Set by a check function that has already reported why the value failed.
        /// </summary>
        public bool Reported;

        public string GetStringParamValue
        {
            get { return ParamValue == null ? "" : ParamValue.ToString(); }
        }

        /// <summary>
        /// 0 when the value is no number.
        /// </summary>
        public int GetInt32ParamValue
        {
            get
            {
                if (ParamValue is int)
                {
                    return (int)ParamValue;
                }
                int value;
                return int.TryParse(GetStringParamValue.Trim(), out value) ? value : 0;
            }
        }

        public bool GetBoolParamValue
        {
            get
            {
                if (ParamValue is bool)
                {
                    return (bool)ParamValue;
                }
                return OzValueValidator.IsOn(GetStringParamValue);
            }
        }
    }

    /// <summary>
    /// Reads settings for the connections and helpers and checks them. A value that is missing or
    /// fails its check is reported through OzErrorLog (logged to the given logger and appended as
    /// one line to the caller's error text) and replaced by the default where one is to be used.
    /// </summary>
    public static class OzValueValidator
    {
        /// <summary>
        /// useDefault: the default stands in for a missing or failed value (else the parameter is in
        /// error). addAllowed: a value outside valueList is allowed when it passes the check
        /// function. optional: a missing value is no fault. bypassCheck_param: valueList does not
        /// list allowed values but holds the check function's arguments (e.g. {min, max}).
        /// </summary>
        public static OzValueProperties CheckValue(OzLogger logger, string paramName, ozHashtable settings, ArrayList valueList,
                                                   object defaultValue, bool useDefault, bool addAllowed, bool optional = false,
                                                   OzValueCheckType valuecheck_function = null, bool bypassCheck_param = false,
                                                   StringBuilder error = null)
        {
            OzValueProperties props = new OzValueProperties
            {
                Logger = logger,
                Error = error,
                ParamName = paramName,
                DefaultValue = defaultValue,
                ValueList = valueList,
                UseDefault = useDefault,
                AddAllowed = addAllowed,
                Optional = optional
            };
            object value = settings == null ? null : settings[paramName];
            if (value == null)
            {
                if (!optional)
                {
                    Report(props, useDefault ? OzErrorLog.WARN_CONFIG_VALUE_MAN_NULL_DEF : OzErrorLog.CONFIG_VALUEERROR_MAN_NULL_NODEF, "");
                }
                props.ParamValue = optional || useDefault ? defaultValue : null;
                return props;
            }
            props.ParamValue = value;
            if (valuecheck_function == null)
            {
                valuecheck_function = ValueCheckGeneral;
            }

            if (valueList != null && !bypassCheck_param)
            {
                foreach (object allowed in valueList)
                {
                    if (string.Equals(allowed.ToString(), value.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        props.ParamValue = allowed;
                        return props;
                    }
                }
                if (!addAllowed)
                {
                    int code = useDefault
                        ? (optional ? OzErrorLog.WARN_CONFIG_VALUE_OPT_NOTLIST_NOADD_DEF : OzErrorLog.WARN_CONFIG_VALUE_MAN_NOTLIST_NOADD_DEF)
                        : (optional ? OzErrorLog.WARN_CONFIG_VALUE_OPT_NOTLIST_NOADD_NODEF : OzErrorLog.CONFIG_VALUEERROR_MAN_NOTLIST_NOADD_NODEF);
                    Report(props, code, "");
                    Fallback(props);
                    return props;
                }
                if (!valuecheck_function(props))
                {
                    Failed(props, OzErrorLog.WARN_CONFIG_VALUE_NOTLIST_ADD_CHECKFAILED_DEF,
                           OzErrorLog.WARN_CONFIG_VALUE_OPT_NOTLIST_ADD_CHECKFAILED_NODEF,
                           OzErrorLog.CONFIG_VALUEERROR_MAN_NOTLIST_ADD_CHECKFAILED_NODEF);
                }
                return props;
            }

            if (!valuecheck_function(props))
            {
                Failed(props, OzErrorLog.WARN_CONFIG_VALUE_NULLLIST_CHECKFAILED_DEF,
                       OzErrorLog.WARN_CONFIG_VALUE_OPT_NULLLIST_CHECKFAILED_NODEF,
                       OzErrorLog.CONFIG_VALUEERROR_MAN_NULLLIST_CHECKFAILED_NODEF);
            }
            return props;
        }

        /// <summary>
        /// An optional parameter: missing, it takes the default without a message.
        /// </summary>
        public static OzValueProperties CheckValueOptDef(OzLogger logger, string paramName, ozHashtable settings, string defaultValue, StringBuilder error = null)
        {
            return CheckValue(logger, paramName, settings, null, defaultValue, true, true, true, ValueCheckGeneral, false, error);
        }

        /// <summary>
        /// A checkbox, off when missing. A form posts "off" for a cleared box and "off,on" for a
        /// ticked one (a hidden field before the box).
        /// </summary>
        public static OzValueProperties CheckValueOnOffOff(OzLogger logger, string paramName, ozHashtable settings, StringBuilder error = null)
        {
            return CheckValueOnOff(logger, paramName, settings, false, error);
        }

        /// <summary>
        /// A checkbox, on when missing.
        /// </summary>
        public static OzValueProperties CheckValueOnOffOn(OzLogger logger, string paramName, ozHashtable settings, StringBuilder error = null)
        {
            return CheckValueOnOff(logger, paramName, settings, true, error);
        }

        private static OzValueProperties CheckValueOnOff(OzLogger logger, string paramName, ozHashtable settings, bool defaultValue, StringBuilder error)
        {
            OzValueProperties props = CheckValue(logger, paramName, settings, null, defaultValue, true, true, true, ValueCheckGeneral, false, error);
            props.ParamValue = props.ParamValue is bool ? props.ParamValue : IsOn(props.GetStringParamValue);
            return props;
        }

        /// <summary>
        /// True when any comma-separated part of the value is "on", "true" or "1".
        /// </summary>
        internal static bool IsOn(string value)
        {
            foreach (string part in value.Split(','))
            {
                string token = part.Trim().ToLowerInvariant();
                if (token == "on" || token == "true" || token == "1")
                {
                    return true;
                }
            }
            return false;
        }

        public static bool ValueCheckGeneral(OzValueProperties valueProp)
        {
            return true;
        }

        public static bool ValueCheckNonEmpty(OzValueProperties valueProp)
        {
            return valueProp.GetStringParamValue.Trim().Length > 0;
        }

        public static bool ValueCheckUrl(OzValueProperties valueProp)
        {
            Uri uri;
            return Uri.TryCreate(valueProp.GetStringParamValue.Trim(), UriKind.Absolute, out uri);
        }

        /// <summary>
        /// ValueList holds {min, max}; the value must lie between them, both included.
        /// </summary>
        public static bool ValueCheckBypassInt32MinMax(OzValueProperties valueProp)
        {
            int value;
            if (!ToInt32(valueProp, out value))
            {
                return false;
            }
            int min = Convert.ToInt32(valueProp.ValueList[0]);
            int max = Convert.ToInt32(valueProp.ValueList[1]);
            if (value < min)
            {
                return Failed(valueProp, OzErrorLog.WARN_CONFIG_VALUE_CHECKFAILED_MUSTGE_DEF, OzErrorLog.WARN_CONFIG_VALUE_OPT_CHECKFAILED_MUSTGE_NODEF,
                              OzErrorLog.CONFIG_VALUEERROR_MAN_CHECKFAILED_MUSTGE_NODEF, min);
            }
            if (value > max)
            {
                return Failed(valueProp, OzErrorLog.WARN_CONFIG_VALUE_CHECKFAILED_MUSTLE_DEF, OzErrorLog.WARN_CONFIG_VALUE_OPT_CHECKFAILED_MUSTLE_NODEF,
                              OzErrorLog.CONFIG_VALUEERROR_MAN_CHECKFAILED_MUSTLE_NODEF, max);
            }
            return true;
        }

        /// <summary>
        /// ValueList holds {x}; the value must be greater than x.
        /// </summary>
        public static bool ValueCheckBypassInt32Greater(OzValueProperties valueProp)
        {
            int value;
            if (!ToInt32(valueProp, out value))
            {
                return false;
            }
            int limit = Convert.ToInt32(valueProp.ValueList[0]);
            if (value <= limit)
            {
                return Failed(valueProp, OzErrorLog.WARN_CONFIG_VALUE_CHECKFAILED_MUSTG_DEF, OzErrorLog.WARN_CONFIG_VALUE_OPT_CHECKFAILED_MUSTG_NODEF,
                              OzErrorLog.CONFIG_VALUEERROR_MAN_CHECKFAILED_MUSTG_NODEF, limit);
            }
            return true;
        }

        /// <summary>
        /// ValueList holds {x}; the value must be greater than or equal to x.
        /// </summary>
        public static bool ValueCheckBypassInt32GreaterEqual(OzValueProperties valueProp)
        {
            int value;
            if (!ToInt32(valueProp, out value))
            {
                return false;
            }
            int limit = Convert.ToInt32(valueProp.ValueList[0]);
            if (value < limit)
            {
                return Failed(valueProp, OzErrorLog.WARN_CONFIG_VALUE_CHECKFAILED_MUSTGE_DEF, OzErrorLog.WARN_CONFIG_VALUE_OPT_CHECKFAILED_MUSTGE_NODEF,
                              OzErrorLog.CONFIG_VALUEERROR_MAN_CHECKFAILED_MUSTGE_NODEF, limit);
            }
            return true;
        }

        /// <summary>
        /// Converts the value in place; a value that is no number is reported and falls back.
        /// </summary>
        private static bool ToInt32(OzValueProperties valueProp, out int value)
        {
            if (int.TryParse(valueProp.GetStringParamValue.Trim(), out value))
            {
                valueProp.ParamValue = value;
                return true;
            }
            int code = valueProp.UseDefault || valueProp.Optional
                ? OzErrorLog.WARN_CONFIG_VALUE_CONVERT_CHECKFAILED_INT32
                : OzErrorLog.CONFIG_VALUEERROR_CONVERT_CHECKFAILED_INT32;
            Report(valueProp, code, "");
            Fallback(valueProp);
            valueProp.Reported = true;
            return false;
        }

        /// <summary>
        /// Reports a failed value with the code for its kind (default used / optional / mandatory
        /// without default), unless the check function has reported it already, and falls back.
        /// </summary>
        private static bool Failed(OzValueProperties props, int codeDefault, int codeOptional, int codeMandatory, object checkValue = null)
        {
            if (!props.Reported)
            {
                int code = props.UseDefault ? codeDefault : (props.Optional ? codeOptional : codeMandatory);
                Report(props, code, checkValue == null ? "" : checkValue.ToString());
                Fallback(props);
                props.Reported = true;
            }
            return false;
        }

        private static void Fallback(OzValueProperties props)
        {
            if (props.UseDefault)
            {
                props.ParamValue = props.DefaultValue;
            }
        }

        private static void Report(OzValueProperties props, int code, string checkValue)
        {
            string list = "";
            if (props.ValueList != null)
            {
                string[] items = new string[props.ValueList.Count];
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = Convert.ToString(props.ValueList[i]);
                }
                list = string.Join(", ", items);
            }
            OzErrorLog errorLog = new OzErrorLog(props.Logger);
            string message = errorLog.GetMessage(code, "PARAM", props.ParamName, "VALUE", Convert.ToString(props.ParamValue),
                                                 "DEFVALUE", Convert.ToString(props.DefaultValue), "LIST", list);
            message = message.Replace("[CHECKVALUE]", checkValue).Replace(" [LOCATION]", "").Replace("[LOCATION]", "");
            if (props.Logger != null)
            {
                props.Logger.Log(message);
            }
            if (props.Error != null)
            {
                props.Error.Append(message).Append(CyneTraStrings.Eol);
            }
        }
    }
}
