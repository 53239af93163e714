/*
 * Turns numeric codes plus name/value pairs into labelled message text and can write that text to
 * a logger. The pair-taking Report and GetMessage overloads join their pairs into a
 * "name=value&name=value" string, with URL-encoded values, before forwarding. GetMessage takes a
 * template from DoGetMessageDescr, which tries its built-in switch and then the virtual
 * GetMessageDescr hook. It fills the bracketed placeholders from the parsed pairs, adds an INFO,
 * WARNING or ERROR label with the code, and stores the result in LastErrorCode and
 * LastErrorMessage. Report(OzLogger, int, string) then logs that text or tags it as in-memory, and
 * it can cut unhandled-exception text down to its first line.
 */
using System;
using System.Web;
using System.Collections;
using OzSupportedHttp;

namespace CyneTra
{
  /// <summary>
  /// Per-instance state is the default Logger, the stack-trace switch and the last formatted
  /// message and code. The code constants are compile-time values, so the template switch can use
  /// them as case labels.
  /// </summary>
  public class OzErrorLog
  {
	  // List of error codes reported from CyneTra.

	  // General Errors
	  public const int GENERAL_ERROR                = 1800;

	  // General Warnings
	  public const int GENERAL_WARNING              = 2800;

	  // General Info
	  public const int GENERAL_INFO                 = 3000;

	  // Configuration Errors

	  public const int CONFIG_VALUEERROR_BASE										= 1800;
	  
	  /// <summary>
	  /// Configuration errors count up from the 1800 base, so this one is 1801 and the series runs
	  /// to 1813. Every one of them falls in the 1800–2799 span that IsError accepts and that
	  /// GetMessage labels ERROR.
	  /// </summary>
	  public const int CONFIG_VALUEERROR_MAN_NULL_NODEF				  = CONFIG_VALUEERROR_BASE+ 1; // Cannot find value for mandatory param 'param'.
    public const int CONFIG_VALUEERROR_MAN_NOTLIST_NOADD_NODEF	= CONFIG_VALUEERROR_BASE+ 2; // Value 'value' for mandatory param 'param' is not an allowed value. Allowed values are: [List].
    public const int CONFIG_VALUEERROR_MAN_NOTLIST_ADD_CHECKFAILED_NODEF   = CONFIG_VALUEERROR_BASE+ 3; // Invalid new value 'value' for mandatory param 'param'.
    public const int CONFIG_VALUEERROR_MAN_NULLLIST_CHECKFAILED_NODEF  = CONFIG_VALUEERROR_BASE+ 4; // Invalid value 'value' for mandatory param 'param'.
    public const int CONFIG_VALUEERROR_CONVERT_CHECKFAILED_INT32	= CONFIG_VALUEERROR_BASE+ 5; // Cannot convert value 'value' to an integer.
    public const int CONFIG_VALUEERROR_MAN_CHECKFAILED_MUSTG_NODEF    = CONFIG_VALUEERROR_BASE+ 6; // Invalid value 'value' for mandatory param 'param'. Parameter must be greater than 'checkvalue'.
    public const int CONFIG_VALUEERROR_MAN_CHECKFAILED_MUSTGE_NODEF   = CONFIG_VALUEERROR_BASE+ 7; // Invalid value 'value' for mandatory param 'param'. Parameter must be greater than or equal to 'checkvalue'.
    public const int CONFIG_VALUEERROR_MAN_CHECKFAILED_MUSTL_NODEF    = CONFIG_VALUEERROR_BASE+ 8; // Invalid value 'value' for mandatory param 'param'. Parameter must be less than 'checkvalue'.
    public const int CONFIG_VALUEERROR_MAN_CHECKFAILED_MUSTLE_NODEF   = CONFIG_VALUEERROR_BASE+ 9; // Invalid value 'value' for mandatory param 'param'. Parameter must be less than or equal to 'checkvalue'.
    public const int CONFIG_RESOLVEHOSTNAMEERROR				             = CONFIG_VALUEERROR_BASE+ 10; // Error encountered when resolving address: 'hostname' for parameter 'paramname' 
	  public const int CONFIG_INVALIDHOSTNAME											= CONFIG_VALUEERROR_BASE+ 11; // 'hostname' is not a valid hostname for parameter 'paramname'
	  /// <summary>
	  /// The date input codes carry on the configuration series as 1812 and 1813, so they are
	  /// labelled as errors too. Their templates use only the [VALUE] placeholder.
	  /// </summary>
	  public const int INPUT_DATETIMEERROR                    = CONFIG_VALUEERROR_BASE+ 12; // Invalid date format 'Input'. Use: YYYY-MM-DD HH:MM:SS.
	  public const int INPUT_DATETIMEFORMATERROR              = CONFIG_VALUEERROR_BASE+ 13; // Cannot convert 'Input' to valid DateTime.
	  	  
