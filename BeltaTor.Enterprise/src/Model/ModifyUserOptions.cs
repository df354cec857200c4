namespace BeltaTor.Enterprise.Model
{
    /// <summary>
    /// Options for modifying users: two nullable flags, either of which may be left unset.
    /// </summary>
    public class ModifyUserOptions
    {
        public bool? EnabledStatus { get; set; }
        
        public bool? RequiresPasswordResetStatus { get; set; }
    }
}
