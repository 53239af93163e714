/*
 * Serves an SMS message reporting page to a reporting host. A menu click either builds an HTML
 * search form with summary and detail tables, or returns a CSV or XML export. Both read the inbox
 * and outbox tables through a SQL connection the host provides as the "reportDBConn" parameter.
 * ReportGui resolves that connection and limits non-admin users to their own username. The summary
 * and result methods then choose a query by direction and by whether the "_All" user is selected.
 * The two WHERE builders turn request parameters into parenthesised conditions joined with AND.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using CyneTra;
using ozDatabase;
using ozRepReporting;
using ozReportingAPI;

namespace ozRepReporting
{
  /// <summary>
  /// Reporting plugin whose only menu item, "Reporting", is registered in OnInit and answered by
  /// OnMenuItemClick.
  /// </summary>
  public class Main : OzReportingEventsImpl
  {
    /// <summary>
    /// Filled by Server.LoadForm from reportingconfig.txt during OnInit; no other member of this
    /// class reads it.
    /// </summary>
    readonly Form1 configForm=new Form1();
    private string configDir;
    private string configFileName;
    
    public Main ()
    {
    }
    
    public override void OnInit()
    {
      configDir = Server.GetConfigDir();
      // The file name is appended with no separator, so it lands inside the directory only if the
      // returned path already ends with one.
      configFileName = configDir+"reportingconfig.txt";
      Server.LoadForm(configForm, configFileName);
      RegisterMenuItems();
    }
    
    public override string GetInstanceName()
    {
      return "SQLReporting";
    }
    
    string Tr(string texttotranslate)
    {
      return Server.Tr( this, texttotranslate);
    }
    
    private void RegisterMenuItems()
    {
      Server.RegisterMenuItem( this,"Reporting",false);
    }
    
    /// <summary>
    /// Any other menu name yields an empty string. The cast expects the host to pass an
    /// ozHashtable; a plain Hashtable would raise InvalidCastException here.
    /// </summary>
    public override object OnMenuItemClick(System.Collections.Hashtable actionParams, string menuItemName)
    {
      switch (menuItemName)
      {
         case "Reporting":
           return ReportGui((ozHashtable)actionParams);
      }
      return "";
    }
    
    /// <summary>
    /// Builds the whole reporting page, or hands off to Export for non-HTML formats. A null
    /// parameter table gives an empty string.
    /// </summary>
    private string ReportGui(ozHashtable actionParams)
    {
      if(actionParams==null)
      {
        return "";
      }
      ozSQL db=null;
      
      // The connection is looked up on every request and connected on demand. If it is missing or
      // still not connected, the user gets a translated help message instead of the page.
      object o = Server.GetParameter("reportDBConn");
      if (o != null)
      {
        db = (ozSQL)o;
      }
      
      if(db!=null&&!db.connected)
      {
        db.connect();
      }
      
      if (db == null || !db.connected)
      {
        return Tr("In order to use this feature, you must configure SQL Logging on the server preferences form. For more information please visit <a href=http://www.sms-gateway.example/index.php?owpn=378>http://www.sms-gateway.example/index.php?owpn=378</a>.");
      }
      
      // Only the exact, case-sensitive name "admin" counts as admin. For everyone else repUser is
      // overwritten, so any submitted user choice is ignored and every query filters on their own
      // name.
      bool isAdmin= (string)actionParams["GUIUSERNAME"] == "admin" ;
      if (!isAdmin)
      {
        actionParams["repUser"] = (string)actionParams["GUIUSERNAME"];
      }
      
      // Exports run only when format, toexport and repDirection are all present and format is not
      // "html". For example, format=CSV, toexport=Summary, repDirection=OUT becomes Export("csv",
      // "summary", "out", ...). The Search button sets format to html, so a search falls through
      // to the page.
      if(actionParams.ContainsKey("format")
         && String.Equals(actionParams["format"].ToString(), "html", StringComparison.OrdinalIgnoreCase)==false
         && actionParams.ContainsKey("toexport")
         && actionParams.ContainsKey("repDirection"))
      {
        return Export(actionParams["format"].ToString().ToLowerInvariant(), actionParams["toexport"].ToString().ToLowerInvariant(), actionParams["repDirection"].ToString().ToLowerInvariant(), actionParams, null, db);
      }
      
      // mExec reuses rs and err on each call, so err holds only the outcome of the last lookup. It
      // is written into the page further down.
      ArrayList rs = null;
      string err = null;
      StringBuilder userOptionsStr = new StringBuilder();
      StringBuilder str = new StringBuilder();

      str.Append("<FORM ACTION=/default METHOD=POST name='searchform'>\r\n");
      str.Append("<INPUT TYPE='HIDDEN' NAME='layout' VALUE='SINGLEWINDOW'>");
      str.Append("<INPUT TYPE='HIDDEN' NAME='CONTENT' VALUE='CUSTOMMENU'>");
      str.Append("<INPUT TYPE='hidden' NAME='target' VALUE='reporting'>");
      str.Append("<INPUT TYPE='hidden' NAME='editMenuItem' VALUE='Reporting'>");
      str.Append("<INPUT TYPE='hidden' NAME='format' VALUE=''>");
      str.Append("<INPUT TYPE='hidden' NAME='toexport' VALUE='messages'>");
      
      str.Append("<table>");

      //------ DIRECTION
      str.Append("<tr>");
      str.Append("<td>"+Tr("Direction")+":</td><td>");
      str.Append("<SELECT name=repDirection>");
      // Only an incoming "in" preselects Inbound. Anything else, including a first visit,
      // preselects Outbound.
      string selected = "";
      string notselected = "SELECTED";
      if (actionParams.ContainsKey("repDirection") && (string)actionParams["repDirection"] == "in")
      {
        selected = "SELECTED";
        notselected = "";
      }
      str.Append("<Option value=in " + selected + ">" + Tr("Inbound") + "</option>");
      str.Append("<Option value=out " + notselected + ">" + Tr("Outbound") + "</option>");
      str.Append("</SELECT>");
      str.Append("</td>");

      //------ DIRECTION END

      List<string> userlist = new List<string>();
      // Usernames from both tables are merged. Contains drops names already present, and the list
      // is then sorted for the dropdown.
      if (db.mExec("Select username from inbox group by username order by username", out rs, out err))
      {
        for (int i = 0; i < rs.Count; i++)
          userlist.Add(((string[])rs[i])[0]);
      }
      if (db.mExec("Select username from outbox group by username order by username", out rs, out err))
      {
        for (int i = 0; i < rs.Count;i++)
        {
          string item=((string[])rs[i])[0];
          if(!userlist.Contains(item))
          {
           userlist.Add(item);
          }
        } 
      }
      userlist.Sort();
      
      List<string> operatorlist=new List<string>();
      // Operators are collected the same way from both tables, with duplicates skipped and the
      // result sorted.
      if (db.mExec("SELECT DISTINCT operator FROM inbox", out rs, out err))
      {
        foreach(string[] currentOperator in rs)
        {
          if (!operatorlist.Contains(currentOperator[0]))
          {
            operatorlist.Add(currentOperator[0]);
          }
        }
      }
      if (db.mExec("Select distinct operator from outbox", out rs, out err))
      {
        foreach(string[] currentOperator in rs)
        {
          if (!operatorlist.Contains(currentOperator[0]))
          {
            operatorlist.Add(currentOperator[0]);
          }
        }
      }
      operatorlist.Sort();
      // "-" matches no listed user, so on a first visit no option is marked SELECTED and the
      // browser shows the first one, "All users".
      string selecteduser = "-";
      if(actionParams.ContainsKey("repUser"))
      {
        selecteduser=(string)actionParams["repUser"];
      }
      
      // A non-admin gets no user or operator dropdowns. Hidden fields pin repUser to their own
      // name and repOperator to "_All".
      if (!isAdmin)
      {
        userlist.Clear();
        userlist.Add((string)actionParams["GUIUSERNAME"]);
        selecteduser = (string)actionParams["GUIUSERNAME"];

        str.Append("<INPUT TYPE='HIDDEN' name='repUser' VALUE='"+selecteduser+"'>");
        str.Append("<INPUT TYPE='HIDDEN' name='repOperator' VALUE='_All'>");
      }
      else
      {
        
        // "_All" is the value that GetInboxWhere, GetOutboxWhere and the result methods read as
        // "no user filter".
        userOptionsStr.Append("<Option value='_All'>" + Tr("All users") + "</Option>");
        
        
        for (int i = 0; i < userlist.Count; i++)
        {
          string s = "";
          if (userlist[i] == selecteduser)
            s = "SELECTED";
          userOptionsStr.Append("<Option value='" + userlist[i] + "' " + s + ">" + userlist[i] + "</option>");
        }

        str.Append("<td>" + Tr("User") + ":</td><td>");
        str.Append("<SELECT name=repUser>");
        str.Append(userOptionsStr);
        str.Append("</SELECT>");
        str.Append("</td>");
        
        str.Append("<td>" + Tr( "Operator") + ":</td><td>");
        str.Append("<SELECT name='repOperator'>");
        // The operator dropdown always reopens at "_All"; an operator chosen earlier is not
        // reselected after a search.
        str.Append("<Option value='_All' selected>All operators</option>");
        foreach (string currentOperator in operatorlist)
        {
          str.Append("<Option value='"+currentOperator+"'>"+currentOperator+"</option>");
        }
        str.Append("</SELECT>");
      }
      
      str.Append("<td>" + Tr("Time") + ":</td><td>");
      string dateFormat = (Server.GetParameter("dateFormat")).ToString();
      // The default range runs from one month before now to now, formatted with the server's
      // dateFormat parameter. Posted values replace the defaults, and all of them are HTML-encoded
      // into the inputs.
      string defaultStartTime = DateTime.Now.AddMonths(-1).ToString(dateFormat);
      if (actionParams.ContainsKey("repStartTime")) defaultStartTime = (string)actionParams["repStartTime"];
      str.Append("<Input type=text name=repStartTime size=16 value='" + System.Net.WebUtility.HtmlEncode(defaultStartTime) + "'>");
      str.Append("</td>");
      str.Append("<td>-</td><td>");
      
      string defaultStopTime=DateTime.Now.ToString(dateFormat);
      if(actionParams.ContainsKey("repStopTime")) defaultStopTime=(string)actionParams["repStopTime"];
      str.Append("<Input type=text name=repStopTime size=16 value='"+System.Net.WebUtility.HtmlEncode(defaultStopTime)+"'>");
      str.Append("</td>");

      str.Append("<td>");

      // Search submits with format html. Both export buttons point the form at reporting.csv, set
      // format to csv and set toexport, so the next request takes the export branch near the top.
      str.Append(
        "<Input type='submit' name='operation' value='Search' onclick=\"document.searchform.format.value='html';return true\">");
      str.Append(
        "<Input type='button' name='operation' value='Export Summary' onclick=\"document.searchform.action='reporting.csv';document.searchform.format.value='csv';document.searchform.toexport.value='summary';document.searchform.submit();return true;\">");
      str.Append(
        "<Input type='button' name='operation' value='Export Messages' onclick=\"document.searchform.action='reporting.csv';document.searchform.format.value='csv';document.searchform.toexport.value='messages';document.searchform.submit();return true;\">");

      str.Append("</td>");
      str.Append("</tr>");
      str.Append("</table>");

      str.Append(err);
      str.Append("<br>");
      // Summary and results stay empty until repDirection is posted, so the first visit shows only
      // the form.
      str.Append(ReportSummary(actionParams, db));
      str.Append("<br><br>");
      
      str.Append(ReportResults(actionParams, db));
      // The connection is closed once both tables have been rendered into the page.
      db.disConnect();
      str.Append("</FORM>");
      return str.ToString();
    }
    

    
    /// <summary>
    /// Returns a whole report as CSV or XML. When no connection is passed in, it resolves and
    /// connects one exactly as ReportGui does. toExport picks between per-message rows and per-user
    /// counts. repDirection "in" selects inbox, and any other value selects outbox.
    /// </summary>
    public override string Export(string format, string toExport, string repDirection, ozHashtable actionParams, XmlTextWriter xm, ozSQL db = null)
    {
      if (db == null)
      {
        var o = Server.GetParameter("reportDBConn");
        if (o != null)
        {
          db = (ozSQL) o;
        }

        if (db != null && !db.connected)
        {
          db.connect();
        }

        if (db == null || !db.connected)
        {
          return Tr(
            "In order to use this feature, you must configure SQL Logging on the server preferences form. For more information please visit <a href=http://www.sms-gateway.example/index.php?owpn=378>http://www.sms-gateway.example/index.php?owpn=378</a>.");
        }
      }

      // If toExport is neither "messages" nor "summary", this empty command is what reaches the
      // printer.
      string sqlCommand = "";
      switch (toExport)
      {
        case "messages":
          if (repDirection == "in")
            sqlCommand = "SELECT username, msgtype, msgid, sender, receiver, msgdata, senttime, receivedtime FROM inbox " +
                         GetInboxWhere(actionParams) + " ORDER BY receivedtime desc";
          else
          {
            {
              sqlCommand =
                "SELECT username, msgtype, msgid, callbackid, sender, receiver, msgdata, acceptedfordeliverytime, deliveredtonetworktime, deliveredtohandsettime, operator, status, errormessage FROM outbox " +
                GetOutboxWhere(actionParams) + " ORDER BY acceptedfordeliverytime desc";
            }
          }
          break;
        case "summary":
          if (repDirection == "in")
            sqlCommand =
              "SELECT username, count(msgid) as messages FROM inbox " + GetInboxWhere(actionParams) + " GROUP BY username";
          else
          {
            {
              // Outbox export summaries are always grouped by user and operator, whatever repUser
              // holds; the on-page outbox summary does this only for "_All".
              sqlCommand =
                "SELECT username, count(msgid) as messages, operator FROM outbox " + GetOutboxWhere(actionParams) + " GROUP BY username, operator";
            }
          }
          break;
      }

      // Formats other than csv and xml return an empty string. For XML, summary rows are written
      // as "user" elements and message rows as "message" elements into the supplied writer.
      switch (format)
      {
        case "csv":
          return db.PrintSqlToCsv(sqlCommand, true);
        case "xml":
          if (toExport == "summary")
          {
            return db.PrintSqlToXml(sqlCommand, "user", xm);
          }

          return db.PrintSqlToXml(sqlCommand, "message", xm);
      }

      return string.Empty;
    }

    /// <summary>
    /// Shows nothing until repDirection is present. "in" selects the inbox summary, and every other
    /// value the outbox summary.
    /// </summary>
    private string ReportSummary(ozHashtable actionParams,ozSQL db)
    {
      if (actionParams == null)
      {
        return string.Empty;
      }

      if (actionParams.ContainsKey("repDirection"))
      {
        return  actionParams.GetString("repDirection") == "in" ?  GetInboxSummary(actionParams, db) : GetOutboxSummary(actionParams, db);
      }
      return "";
    }

    string GetInboxSummary(ozHashtable actionParams, ozSQL db)
    {
      string sqlCommand = "SELECT  username, count(msgid) as messages FROM inbox " + GetInboxWhere(actionParams) + " GROUP BY username";
      // Tr is passed along as the method group, together with the finished query.
      return db.printSQL(sqlCommand, Tr, false);
    }
    
    /// <summary>
    /// With "_All" users there is one count per user and operator pair; for a single user it is one
    /// count for that user.
    /// </summary>
    string GetOutboxSummary(ozHashtable actionParams, ozSQL db)
    {
      string sqlCommand;
      if (actionParams.GetString("repUser") == "_All")
      {
        sqlCommand =
          "SELECT username, operator, count(msgid) as messages FROM outbox " + GetOutboxWhere(actionParams) +
          " GROUP BY username, operator";
      }
      else
      {
        sqlCommand = "SELECT username, count(msgid) as messages FROM outbox " + GetOutboxWhere(actionParams) + " GROUP BY username";
      }
      return db.printSQL(sqlCommand, Tr, false);
    }
    
    /// <summary>
    /// Takes a plain Hashtable but immediately casts it to ozHashtable, so callers must pass that
    /// subtype. Direction is chosen as in ReportSummary.
    /// </summary>
    public  string ReportResults(Hashtable actionParams, ozSQL db)
    {
      if (actionParams == null)
      {
        return string.Empty;
      }
      ozHashtable param = (ozHashtable) actionParams;
      if (param.ContainsKey("repDirection"))
      {
        return param.GetString("repDirection")== "in" ? GetInboxResults(param, db) : GetOutboxResults(param, db);
      }
      return "";
    }

    string GetInboxResults(ozHashtable actionParams,ozSQL db)
    {
      string sqlCommand;
      // The "_All" view adds msgid, senttime and operator columns. The single-user view shows
      // fewer columns, but both are newest first by receivedtime.
      if (actionParams.GetString("repUser") == "_All")
      {
        sqlCommand = "SELECT username, msgtype, msgid, sender, receiver, msgdata, senttime, receivedtime, operator FROM inbox " +
                     GetInboxWhere(actionParams) + " ORDER BY receivedtime desc";
      }
      else
      {
        sqlCommand = "SELECT username, msgtype, sender, receiver, msgdata, receivedtime FROM inbox " +
                     GetInboxWhere(actionParams) + " ORDER BY receivedtime desc";
      }
      return db.printSQL(sqlCommand, Tr, true);
    }

    /// <summary>
    /// Doubles every single quote so the value stays inside one SQL string literal, and turns null
    /// into "". For example, O'Neil becomes O''Neil.
    /// </summary>
    static string SqlQuote(object value)
    {
      return value == null ? "" : value.ToString().Replace("'", "''");
    }

    /// <summary>
    /// Accepts only non-empty names made of letters, digits and underscores. char.IsLetterOrDigit
    /// also passes non-ASCII letters. "sender" passes, while "sender;x" and "" fail.
    /// </summary>
    static bool IsPlainColumnName(string name)
    {
      if (name.Length == 0)
        return false;
      foreach (char c in name)
      {
        if (!char.IsLetterOrDigit(c) && c != '_')
          return false;
      }
      return true;
    }

    /// <summary>
    /// Builds the inbox WHERE clause from request parameters.
    /// </summary>
    static string GetInboxWhere(ozHashtable actionParams)
    {
      var conditions = new List<string>();
      string s;
      // Each key "p_<column>" with a non-empty value becomes a LIKE filter on that column, so
      // p_sender=%123 gives sender like '%123'. Keys come in hashtable order, which is unordered.
      foreach (var p in actionParams.Keys)
      {
        if (p.ToString().StartsWith("p_") && actionParams[p].ToString() != "" && IsPlainColumnName(p.ToString().Substring(2)))
        {
          s = $"{p.ToString().Substring(2)} like '{SqlQuote(actionParams[p])}'";
          conditions.Add(s);
        }
      }

      // "_All" skips the user filter; any other value, including the forced name of a non-admin,
      // filters by exact username.
      if (actionParams.GetString("repUser") != "_All")
      {
        conditions.Add("username='" + SqlQuote(actionParams.GetString("repUser")) + "' ");
      }

      if (actionParams.GetString("repOperator") != "_All")
      {
        conditions.Add("operator='" + SqlQuote(actionParams.GetString("repOperator")) + "' ");
      }

      // Start and stop times are compared with receivedtime as quoted text, exactly as typed in
      // the form.
      if (actionParams.GetString("repStartTime") != "")
      {
        conditions.Add("receivedtime>='" + SqlQuote(actionParams.GetString("repStartTime")) + "' ");
      }

      if (actionParams.GetString("repStopTime") != "")
      {
        conditions.Add("receivedtime<='" + SqlQuote(actionParams.GetString("repStopTime")) + "' ");
      }

      string where = "";

      // Each condition is wrapped in parentheses and joined with AND. For example, repUser=bob,
      // repOperator=_All, start T and no stop give WHERE (username='bob' ) AND (receivedtime>='T'
      // ). With no conditions the result is an empty string, so the query has no WHERE at all.
      if (conditions.Count > 0)
      {
        where = "WHERE ";
        for (int i=0;i<conditions.Count;i++)
        {
          if(i>0)
          where += " AND ";
          where = where+"("+conditions[i]+")";
        }
      }

      return where;
    }

    /// <summary>
    /// Same rules as GetInboxWhere, except that the time range applies to acceptedfordeliverytime.
    /// </summary>
    static string GetOutboxWhere(ozHashtable actionParams)
    {
      List<string> conditions = new List<string>();
      string s;
      foreach (var p in actionParams.Keys)
      {
        if (p.ToString().StartsWith("p_") && actionParams[p].ToString()!="" && IsPlainColumnName(p.ToString().Substring(2)))
        {
          s = $"{p.ToString().Substring(2)} like '{SqlQuote(actionParams[p])}'";
          conditions.Add(s);
        }
      }
      
      if (actionParams.GetString("repUser") != "_All")
      {
        conditions.Add("username='" + SqlQuote(actionParams.GetString("repUser")) + "' ");
      }

      if (actionParams.GetString("repOperator") != "_All")
      {
        conditions.Add("operator='" + SqlQuote(actionParams.GetString("repOperator")) + "' ");
      }

      if (actionParams.GetString("repStartTime") != "")
      {
        conditions.Add("acceptedfordeliverytime>='" + SqlQuote(actionParams.GetString("repStartTime")) + "' ");
      }

      if (actionParams.GetString("repStopTime") != "")
      {
        conditions.Add("acceptedfordeliverytime<='" + SqlQuote(actionParams.GetString("repStopTime")) + "' ");
      }

      string where = "";

      if (conditions.Count > 0)
      {
        where = "WHERE ";
        for (int i = 0; i < conditions.Count; i++)
        {
          if (i > 0)
            where += " AND ";
          where = where + "(" + conditions[i] + ")";
        }      
      }

      return where;
    }
   

    /// <summary>
    /// The "_All" view adds msgid, callbackid, acceptance time, operator and cost. The single-user
    /// view drops them but is still sorted newest first by acceptedfordeliverytime.
    /// </summary>
    string GetOutboxResults(ozHashtable actionParams, ozSQL db)
    {
      string sqlCommand;
      if (actionParams.GetString("repUser") == "_All")
      {
        sqlCommand =
          "SELECT username, msgtype, msgid, callbackid, sender, receiver, msgdata, acceptedfordeliverytime, deliveredtonetworktime, deliveredtohandsettime, operator, status, errormessage, cost FROM outbox " +
          GetOutboxWhere(actionParams) + " ORDER BY acceptedfordeliverytime desc";
      }
      else
      {
        sqlCommand =
          "SELECT username, msgtype, sender, receiver, msgdata, deliveredtonetworktime, deliveredtohandsettime, status, errormessage FROM outbox " +
          GetOutboxWhere(actionParams) + " ORDER BY acceptedfordeliverytime desc";
      }
      return db.printSQL(sqlCommand, Tr, true);
    }
    
    /// <summary>
    /// Form posts are not handled here; every post gets an empty string.
    /// </summary>
    public override object OnFormPost(System.Collections.Hashtable postData, string menuItemName)
    {
      return "";
    }
    
  }
}
