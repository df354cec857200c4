namespace BelriZo.Business.Data {
    
    
    /// <summary>
    /// CredentialAccessToken Active Record class.
    /// </summary>
    /// <remarks>
    /// This class extends class <see cref="CredentialAccessTokenBase"/> in namespace <see cref="BelriZo.Business.Data;"/>.
    /// You should put your customizations in the Business\Customized\Data.
    /// </remarks>
    [Castle.ActiveRecord.ActiveRecordAttribute(Lazy=true)]
    public partial class CredentialAccessToken : CredentialAccessTokenBase {
    }
}
