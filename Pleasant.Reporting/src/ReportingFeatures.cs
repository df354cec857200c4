using System.Linq;

namespace Pleasant.Reporting
{
    /// <summary>
    /// Used to customize what reporting features a user sees in eg ShowReport
    /// </summary>
    public enum ReportingFeatures
    {
        /// <summary>
        /// Just basic viewing of the report is allowed, plus printing.
        /// Hides any Save, Save As, media export, email capabilities from the user.
        /// </summary>
        BasicOnly,

        /// <summary>
        /// Allows all features except any saving to the database or disk
        /// </summary>
        HideSaving,

        /// <summary>
        /// Allows all features except emailing a report
        /// </summary>
        HideEmail,

        /// <summary>
        /// Allows all features except exporting to pdf
        /// </summary>
        HidePdf,

        /// <summary>
        /// Allows all features except exporting to excel
        /// </summary>
        HideExcel,

        /// <summary>
        /// Allows all features except image exports (eg gif, jpg, bitmap etc)
        /// </summary>
        HideImageExports,

        /// <summary>
        /// Shows all features
        /// </summary>
        ShowAll,

        /// <summary>
        /// Allows all features except editing the report
        /// </summary>
        HideEditing
    }
}
