/*
 * Settings for PleasantRegistrationMvc.Initialize: the displayed program name and the purchase
 * redirect target.
 */
namespace Pleasant.Registration.Mvc
{
    public class RegistrationConfig
    {
        public string ProgramName { get; set; }
        public string PurchaseUrl { get; set; }
    }
}
