/*
 * Plain data holder pairing a path string with the name of a rule target.
 */
namespace BelriZo.Business
{
    public class AccessLevelRule
    {
        public string path { get; set; }
        public string RuleTargetName { get; set; }
    }
}
