/*
 * Holds process-wide reporting settings in a single instance that is created on first access. Its
 * DesignMode flag is read by ReportManager.PrintOrDesign to choose between the designer and the
 * viewer. A method switches groups of Stimulsoft WPF viewer buttons and export formats on or off.
 * Those viewer options are static library settings, so a change affects every viewer opened
 * afterwards, not just one report.
 */
using System;
using System.Linq;
using Stimulsoft.Report;

namespace Pleasant.Reporting
{
  public class ReportConfiguration
  {
    /// <summary>
    /// Backing field for Instance; it stays null until Instance is first read.
    /// </summary>
    static ReportConfiguration _Instance;
    /// <summary>
    /// Protected so callers go through Instance, while subclasses can still be constructed.
    /// </summary>
    protected ReportConfiguration()
    {

    }

    public bool DesignMode { get; set; }

    public static ReportConfiguration Instance
    {
      get
      {
        if (_Instance == null)
          _Instance = new ReportConfiguration();
        return _Instance;
      }
    }

    /// <summary>
    /// Every group is written on every call. A group is hidden when its own Hide flag or BasicOnly
    /// is passed, and shown otherwise, so a flag left out of a later call turns its group back on.
    /// Example: SetReportingOptions(ReportingFeatures.HidePdf) hides only the PDF export and shows
    /// the email, save, Excel, image and editing controls. Calling it with no arguments shows all
    /// of them.
    /// </summary>
    public void SetReportingOptions(params ReportingFeatures[] features)
    {
      if (features.Contains(ReportingFeatures.HideEmail) || features.Contains(ReportingFeatures.BasicOnly))
      {
        StiOptions.Viewer.Windows.ShowSendEMailButton = false;
        StiOptions.Viewer.Windows.ShowSendEMailDocumentFileButton = false;
      }
      else
      {
        StiOptions.Viewer.Windows.ShowSendEMailButton = true;
        StiOptions.Viewer.Windows.ShowSendEMailDocumentFileButton = true;
      }

      if (features.Contains(ReportingFeatures.HideSaving) || features.Contains(ReportingFeatures.BasicOnly))
      {
        StiOptions.Viewer.Windows.ShowSaveButton = false;
        StiOptions.Viewer.Windows.ShowSaveDocumentFileButton = false;
      }
      else
      {
        StiOptions.Viewer.Windows.ShowSaveButton = true;
        StiOptions.Viewer.Windows.ShowSaveDocumentFileButton = true;
      }
      

      // The three Excel formats are switched together as one group.
      if (features.Contains(ReportingFeatures.HideExcel) || features.Contains(ReportingFeatures.BasicOnly))
      {
        StiOptions.Viewer.Windows.Exports.ShowExcel = false;
        StiOptions.Viewer.Windows.Exports.ShowExcel2007 = false;
        StiOptions.Viewer.Windows.Exports.ShowExcelXml = false;
      }
      else
      {
        StiOptions.Viewer.Windows.Exports.ShowExcel = true;
        StiOptions.Viewer.Windows.Exports.ShowExcel2007 = true;
        StiOptions.Viewer.Windows.Exports.ShowExcelXml = true;
      }

      if (features.Contains(ReportingFeatures.HidePdf) || features.Contains(ReportingFeatures.BasicOnly))
      {
        StiOptions.Viewer.Windows.Exports.ShowPdf = false;
      }
      else
      {
        StiOptions.Viewer.Windows.Exports.ShowPdf = true;
      }

      // Image exports are handled as one group covering PNG, JPEG, GIF, BMP, PCX, TIFF and SVG.
      if (features.Contains(ReportingFeatures.HideImageExports) || features.Contains(ReportingFeatures.BasicOnly))
      {
        StiOptions.Viewer.Windows.Exports.ShowPng = false;
        StiOptions.Viewer.Windows.Exports.ShowJpeg = false;
        StiOptions.Viewer.Windows.Exports.ShowGif = false;
        StiOptions.Viewer.Windows.Exports.ShowBmp = false;
        StiOptions.Viewer.Windows.Exports.ShowPcx = false;
        StiOptions.Viewer.Windows.Exports.ShowPcx = false;
        StiOptions.Viewer.Windows.Exports.ShowTiff = false;
        StiOptions.Viewer.Windows.Exports.ShowSvg = false;
      }
      else
      {
        StiOptions.Viewer.Windows.Exports.ShowPng = true;
        StiOptions.Viewer.Windows.Exports.ShowJpeg = true;
        StiOptions.Viewer.Windows.Exports.ShowGif = true;
        StiOptions.Viewer.Windows.Exports.ShowBmp = true;
        StiOptions.Viewer.Windows.Exports.ShowPcx = true;
        StiOptions.Viewer.Windows.Exports.ShowPcx = true;
        StiOptions.Viewer.Windows.Exports.ShowTiff = true;
        StiOptions.Viewer.Windows.Exports.ShowSvg = true;
      }

      // Editing covers the open button and the page design button.
      if (features.Contains(ReportingFeatures.HideEditing) || features.Contains(ReportingFeatures.BasicOnly))
      {
        StiOptions.Viewer.Windows.ShowOpenButton = false;
        StiOptions.Viewer.Windows.ShowPageDesignButton = false;
      }
      else
      {
        StiOptions.Viewer.Windows.ShowOpenButton = true;
        StiOptions.Viewer.Windows.ShowPageDesignButton = true;
      }
    }
  }


  

}