	  // Unhandled Exceptions
	  public const int UNHANDLED_EXCEPTION									    = 1999;
	  
	  // Warnings about configuration options

	  public const int WARN_CONFIG_VALUE_BASE										= 2800;
	 
	  /// <summary>
	  /// Warning codes count up from the 2800 base, which equals GENERAL_WARNING. IsWarning accepts
	  /// 2800 through 2999, so every code in this block gets the WARNING label.
	  /// </summary>
	  public const int WARN_CONFIG_VALUE_CONVERT_CHECKFAILED_INT32				 =  WARN_CONFIG_VALUE_BASE+ 1; // Cannot convert value 'value' to an integer.
    /// <summary>
    /// The templates of the _DEF variants contain [DEFVALUE], so callers should pass a DEFVALUE
    /// pair. The _OPT_..._NODEF variants have no such placeholder.
    /// </summary>
    public const int WARN_CONFIG_VALUE_CHECKFAILED_MUSTG_DEF					       =  WARN_CONFIG_VALUE_BASE+ 2; // Invalid value 'value' for parameter 'param'. Parameter must be greater than 'checkvalue'. Using default value 'defaultvalue'
    public const int WARN_CONFIG_VALUE_OPT_CHECKFAILED_MUSTG_NODEF					 =  WARN_CONFIG_VALUE_BASE+ 3; // Invalid value 'value' for optional param 'param'. Parameter must be greater than 'checkvalue'
    public const int WARN_CONFIG_VALUE_CHECKFAILED_MUSTGE_DEF					       =  WARN_CONFIG_VALUE_BASE+ 4; // Invalid value 'value' for parameter 'param'. Parameter must be greater than or equal to 'checkvalue'. Using default value 'defaultvalue'
    public const int WARN_CONFIG_VALUE_OPT_CHECKFAILED_MUSTGE_NODEF				   =  WARN_CONFIG_VALUE_BASE+ 5; // Invalid value 'value' for optional param 'param'. Parameter must be greater than or equal to 'checkvalue'
    public const int WARN_CONFIG_VALUE_CHECKFAILED_MUSTL_DEF					       =  WARN_CONFIG_VALUE_BASE+ 6; // Invalid value 'value' for parameter 'param'. Parameter must be less than 'checkvalue'. Using default value 'defaultvalue'
    public const int WARN_CONFIG_VALUE_OPT_CHECKFAILED_MUSTL_NODEF				   =  WARN_CONFIG_VALUE_BASE+ 7; // Invalid value 'value' for optional param 'param'. Parameter must be less than 'checkvalue'
    public const int WARN_CONFIG_VALUE_CHECKFAILED_MUSTLE_DEF   			         =  WARN_CONFIG_VALUE_BASE+ 8; // Invalid value 'value' for parameter 'param'. Parameter must be less than or equal to 'checkvalue'. Using default value 'defaultvalue'
    public const int WARN_CONFIG_VALUE_OPT_CHECKFAILED_MUSTLE_NODEF  		       =  WARN_CONFIG_VALUE_BASE+ 9; // Invalid value 'value' for optional param 'param'. Parameter must be less than or equal to 'checkvalue'

    public const int WARN_CONFIG_VALUE_MAN_NULL_DEF					                 =  WARN_CONFIG_VALUE_BASE+ 10; // Cannot find value for mandatory param 'param'. Using default value 'defaultvalue'.
    /// <summary>
    /// The not-in-list warnings also contain a [LIST] placeholder. If no LIST pair is passed, the
    /// literal "[LIST]" stays in the text.
    /// </summary>
    public const int WARN_CONFIG_VALUE_MAN_NOTLIST_NOADD_DEF			           =  WARN_CONFIG_VALUE_BASE+ 11; // Invalid value 'value' for mandatory param 'param'. Using default value 'defaultvalue'. Allowed values are: [List].
    public const int WARN_CONFIG_VALUE_OPT_NOTLIST_NOADD_DEF			           =  WARN_CONFIG_VALUE_BASE+ 12; // Invalid value 'value' for optional param 'param'. Using default value 'defaultvalue'. Allowed values are: [List].
    public const int WARN_CONFIG_VALUE_OPT_NOTLIST_NOADD_NODEF			           =  WARN_CONFIG_VALUE_BASE+ 13; // Invalid value 'value' for optional param 'param'. Allowed values are: [List].
    
