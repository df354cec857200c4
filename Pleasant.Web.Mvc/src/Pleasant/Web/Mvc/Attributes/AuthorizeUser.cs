namespace Pleasant.Web.Mvc.Attributes {
    /// <summary>
    /// Deny and Reject are separate outcomes; how each is handled lies outside this type.
    /// </summary>
    public enum AuthorizeUser {
        Allow,
        Deny,
        Reject,

        // The names the permission attributes of the parts give the same three outcomes: Deny is
        // a user that is not signed in (asked to sign in), Reject a signed-in user without the
        // right (refused).
        Yes = Allow,
        OK = Allow,
        Authorized = Allow,
        No = Deny,
        NotAuthenticated = Deny,
        IsNotLoggedIn = Deny,
        NOT_LOGGED_IN = Deny,
        NotAuthorized = Reject,
        LOGGED_IN_WITHOUT_PERMISSION = Reject,
        NotLicensed = Reject
    }
}
