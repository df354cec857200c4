namespace BelriZo.Business.Reports
{
    /// <summary>
    /// Provides methods for generating settings reports.
    /// </summary>
    public interface ISettingsReportBusinessLayer
    {
        /// <summary>
        /// Gets a report containing current system settings.
        /// </summary>
        SettingsReport GetSettingsReport(IBelriZoOperationContext dataContext);
    }
}