    public const int WARN_CONFIG_VALUE_NOTLIST_ADD_CHECKFAILED_DEF		       =  WARN_CONFIG_VALUE_BASE+ 14; // Invalid new value 'value' for parameter 'param'. Using default value 'default'.
    public const int WARN_CONFIG_VALUE_OPT_NOTLIST_ADD_CHECKFAILED_NODEF     =  WARN_CONFIG_VALUE_BASE+ 155; // Invalid new value 'value' for optional param 'param'
    
    public const int WARN_CONFIG_VALUE_NULLLIST_CHECKFAILED_DEF		           =  WARN_CONFIG_VALUE_BASE+ 16; // Invalid value 'value' for parameter 'param'. Using default value 'default'.
    public const int WARN_CONFIG_VALUE_OPT_NULLLIST_CHECKFAILED_NODEF	       =  WARN_CONFIG_VALUE_BASE+ 17; // Invalid value 'value' for optional param 'param'.

	  /// <summary>
	  /// When this is false, Report cuts the text it returns for UNHANDLED_EXCEPTION down to its
	  /// first line. Other codes, and the text sent to the logger, are never shortened.
	  /// </summary>
	  public bool DisplayStackTraceOnErrors = false;
	  
	  /// <summary>
	  /// This is the logger that every Report overload without a logger argument uses. It may be
	  /// null; Report then logs nothing and prefixes its returned text with "[ memory ]".
	  /// </summary>
	  public OzLogger Logger;
	  
	  /// <summary>
	  /// Every GetMessage call overwrites both fields, including calls made only to format a
	  /// message. They hold the latest formatted text without Report's "[ memory ]" tag or
	  /// first-line cut.
	  /// </summary>
	  public int LastErrorCode = 0;
	  public string LastErrorMessage = "";
	  
	  /// <summary>
	  /// The logger may be null. It only becomes the default Logger.
	  /// </summary>
	  public OzErrorLog(OzLogger defaultLogger)
	  {
		Logger = defaultLogger;
	  }

		/// <summary>
		/// Errors are codes 1800 through 2799, bounded by the two base constants, so moving either
		/// base shifts this range. The method is virtual, so a subclass can redraw the categories.
		/// </summary>
		public virtual bool IsError(int errorCode)
		{
			if ( errorCode >= CONFIG_VALUEERROR_BASE && errorCode < WARN_CONFIG_VALUE_BASE )
				return true;
			else
				return false;
		}
			
		/// <summary>
		/// Warnings run from 2800 up to, but not including, GENERAL_INFO (3000). GetMessage uses
		/// this check to pick the WARNING label.
		/// </summary>
		public virtual bool IsWarning(int errorCode)
		{
			if ( errorCode >= WARN_CONFIG_VALUE_BASE && errorCode < GENERAL_INFO )
				return true;
			else
				return false;
		}
			
		/// <summary>
		/// Any code of 3000 or more counts as info; there is no upper bound. GetMessage tests this
		/// before IsWarning.
		/// </summary>
		public virtual bool IsInfo(int errorCode)
		{
			if (errorCode >= GENERAL_INFO)
				return true;
			else
				return false;
		}
	  
	  /// <summary>
	  /// Only parameter values go through this helper. Names are concatenated unencoded, so a name
	  /// should be a plain key such as PARAM.
	  /// </summary>
	  private static string UrlEncode(string s)
	  {
	    return CyneTraStrings.UrlEncode(s);
	  }

	  /// <summary>
	  /// This returns the text from the latest GetMessage call, not the possibly tagged or trimmed
	  /// string that Report returned.
	  /// </summary>
	  public string GetLastErrorMessage()
	  {
	    return LastErrorMessage;
	  }
	  
