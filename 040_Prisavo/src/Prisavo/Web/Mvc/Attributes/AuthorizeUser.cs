namespace Prisavo.Web.Mvc.Attributes {
    /// <summary>
    /// Deny and Reject are separate outcomes; how each is handled lies outside this type.
    /// </summary>
    public enum AuthorizeUser {
        Allow,
        Deny,
        Reject
    }
}
