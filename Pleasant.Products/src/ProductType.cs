/*
 * Two enums: the products the naming code knows, with Unknown as a fallback, and the pages a
 * product link can ask for.
 */
namespace Pleasant.Products
{
    public enum ProductType
	{
        BerryExtract,
        PleasantGeotag,
        InstantCalendar,
        SelviTia,
        PaperCRM,
        Pinger,
        SolutionBuilder,
        WorkTimer,
        PunchCardTracker,
        Wrapex,
        XenViewer,
        KeywordBuilder,
        PasswordServer,
		/// <summary>
		/// The default current naming uses this type.
		/// </summary>
		Unknown
	}

    public enum ProductUrlAction
    {
        Main,
        Buy,
        Support,
        CheckForUpdates,
        UninstallFeedback,
        CustomDevelopment
    }
}