	  /// <summary>
	  /// The pairs are joined in argument order as name=encodedValue separated by '&amp;'; for
	  /// example, PARAM/port and VALUE/abc become "PARAM=" + UrlEncode("port") + "&amp;VALUE=" +
	  /// UrlEncode("abc"). The string then goes to Report with the Logger field.
	  /// </summary>
	  public  string Report(int errorcode, 
			                      string param1Name, 
			                      string param1Val, 
			                      string param2Name, 
			                      string param2Val, 
			                      string param3Name, 
			                      string param3Val, 
			                      string param4Name, 
			                      string param4Val,
			                      string param5Name,
			                      string param5Val)
		{
	    // A null name adds nothing before "=", because C# string concatenation treats null as
	    // empty. The key for that pair then matches no placeholder.
	    return Report(Logger, errorcode, param1Name      + "=" + UrlEncode(param1Val)
	                                + '&'
	                                + param2Name + "=" + UrlEncode(param2Val)
	                                + '&'
	                                + param3Name + "=" + UrlEncode(param3Val)
	                                + '&'
	                                + param4Name + "=" + UrlEncode(param4Val)
	                                + '&'
	                                + param5Name + "=" + UrlEncode(param5Val)
	                              );
		}
	  
	  /// <summary>
	  /// This packs the pairs the same way as the five-pair overload above, but it reports to the
	  /// given logger instead of the Logger field. A null logger skips logging.
	  /// </summary>
	  public  string Report(OzLogger logger, 
                          int errorcode, 
			                    string param1Name, 
			                    string param1Val, 
			                    string param2Name, 
			                    string param2Val, 
			                    string param3Name, 
			                    string param3Val, 
			                    string param4Name, 
			                    string param4Val, 
			                    string param5Name, 
			                    string param5Val)
		{
	    return Report(logger, errorcode, param1Name      + "=" + UrlEncode(param1Val)
	                                + '&'
	                                + param2Name + "=" + UrlEncode(param2Val)
	                                + '&'
	                                + param3Name + "=" + UrlEncode(param3Val)
	                                + '&'
	                                + param4Name + "=" + UrlEncode(param4Val)
	                                + '&'
	                                + param5Name + "=" + UrlEncode(param5Val)
	                              );
		}

		/// <summary>
		/// This is the four-pair version of the same packing. Names map to placeholders only when
		/// they match a bracketed token exactly.
		/// </summary>
		public  string Report(int errorcode, 
			                    string param1Name, 
			                    string param1Val, 
			                    string param2Name, 
			                    string param2Val, 
			                    string param3Name, 
			                    string param3Val, 
			                    string param4Name, 
			                    string param4Val)
		{
	    return Report(Logger, errorcode, param1Name      + "=" + UrlEncode(param1Val)
	                                + '&'
	                                + param2Name + "=" + UrlEncode(param2Val)
	                                + '&'
	                                + param3Name + "=" + UrlEncode(param3Val)
	                                + '&'
	                                + param4Name + "=" + UrlEncode(param4Val)
	                              );
		}

	  public  string Report(OzLogger logger, 
                          int errorcode, 
			                    string param1Name, 
			                    string param1Val, 
			                    string param2Name, 
			                    string param2Val, 
			                    string param3Name, 
			                    string param3Val, 
			                    string param4Name, 
			                    string param4Val)
		{
	    return Report(logger, errorcode, param1Name      + "=" + UrlEncode(param1Val)
	                                + '&'
	                                + param2Name + "=" + UrlEncode(param2Val)
	                                + '&'
	                                + param3Name + "=" + UrlEncode(param3Val)
	                                + '&'
	                                + param4Name + "=" + UrlEncode(param4Val)
	                              );
		}
		
	  /// <summary>
	  /// This is the three-pair version. An example is PARAM, VALUE and LOCATION for the
	  /// mandatory-parameter error templates.
	  /// </summary>
	  public  string Report(int errorcode, 
			                      string param1Name, 
			                      string param1Val, 
			                      string param2Name, 
			                      string param2Val, 
			                      string param3Name, 
			                      string param3Val)
		{
	    return Report(Logger, errorcode, param1Name      + "=" + UrlEncode(param1Val)
	                                + '&'
	                                + param2Name + "=" + UrlEncode(param2Val)
	                                + '&'
	                                + param3Name + "=" + UrlEncode(param3Val)
	                              );
		}

