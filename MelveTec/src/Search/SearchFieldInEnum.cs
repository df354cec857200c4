/*
 * In-search field for enum values. Each value is saved as an "Enum" element holding its text and
 * read back with CoreEnum.Parse for TParam.
 */
using System;
using System.Linq.Expressions;
using System.Xml.Linq;
using Pleasant.Core;

namespace MelveTec.Search
{
	public class SearchFieldInEnum<TParam, TResult> : SearchFieldIn<TParam, TResult>
	{
		public SearchFieldInEnum(string name, string toolTip, params Expression<Func<TResult, TParam>>[] parameters) : base(name, toolTip, (v) => new XElement("Enum", v), (e) => (TParam)(object)CoreEnum.Parse(typeof(TParam), e.Value), parameters)
		{
		}

		public Type EnumType
		{
			get
			{
				return typeof(TParam);
			}
		}
	}
}
