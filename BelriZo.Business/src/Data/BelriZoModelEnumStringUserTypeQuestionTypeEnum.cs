/*
 * Lets NHibernate store QuestionTypeEnum values in a string column by member name, through
 * EnumStringType, with no logic of its own.
 */
using Castle.ActiveRecord;
using NHibernate.Type;

namespace BelriZo.Business.Data
{
    public class BelriZoModelEnumStringUserTypeQuestionTypeEnum
        : EnumStringType<QuestionTypeEnum>
    {
        public BelriZoModelEnumStringUserTypeQuestionTypeEnum()
            : base()
        {}
    }
}