	  public  string Report(OzLogger logger, 
                          int errorcode, 
			                    string param1Name, 
			                    string param1Val, 
			                    string param2Name, 
			                    string param2Val, 
			                    string param3Name, 
			                    string param3Val)
		{
	    return Report(logger, errorcode, param1Name      + "=" + UrlEncode(param1Val)
	                                + '&'
	                                + param2Name + "=" + UrlEncode(param2Val)
	                                + '&'
	                                + param3Name + "=" + UrlEncode(param3Val)
	                              );
		}
		
	  /// <summary>
	  /// This is the two-pair version, with the same name=encodedValue form.
	  /// </summary>
	  public  string Report(int errorcode, 
			                    string param1Name, 
			                    string param1Val, 
			                    string param2Name, 
			                    string param2Val)
		{
	    return Report(Logger, errorcode, param1Name      + "=" + UrlEncode(param1Val)
	                                + '&'
	                                + param2Name + "=" + UrlEncode(param2Val)
	                              );
		}

	  public  string Report(OzLogger logger, 
                          int errorcode, 
			                    string param1Name, 
			                    string param1Val, 
			                    string param2Name, 
			                    string param2Val)
		{
	    return Report(logger, errorcode, param1Name      + "=" + UrlEncode(param1Val)
	                                + '&'
	                                + param2Name + "=" + UrlEncode(param2Val)
	                              );
		}

	  /// <summary>
	  /// This is the single-pair form. An example is GENERAL_ERROR with the name MSG, which fills
	  /// the "[MSG]" token in "Error: [MSG]".
	  /// </summary>
	  public  string Report(int errorcode, 
			                    string param1Name, 
			                    string param1Val)
		{
	    return Report(Logger, errorcode, param1Name      + "=" + UrlEncode(param1Val)
	                              );
		}

	  public  string Report(OzLogger logger, 
                          int errorcode, 
			                    string param1Name, 
			                    string param1Val)
		{
	    return Report(logger, errorcode, param1Name      + "=" + UrlEncode(param1Val)
	                              );
		}
		
	  /// <summary>
	  /// An empty parameter string skips substitution, so the template keeps its tokens. For
	  /// example, code 1800 yields "ERROR 1800: Error: [MSG]".
	  /// </summary>
	  public  string Report(int errorcode)
		{
	    return Report(Logger, errorcode, "");
		}

	  public  string Report(OzLogger logger, int errorcode)
		{
	    return Report(logger, errorcode, "");
		}
	
	
	  /// <summary>
	  /// This formats without substitution, so it returns the bare template with the label, and it
	  /// still updates LastErrorCode and LastErrorMessage.
	  /// </summary>
	  public  string GetMessage(int errorcode)
	  {
	    return GetMessage(errorcode, string.Empty);
	  }
	  
	  public  string GetMessage(int errorcode, 
			                      string param1Name, 
			                      string param1Val)
    {
      // This uses the same encoding as Report, so a message can be formatted without being logged.
      string parameters = param1Name      + "=" + UrlEncode(param1Val);

      return GetMessage(errorcode, parameters);
    }

	  public  string GetMessage(int errorcode, 
			                      string param1Name, 
			                      string param1Val, 
			                      string param2Name, 
			                      string param2Val)
    {
      string parameters = param1Name      + "=" + UrlEncode(param1Val)
        					  + '&' 
                  + param2Name + "=" + UrlEncode(param2Val);
                                              
      return GetMessage(errorcode, parameters);
    }

	  public  string GetMessage(int errorcode, 
			                      string param1Name, 
			                      string param1Val, 
			                      string param2Name, 
			                      string param2Val, 
			                      string param3Name, 
			                      string param3Val)
    {
      string parameters = param1Name      + "=" + UrlEncode(param1Val)
        					  + '&' 
                  + param2Name + "=" + UrlEncode(param2Val)
                  + '&' 
                  + param3Name + "=" + UrlEncode(param3Val);
                                              
      return GetMessage(errorcode, parameters);
    }

	  public  string GetMessage(int errorcode, 
			                      string param1Name, 
			                      string param1Val, 
			                      string param2Name, 
			                      string param2Val, 
			                      string param3Name, 
			                      string param3Val,
                            string param4Name, 
			                      string param4Val)
    {
      string parameters = param1Name      + "=" + UrlEncode(param1Val)
        					  + '&' 
                  + param2Name + "=" + UrlEncode(param2Val)
                  + '&' 
                  + param3Name + "=" + UrlEncode(param3Val)
                  + '&' 
                  + param4Name + "=" + UrlEncode(param4Val);
                                              
      return GetMessage(errorcode, parameters);
    } 

