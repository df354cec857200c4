namespace BelriZo.Business.Data
{

    using System;
    

    /// <summary>
    /// The generated UserType for the BelriZoModelEnumStringUserType.ProxySessionType object that maps to the ProxySessionType
    /// datatype type in the database.
    /// </summary>
    public class BelriZoModelEnumStringUserTypeProxySessionType : global::NHibernate.Type.EnumStringType
        <ProxySessionType>
    {
        /// <summary>
        /// NHibernate creates this type through its parameterless constructor, so it has to stay
        /// public.
        /// </summary>
        public BelriZoModelEnumStringUserTypeProxySessionType() : base()
        {
            
        }
    }



}
