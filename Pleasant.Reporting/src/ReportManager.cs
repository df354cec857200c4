/*
 * Wraps a Stimulsoft report so callers can load a template, register data, and then view, print,
 * design, export to HTML or email it. Every factory sets the library-wide business object depth to
 * 1. ReportManager's factories also attach a sorted list of referenced assembly names, computed
 * once per process and cached. EditingReportManager keeps the serialized template taken at
 * creation, so after the designer closes it can tell whether anything changed. Helper offers
 * static functions that turn measure objects into numbers or text in a unit named by a string,
 * resolving that unit through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using Pleasant.Net;
using Pleasant.Net.Mail.Logging;
using Pleasant.Net.Mail.Smtp;
using Pleasant.Core;
using System.Windows;
using Stimulsoft.Report.Wpf;
using Stimulsoft.Report.WpfDesign;
using Stimulsoft.Report.BarCodes;
using System.Collections;
using System.IO;
using NVelocity.Runtime.Parser.Node;
using NVelocity.Context;
using Castle.ActiveRecord;
using Pleasant.Numeric.Measures;
using Stimulsoft.Report.Print;
using System.Drawing.Printing;

namespace Pleasant.Reporting
{
  public class ReportManager
  {
    /// <summary>
    /// Set by every factory before the instance is returned; internal so
    /// EditingReportManager.Create can read another manager's report.
    /// </summary>
    internal StiReport stiReport;
    /// <summary>
    /// Where the report came from: null when loaded from a string, and the temp or caller file for
    /// editing managers.
    /// </summary>
    protected string internalReportPath;
    /// <summary>
    /// Cache for GetReportAssemblies, filled on the first call and shared by all managers.
    /// </summary>
    private static string[] _reportAssemblies;

    protected ReportManager()
    {

    }

    /// <summary>
    /// Runs once, before the class is first used; it constructs these two Stimulsoft WPF objects
    /// and discards them.
    /// </summary>
    static ReportManager()
    {
      new StiProgressInformation();
      new StiWpfClipboard();
    }

    /// <summary>
    /// Returns a report manager loaded from a report string
    /// </summary>
    /// <returns></returns>
    public static ReportManager Create(string reportString)
    {
      ReportManager toret = new ReportManager();
      toret.stiReport = new StiReport();
      toret.stiReport.LoadFromString(reportString);
      toret.internalReportPath = null;
      // MaxLevel is a static library option, so setting it here affects every report in the
      // process.
      StiOptions.Dictionary.BusinessObjects.MaxLevel = 1;
      toret.UpdateExecutingAssemblies();
      return toret;
    }

    /// <summary>
    /// Generates a report manager from from an embedded resource as well as a report path.  If the embedded resource is null, it will try to
    /// open the report from reportPath
    /// </summary>
    /// <param name="reportPath"></param>
    /// <param name="reportEmbeddedResource"></param>
    /// <returns></returns>
    public static ReportManager Create(string reportPath, Stream reportEmbeddedResource)
    {
      ReportManager toret = new ReportManager();
      toret.stiReport = new StiReport();
      // A non-null stream takes priority over the path. The path is checked only when the stream
      // is null, and FileNotFoundException is thrown if neither source is usable.
      if (reportEmbeddedResource != null)
      {
        toret.stiReport.Load(reportEmbeddedResource);
      }
      else if (File.Exists(reportPath))
      {
        toret.stiReport.Load(reportPath);
      }
      else
      {
        throw new System.IO.FileNotFoundException("Could not load report resource or file for " + reportPath);
      }

      // The path is stored even when the report was loaded from the stream.
      toret.internalReportPath = reportPath;
      StiOptions.Dictionary.BusinessObjects.MaxLevel = 1;
      toret.UpdateExecutingAssemblies();
      return toret;
    }

    /// <summary>
    /// Registers an object o in a report as name
    /// </summary>
    /// <param name="name"></param>
    /// <param name="o"></param>
    public void RegData(string name, object o)
    {
      stiReport.RegData(name, o);
    }

    /// <summary>
    /// ToList enumerates a deferred sequence once, here at registration, so the report receives a
    /// List. A null list is registered as a null object.
    /// </summary>
    public void RegData<T>(string name, IEnumerable<T> list)
    {
      if (list == null)
        stiReport.RegData(name, (object)null);
      else
      stiReport.RegData(name, list.ToList());
    }

    public void Print()
    {
      stiReport.ShowWithWpf();
      
      
    }

    public void PrintModal()
    {
      stiReport.ShowWithWpf(true);


    }
    public void Design()
    {
      // Synchronize brings the report dictionary in line with the registered data before the
      // designer opens.
      stiReport.Dictionary.Synchronize();
      stiReport.DesignWithWpf();
    }

    /// <summary>
    /// Change the configuration to design, if you would like to design this report.
    /// </summary>
    public void PrintOrDesign()
    {
      if (ReportConfiguration.Instance.DesignMode)
        Design();
      else
        Print();
    }

    /// <summary>
    /// Prints without showing a print dialog.
    /// </summary>
    public void PrintDirect()
    {
      PrintDirect(false);
    }

    public void PrintDirect(bool showPrintDialogue)
    {
      stiReport.PrintWithWpf(showPrintDialogue);
    }

    public void PrintDirect(bool showPrintDialogue, PrinterSettings printerSettings)
    {
      // Only the printer name is taken from printerSettings, passed together with 1; no other
      // PrinterSettings values are passed on.
      stiReport.PrintWithWpf(showPrintDialogue, 1, printerSettings.PrinterName);

    }

    /// <summary>
    /// Renders first and returns the rendered document, whereas DesignReportString returns the
    /// template.
    /// </summary>
    public string AsString()
    {
      stiReport.RenderWithWpf();
      return stiReport.SaveDocumentToString();
    }

    public string DesignReportString()
    {
      return stiReport.SaveToString();
    }

    /// <summary>
    /// Given the report, returns a string representation of the report in HTML5 format
    /// </summary>
    public string AsHtml()
    {
      System.IO.Stream s = new MemoryStream();
      stiReport.RenderWithWpf();
      stiReport.ExportDocument(StiExportFormat.Html5, s);
      // Rewinds after the export; reading from the end position would return an empty string.
      s.Position = 0;
      using (var reader = new StreamReader(s))
      {
        return reader.ReadToEnd();
      }
    }

    /// <summary>
    /// Same steps as AsHtml, but with the HtmlDiv export format.
    /// </summary>
    public string AsHtmlDiv() {
      System.IO.Stream s = new MemoryStream();
      stiReport.RenderWithWpf();
      stiReport.ExportDocument(StiExportFormat.HtmlDiv, s);
      s.Position = 0;
      using (var reader = new StreamReader(s)) {
        return reader.ReadToEnd();
      }
    }

    /// <summary>
    /// Emails the rendered report as an HTML file.
    /// </summary>
    /// <param name="recipient"></param>
    /// <param name="subject"></param>
    /// <param name="preamble"></param>
    public void EmailTo(string recipient, string subject, string preamble)
    {
      // Everything is written under a fresh temp folder, which the finally block deletes
      // recursively whether sending succeeds or throws.
      string tempFolder = null;
      try
      {
        // Create temp folder
        tempFolder = CorePath.GetTempFolder();
        string tempFilename = tempFolder + "\\AssociatedFileSet.html";
        stiReport.RenderWithWpf();
        stiReport.ExportDocument(StiExportFormat.Html5, tempFilename);
        // Read file and copy the styles into the body
        System.IO.StreamReader inputFileStream = new System.IO.StreamReader(tempFilename);
        string htmlString = inputFileStream.ReadToEnd();
        inputFileStream.Close();
        string htmlStringModif = tempFilename + "_modified.html";
        // Copies the first style block, tags included, to just after <body> so the styles also sit
        // inside the body. Both tags must be present, or Substring throws and nothing is sent.
        // Replace inserts the block after every <body> occurrence.
        int styleStart = htmlString.IndexOf("<style type=\"text/css\">");
        int styleEnd = htmlString.IndexOf("</style>");
        string styleBlock = htmlString.Substring(styleStart, styleEnd - styleStart + "</style>".Length);
        htmlString = htmlString.Replace("<body>", "<body>" + styleBlock);
        System.IO.TextWriter outputFileStream = new System.IO.StreamWriter(htmlStringModif);
        outputFileStream.WriteLine(htmlString);
        outputFileStream.Close();
        PleasantSmtpClient pleasant = new PleasantSmtpClient(new SmtpClientAppConfigFactory(), new DefaultMailLogger());
        pleasant.sendhtmlfile(htmlStringModif, preamble, recipient, subject);
      }
      finally
      {
        // Cleanup errors are swallowed, so they neither hide an exception from the try block nor
        // make a successful send fail.
        try
        {
          if (tempFolder != null)
          {
            System.IO.Directory.Delete(tempFolder, true);
          }
        }
        catch { }

      }
    }

    /// <summary>
    /// Sends the HtmlTable export with the files from its side folder as attachments, instead of
    /// inlining styles.
    /// </summary>
    public void EmailToOriginal(string recipient, string subject, string preamble)
    {
      string tempFolder = null;
      try
      {
        // Create temp folder
        tempFolder = CorePath.GetTempFolder();
        string tempFilename = tempFolder + "\\AssociatedFileSet.html";
        string tempFileFolder = tempFolder + "\\AssociatedFileSet.files";
        stiReport.RenderWithWpf();
        stiReport.ExportDocument(StiExportFormat.HtmlTable, tempFilename);
        // Read file and point the file references at the attachments
        System.IO.StreamReader inputFileStream = new System.IO.StreamReader(tempFilename);
        string htmlString = inputFileStream.ReadToEnd();
        // Removing the AssociatedFileSet.files prefix leaves bare file names in the references,
        // matching the attachments gathered from that folder below.
        htmlString = htmlString.Replace(@"AssociatedFileSet.files\", "");
        inputFileStream.Close();

        PleasantSmtpClient pleasant = new PleasantSmtpClient(new SmtpClientAppConfigFactory(), new DefaultMailLogger());
        pleasant.SendHtmlMessage(recipient, subject, htmlString, System.IO.Directory.GetFiles(tempFileFolder, "*", SearchOption.AllDirectories));

      }
      finally
      {
        try
        {
          if (tempFolder != null)
          {
            System.IO.Directory.Delete(tempFolder, true);
          }
        }
        catch { }

      }
    }

   

    private void UpdateExecutingAssemblies()
    {
      // Distinct removes repeated names, since two loaded assemblies can share a simple name.
      stiReport.ReferencedAssemblies = GetReportAssemblies().Distinct().ToArray();
    }

    protected static string[] GetReportAssemblies()
    {
      // Computed once per process; assemblies loaded after the first call are not added.
      if (_reportAssemblies != null)
        return _reportAssemblies;

      List<string> assem = new List<string>();
      // Directory of the executing assembly's CodeBase, lowercased for the comparison below.
      string exec = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).ToLowerInvariant();
      foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
      {
        string key = "";
        // CodeBase can throw, for example for dynamic assemblies; key then stays empty and only
        // the name rules can include the assembly.
        try
        {
          key = System.IO.Path.GetDirectoryName(a.CodeBase);
        }
        catch { }
        // An assembly is included if it sits in the same directory as this one or is named System,
        // System.* or Stimulsoft.*; only its simple name is stored.
        if (
          key.ToLowerInvariant() == exec.ToLowerInvariant()
          || a.GetName().Name == "System"
          || a.GetName().Name.StartsWith("System.")
          || a.GetName().Name.StartsWith("Stimulsoft.")
          )
          assem.Add(a.GetName().Name);//add all the assemblies from the bin directory.
      }
      assem.Sort();
      _reportAssemblies = assem.ToArray();
      return _reportAssemblies;
    }

  }

  public class EditingReportManager : ReportManager
  {
    /// <summary>
    /// Serialized template captured at creation; DesignAndReturnReport compares the designer's
    /// result against it.
    /// </summary>
    public string oldReportString;
    /// <summary>
    /// File the report is kept in for editing: a new temp file, or the caller's own file for
    /// Create(string).
    /// </summary>
    string tempReportPath;


    public static EditingReportManager Create(ReportManager rm)
    {
      EditingReportManager toret = new EditingReportManager();
      // GetTempFileName creates an empty file and returns its path; Save below overwrites it.
      toret.tempReportPath = System.IO.Path.GetTempFileName();
      // Baseline taken before the designer can change anything.
      toret.oldReportString = rm.stiReport.SaveToString();

      // The new StiReport is loaded from a saved copy of the source manager's report, so the two
      // managers do not share one report object.
      toret.stiReport = new StiReport();
      rm.stiReport.Save(toret.tempReportPath);
      toret.stiReport.Load(toret.tempReportPath);
      toret.internalReportPath = toret.tempReportPath;
      StiOptions.Dictionary.BusinessObjects.MaxLevel = 1;
      return toret;


    }
    /// <summary>
    /// Generates a report manager which is to be designed, with a report set as the base report
    /// </summary>
    /// <param name="oldReport"></param>
    /// <returns></returns>
    public static EditingReportManager Create(StiReport oldReport)
    {
      EditingReportManager toret = new EditingReportManager();
      toret.tempReportPath = System.IO.Path.GetTempFileName();
      oldReport.Save(toret.tempReportPath);

      toret.oldReportString = oldReport.SaveToString();

      toret.stiReport = new StiReport();
      toret.stiReport.Load(toret.tempReportPath);
      toret.internalReportPath = toret.tempReportPath;
      StiOptions.Dictionary.BusinessObjects.MaxLevel = 1;
      return toret;


    }

    /// <summary>
    /// Returns a report manager corresponding to this report, such that you can design this report directly.
    /// </summary>
    /// <param name="reportPath"></param>
    /// <returns></returns>
    public static EditingReportManager Create(string reportPath)
    {
      if (!File.Exists(reportPath))
      {
        throw new System.IO.FileNotFoundException("Could not load report resource or file for " + reportPath);
      }

      EditingReportManager toret = new EditingReportManager();

      // No temp copy is made here: the manager points at the caller's file itself.
      toret.tempReportPath = reportPath;

      toret.stiReport = new StiReport();
      toret.stiReport.Load(reportPath);
      // The baseline is re-serialized from the loaded report rather than read from the file text,
      // so the later comparison is between two SaveToString outputs.
      toret.oldReportString = toret.stiReport.SaveToString();

      toret.internalReportPath = reportPath;
      StiOptions.Dictionary.BusinessObjects.MaxLevel = 1;
      return toret;
    }


    public static EditingReportManager CreateFromString(string reportString)
    {
      EditingReportManager toret = new EditingReportManager();
      toret.tempReportPath = System.IO.Path.GetTempFileName();
      // The baseline is the caller's string itself, so DesignAndReturnReport counts the report as
      // changed whenever SaveToString output differs from it in any character.
      toret.oldReportString = reportString;

      toret.stiReport = new StiReport();
      toret.stiReport.LoadFromString((reportString));
      toret.stiReport.Save(toret.tempReportPath);
      toret.internalReportPath = toret.tempReportPath;
      StiOptions.Dictionary.BusinessObjects.MaxLevel = 1;

      return toret;
    }

    /// <summary>
    /// Opens the designer and returns the report if it was changed, otherwise null
    /// </summary>
    /// <returns></returns>
    public StiReport DesignAndReturnReport()
    {
      // The save prompt is suppressed only while the designer is open; afterwards the option is
      // set to false, not restored to its previous value.
      StiOptions.Designer.DontAskSaveReport = true;
      this.stiReport.DesignWithWpf();
      StiOptions.Designer.DontAskSaveReport = false;

      // Change detection is exact string equality of the serialized template; identical output
      // returns null.
      string newRepotString = stiReport.SaveToString();
      if (newRepotString.Equals(oldReportString))
        return null;
      else
        return stiReport;
    }

    /// <summary>
    /// Returns the changed template as a string, or null when the designer left it unchanged.
    /// </summary>
    public string DesignAndReturnString()
    {
      StiReport toret = DesignAndReturnReport();

      if (toret != null)
        return toret.SaveToString();
      else
        return null;
    }
  }

  /// <summary>
  /// Sets up helper functions for reports
  /// </summary>
  public class Helper
  {
    /// <summary>
    /// A null measure gives null, and any type other than the two dynamic measure types throws
    /// ArgumentException. The unit object is read from the static field the unit string names, and
    /// the converted value is returned as a decimal.
    /// </summary>
    public static decimal? GetMeasureInUnit(object measure, string unit)
    {
      if (measure == null)
        return null;

      if (!(measure is DoubleMeasureDynamic) && !(measure is DecimalMeasureDynamic))
        throw new ArgumentException();


      var property = GetPropertyFromUnitString(unit);

      double val;
      // The decimal measure's result is cast to double, so both branches share the NaN and
      // infinity check below.
      if(measure is DoubleMeasureDynamic)
        val= ((DoubleMeasureDynamic)measure).ValueInDynamic((UnitDynamic)property.GetValue(null));
      else
        val = (double)((DecimalMeasureDynamic)measure).ValueInDynamic((UnitDynamic)property.GetValue(null));

      // NaN and infinities have no decimal form, so they map to null; a finite value beyond
      // decimal's range makes the cast throw OverflowException.
      if (double.IsNaN(val) || double.IsInfinity(val))
        return null;
      return ((decimal)val);
    }

    
    public static decimal? GetMeasureInUnitRound(object measure, string unit, int round)
    {
      if (measure == null)
        return null;
      // A null result from NaN or infinity becomes 0 here, so this returns 0 rather than null for
      // those values. Example: 2.345 with round 2 gives 2.34, because Math.Round on decimal rounds
      // half to even by default.
      return Math.Round(GetMeasureInUnit(measure, unit) ?? 0, round);

    }

    public static string GetMeasureAsString(object measure, string unit, int round)
    {
      if (measure == null)
        return null;
      
      // Builds a fixed format with round decimal places: round 2 gives "0.00", and round 0 or less
      // gives "0".
      string formatString = "0";
      if(round > 0)
        formatString +=".";
      for (int n = 0; n < round; n++)
        formatString += "0";
      var property = GetPropertyFromUnitString(unit);
      string unitString = ((UnitDynamic)property.GetValue(null)).ToString();
      // Units whose text starts with '$' are formatted as currency.
      if (unitString[0] != '$')
      {
        var val = GetMeasureInUnit(measure, unit);
        var newval = Math.Round(val ?? 0, round);
        // Example: 12.345 with round 1 and unit text "m" gives "12.3 m".
        return newval.ToString(formatString) + " " + unitString;
      }

      else
      {
        // {0:C} uses the current culture's currency format and its own number of decimals, so
        // round changes the value but not the digits shown. The unit text after '$' is appended
        // after a space. For "$/h" and 1.5 in a US culture the result is "$1.50 /h"; for a plain
        // "$", the lone space is trimmed away.
        var currencyString = "{0:C}";
        var val = GetMeasureInUnit(measure, unit);
        var newVal = Math.Round(val ?? 0, round);
        
        return string.Format(currencyString, newVal) + (" " + unitString.Substring(1)).TrimEnd(); //note that this string already has a "$" in it;
      }
    }

    /// <summary>
    /// Resolves a unit string to a static field through reflection. With a comma, the form is
    /// "Namespace.Class.Field,Assembly" and the assembly follows the comma. Without a comma, the
    /// assembly is taken to be the class's namespace, and a two-part "Class.Field" is looked up in
    /// Pleasant.Numeric.Measures.
    /// </summary>
    private static System.Reflection.FieldInfo GetPropertyFromUnitString(string unit)
    {
      string fullClassPathString = "";
      string prop = null;
      string packageString = "";
      if (unit.Contains(','))
      {
        //new system
        var split = unit.Split(',');
        var unitPart = split[0].Split('.');
        packageString = split[1];
        fullClassPathString = String.Join(".", unitPart, 0, unitPart.Length - 1);
        prop = unitPart[unitPart.Length - 1];

        //package string is the same as assembly string here
      }
      else
      {
        //old system
        string[] parts = unit.Split(new[] { '.' });
        if (parts.Length > 2)
        {
          // Example: "A.B.C.D" gives class A.B.C in assembly A.B, with field D.
          fullClassPathString = String.Join(".", parts, 0, parts.Length - 1);
          packageString = String.Join(".", parts, 0, parts.Length - 2);
          prop = parts[parts.Length - 1];
        }
        if (parts.Length == 2)
        {
          //Presume that this derives from Pleasant.Numeric.Measures
          fullClassPathString = "Pleasant.Numeric.Measures."+parts[0];
          packageString = "Pleasant.Numeric.Measures";
          prop = parts[1];
        }
      }
      // A string with no dot and no comma leaves prop null and is rejected here.
      if (prop == null)
      {
        throw new ArgumentException("Could not find field name from unit string " + unit);
      }

      // This Type.GetType overload returns null when the type or assembly is not found, and that
      // case is turned into an ArgumentException.
      Type type = (Type.GetType(fullClassPathString + "," + packageString));
      if (type == null)
      {
        throw new ArgumentException("Could not find class/assembly " + fullClassPathString + "," + packageString);
      }

      // Searches static fields of any visibility; FlattenHierarchy also finds public and protected
      // static fields declared on base classes.
      System.Reflection.FieldInfo field =
          type.GetField(
              prop,
              System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public |
              System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy);
      if (field == null)
      {
        throw new ArgumentException("Could not find field " + prop + " in class/assembly " + fullClassPathString + "," + packageString);
      }
      return field;
    }
  }
}