	  /// <summary>
	  /// DoGetMessageDescr calls this hook only for codes its own switch does not handle. An
	  /// override can add templates for new codes but cannot replace the built-in ones. Returning
	  /// "" produces "Unknown error."
	  /// </summary>
	  public virtual string GetMessageDescr(int errorcode, string paramsUrl)
	  {
			return "";
	  }	  
	  
	  /// <summary>
	  /// This returns the raw template for a code. GetMessage later fills each bracketed token from
	  /// a parameter pair whose key matches it exactly, including case.
	  /// </summary>
	  private string DoGetMessageDescr(int errorcode, string paramsUrl)
	  {
			switch ( errorcode )
			{
				// General Errors

				case GENERAL_ERROR:

				  return "Error: [MSG]";
				  
				// General Warnings

				case GENERAL_WARNING:

				  return "Warning: [MSG]";
				  
				// General Infos

				case GENERAL_INFO:

				  return "Info: [MSG]";

				// The hostname templates expect HOSTNAME, PARAM and SECTIONNAME pairs.
				case CONFIG_RESOLVEHOSTNAMEERROR:

				  return "Error encountered when resolving address: '[HOSTNAME]' for parameter '[PARAM]' in section '[SECTIONNAME]'";


				case CONFIG_INVALIDHOSTNAME:

				  return "Invalid hostname '[HOSTNAME]' for parameter '[PARAM]' in section '[SECTIONNAME]'";

	  
				// Configuration Errors
			  
				case CONFIG_VALUEERROR_MAN_NULL_NODEF:

					return "Cannot find value for mandatory parameter '[PARAM]'.";
					  
				case CONFIG_VALUEERROR_MAN_NOTLIST_NOADD_NODEF:

					// Unlike the other configuration templates, this one places "in file" before
					// [LOCATION].
					return "Value '[VALUE]' for mandatory parameter '[PARAM]' is not an allowed value in file [LOCATION]. Allowed values are: [LIST].";
					
				case CONFIG_VALUEERROR_MAN_NOTLIST_ADD_CHECKFAILED_NODEF:

					return "Invalid new value '[VALUE]' for mandatory parameter '[PARAM]' [LOCATION].";
					
				case CONFIG_VALUEERROR_MAN_NULLLIST_CHECKFAILED_NODEF:

					return "Invalid value '[VALUE]' for mandatory parameter '[PARAM]' [LOCATION].";
					
				case CONFIG_VALUEERROR_CONVERT_CHECKFAILED_INT32:

					// This template contains [PARAM] and [LOCATION] as well as [VALUE], so callers
					// should pass all three pairs.
					return "Cannot convert value '[VALUE]' for parameter '[PARAM]' to an integer [LOCATION].";
					
				case CONFIG_VALUEERROR_MAN_CHECKFAILED_MUSTG_NODEF:

					return "Invalid value '[VALUE]' for mandatory parameter '[PARAM]' [LOCATION]. Parameter must be greater than '[CHECKVALUE]'.";
					
				case CONFIG_VALUEERROR_MAN_CHECKFAILED_MUSTGE_NODEF:

					return "Invalid value '[VALUE]' for mandatory parameter '[PARAM]' [LOCATION]. Parameter must be greater than or equal to '[CHECKVALUE]'.";
					
				case CONFIG_VALUEERROR_MAN_CHECKFAILED_MUSTL_NODEF:

					return "Invalid value '[VALUE]' for mandatory parameter '[PARAM]' [LOCATION]. Parameter must be less than '[CHECKVALUE]'.";
					
				case CONFIG_VALUEERROR_MAN_CHECKFAILED_MUSTLE_NODEF:

					return "Invalid value '[VALUE]' for mandatory parameter '[PARAM]' [LOCATION]. Parameter must be less than or equal to '[CHECKVALUE]'.";
					
				// Warnings about configuration options
				    
				case WARN_CONFIG_VALUE_CONVERT_CHECKFAILED_INT32:

					// This warning reuses the exact wording of error 1805; only the code and the
					// WARNING label tell them apart.
					return "Cannot convert value '[VALUE]' for parameter '[PARAM]' to an integer [LOCATION].";
				    
				case WARN_CONFIG_VALUE_CHECKFAILED_MUSTG_DEF:

					return "Invalid value '[VALUE]' for parameter '[PARAM]' [LOCATION]. Parameter must be greater than '[CHECKVALUE]'. Using default value '[DEFVALUE]'";
					
				case WARN_CONFIG_VALUE_OPT_CHECKFAILED_MUSTG_NODEF:

					return "Invalid value '[VALUE]' for optional parameter '[PARAM]' [LOCATION]. Parameter must be greater than '[CHECKVALUE]'.";
					
				case WARN_CONFIG_VALUE_CHECKFAILED_MUSTGE_DEF:

					return "Invalid value '[VALUE]' for parameter '[PARAM]' [LOCATION]. Parameter must be greater than or equal to '[CHECKVALUE]'. Using default value '[DEFVALUE]'";
					
				case WARN_CONFIG_VALUE_OPT_CHECKFAILED_MUSTGE_NODEF:

					return "Invalid value '[VALUE]' for optional parameter '[PARAM]' [LOCATION]. Parameter must be greater than or equal to '[CHECKVALUE]'.";
					
				case WARN_CONFIG_VALUE_CHECKFAILED_MUSTL_DEF:

					return "Invalid value '[VALUE]' for parameter '[PARAM]' [LOCATION]. Parameter must be less than '[CHECKVALUE]'. Using default value '[DEFVALUE]'";
					
				case WARN_CONFIG_VALUE_OPT_CHECKFAILED_MUSTL_NODEF:

					return "Invalid value '[VALUE]' for optional parameter '[PARAM]' [LOCATION]. Parameter must be less than '[CHECKVALUE]'.";
					
				case WARN_CONFIG_VALUE_CHECKFAILED_MUSTLE_DEF:

					return "Invalid value '[VALUE]' for parameter '[PARAM]' [LOCATION]. Parameter must be less than or equal to '[CHECKVALUE]'. Using default value '[DEFVALUE]'";
					
				case WARN_CONFIG_VALUE_OPT_CHECKFAILED_MUSTLE_NODEF:

					return "Invalid value '[VALUE]' for optional parameter '[PARAM]' [LOCATION]. Parameter must be less than or equal to '[CHECKVALUE]'.";

				case WARN_CONFIG_VALUE_MAN_NULL_DEF:

					return "Cannot find value for mandatory parameter '[PARAM]'. Using default value '[DEFVALUE]'.";
					  
				case WARN_CONFIG_VALUE_MAN_NOTLIST_NOADD_DEF:

					return "Value '[VALUE]' for mandatory parameter '[PARAM]' is not an allowed value [LOCATION]. Using default value '[DEFVALUE]'. Allowed values are: [LIST].";

				case WARN_CONFIG_VALUE_OPT_NOTLIST_NOADD_DEF:

					return "Value '[VALUE]' for optional parameter '[PARAM]' is not an allowed value [LOCATION]. Using default value '[DEFVALUE]'. Allowed values are: [LIST].";
					
				case WARN_CONFIG_VALUE_OPT_NOTLIST_NOADD_NODEF:

					return "Value '[VALUE]' for optional parameter '[PARAM]' is not an allowed value [LOCATION]. Allowed values are: [LIST].";
					
				case WARN_CONFIG_VALUE_NOTLIST_ADD_CHECKFAILED_DEF:

					return "Invalid new value '[VALUE]' for parameter '[PARAM]' [LOCATION]. Using default value '[DEFVALUE]'";

				case WARN_CONFIG_VALUE_OPT_NOTLIST_ADD_CHECKFAILED_NODEF:

					return "Invalid new value '[VALUE]' for optional parameter '[PARAM]' [LOCATION].";
					
				case WARN_CONFIG_VALUE_NULLLIST_CHECKFAILED_DEF:

					return "Invalid value '[VALUE]' for parameter '[PARAM]' [LOCATION]. Using default value '[DEFVALUE]'.";
					
				case WARN_CONFIG_VALUE_OPT_NULLLIST_CHECKFAILED_NODEF:

					return "Invalid value '[VALUE]' for optional parameter '[PARAM]' [LOCATION].";
					
					
				// INPUT error.
					
				case INPUT_DATETIMEERROR:

					return "Invalid date format '[VALUE]'. Use: YYYY-MM-DD HH:MM:SS.";
					
				case INPUT_DATETIMEFORMATERROR:

					return "Cannot convert '[VALUE]' to valid DateTime.";					
					
				// UNHANDLED exceptions error to be caught all around. 
				
				case UNHANDLED_EXCEPTION:

					// Unhandled-exception text takes FUNCTION and MSG pairs. MSG may span several
					// lines, which Report cuts from its return value unless
					// DisplayStackTraceOnErrors is set.
					return "Error in '[FUNCTION]': [MSG]";
					
				// Unknow error.
				default:
					string s = GetMessageDescr(errorcode, paramsUrl);
					// Only an empty string triggers the generic text. A null from an override is
					// passed back unchanged.
					if ( s == "")
						s = "Unknown error.";
					return s;
			}
	  }

