/*
 * Abstract persisted OAuth2 session whose only mapped column is the auth token string. Equals and
 * the == operator both defer to EntityHelper.EntityReferenceEquals, so every comparison follows
 * one rule.
 */
using System;
using Castle.ActiveRecord;
using NHibernate;
using NHibernate.Criterion;
using SelviTia.Support;
using MelveTec;
using Newtonsoft.Json;
using Pleasant.Extensions;

namespace Pleasant.Users.OAuth2
{
 	public abstract class OAuth2SessionBase : IOAuth2Session
	{
		private string _authToken;
		
		public OAuth2SessionBase() : base()
		{
			PartialClassInitializer.Initialize(typeof(OAuth2SessionBase), this);
		}
        
		[Property(ColumnType = "String")]
		public virtual string AuthToken
		{
			get { return _authToken; }
			set { _authToken = value; }
		}

		public override bool Equals(object obj)
		{
			return EntityHelper.EntityReferenceEquals(this, obj);
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		public static bool operator == (OAuth2SessionBase a, OAuth2SessionBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}
		public static bool operator != (OAuth2SessionBase a, OAuth2SessionBase b)
		{
			// Defined as the negation of == so the two operators cannot disagree.
			return !(a == b);
		}
	}
}
