using SelviTia.Support;
using Castle.ActiveRecord;
using Pleasant.Watchers;
using MelveTec;
using Castle.ActiveRecord.Framework.Config;


namespace Pleasant.Processing
{
}