	  public string GetMessage(int errorcode, string paramsUrl)
	  {
	    // paramsUrl must not be null, because the Length check below dereferences it and the hook
	    // may receive it.
	    string s = DoGetMessageDescr(errorcode, paramsUrl);
		if (paramsUrl.Length > 0)
		{
		  // ozHashtable.FromUnparsedParams parses the pairs into a key-to-value table. Each key K
		  // then replaces every occurrence of [K] in the template.
		  ozHashtable pars = new ozHashtable();
		  pars.FromUnparsedParams(paramsUrl);
		  // Replacement covers the whole string once per key. Keys with no matching token are
		  // ignored, and tokens with no matching key stay as literal text.
		  IDictionaryEnumerator parEn = pars.GetEnumerator();
		  while (parEn.MoveNext())
		  {
			// The value is cast to string, so any other value type throws InvalidCastException.
			// String.Replace matches case-sensitively, so a key "param" would not fill [PARAM].
			s = s.Replace("[" + parEn.Key.ToString() + "]", (string)parEn.Value);
		  }
		}

		string t;
		// Info is tested before warning, and anything else is labelled ERROR, including codes
		// below 1800. For example, 2801 gives "WARNING 2801: …" and 3000 gives "INFO 3000: Info:
		// [MSG]".
		if (IsInfo(errorcode))
		{
		  t = "INFO";
		}
		else if (IsWarning(errorcode))
		{
		  t = "WARNING";
		}
		else
		{
		  t = "ERROR";
		}
		
		// For example, code 1801 with a parsed pair PARAM → port gives "ERROR 1801: Cannot find
		// value for mandatory parameter 'port'."
		string toReturn = t + " " + errorcode.ToString() + ": " + s ;
		LastErrorMessage = toReturn;
		LastErrorCode = errorcode;
		return toReturn;
		
	  }
	  
