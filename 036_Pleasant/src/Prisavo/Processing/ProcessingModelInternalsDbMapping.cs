using SelviTia.Support;
using Castle.ActiveRecord;
using Prisavo.Watchers;
using MelveTec;
using Castle.ActiveRecord.Framework.Config;


namespace Prisavo.Processing
{
}
