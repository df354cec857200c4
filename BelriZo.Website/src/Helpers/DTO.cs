/*
 * Binds DateTimeOffset values from request data; putting the DTO attribute on a parameter makes
 * MVC use DTOBinder for it.
 */
using System;
using System.Web.Mvc;

namespace BelriZo.Website.Helpers
{
    public class DTOBinder : IModelBinder
    {
        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            var valueResult = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);
            // A missing or empty value binds to null and leaves model state untouched.
            if (valueResult == null || string.IsNullOrEmpty(valueResult.AttemptedValue))
                return null;

            var attemptedValue = valueResult.AttemptedValue;
            bindingContext.ModelState.SetModelValue(bindingContext.ModelName, bindingContext.ValueProvider.GetValue(bindingContext.ModelName));

            // Text that fails to parse adds an error such as "startDate is invalid." and binds to
            // null.
            try
            {
                return DateTimeOffset.Parse(attemptedValue);
            }
            catch (Exception)
            {
                bindingContext.ModelState.AddModelError(bindingContext.ModelName, String.Format("{0} is invalid.", bindingContext.ModelName));
            }
            return null;
        }
    }

    public class DTO : CustomModelBinderAttribute
    {
        public override IModelBinder GetBinder()
        {
            return new DTOBinder();
        }
    }
}