	  /// <summary>
	  /// The pair overloads call the logger form with the Logger field directly instead of this
	  /// method. An override here therefore sees only direct calls.
	  /// </summary>
	  public virtual string Report(int errorcode, string parameters)
	  {
		return Report(Logger, errorcode, parameters);
	  }

	  /// <summary>
	  /// All Report overloads end here. GetMessage runs first, so LastErrorCode and
	  /// LastErrorMessage are set even when no logger is present.
	  /// </summary>
	  public virtual string Report(OzLogger logger, int errorcode, string parameters)
	  {
		string s = GetMessage(errorcode, parameters);

		if ( logger != null )
		{
		  logger.Log(s);
		} 
		else
		{
		  // Only the returned copy carries the "[ memory ]" tag; LastErrorMessage keeps the
		  // untagged text.
		  s = "[ memory ]" + s;
		}
		
		// The cut happens after logging, so the logger always receives the full text and only the
		// caller's copy is shortened.
		if ( DisplayStackTraceOnErrors == false )
		{
		  if (errorcode == UNHANDLED_EXCEPTION)
		  {
				// This cuts at the first Environment.NewLine. Where that is "\r\n", a message
				// broken only by bare "\n" characters is returned whole.
				int i = s.IndexOf(Environment.NewLine);
				if ( i > -1 )
				{
				  // When no logger was given, the kept first line still starts with "[ memory ]",
				  // because the tag was added before the cut.
				  return s.Substring(0,i) ;
				} else {
					return s;
				}
		  }
		  else 
		  {
		      return s;
		  }
		}
		else
		{
		  return s;
		}
	  }
  }
}
