/*
 * Gives a view typed to TModel one access point for its helpers. The dojo and head placeholders
 * are passed in and returned as given, while each factory creates its own unit helper.
 */
using Pleasant.Extensions;
using Pleasant.Numeric.Measures;
using Pleasant.Web.Mvc.UI.Placeholder;

namespace Pleasant.Web.Mvc.UI
{
    public class ViewHelperFactory<TModel>
    {
        private readonly DojoPlaceholder _dojoPlaceholder;
        private readonly HeadEditor _headEditor;
        private readonly UnitViewHelper<TModel> _unitHelper;

        public ViewHelperFactory(DojoPlaceholder dojoPlaceholder, HeadEditor headEditor)
        {
            _dojoPlaceholder = dojoPlaceholder;
            _headEditor = headEditor;
            _unitHelper = new UnitViewHelper<TModel>();
        }

        public DojoPlaceholder Dojo()
        {
            return _dojoPlaceholder;
        }

        public HeadEditor HeadEditor()
        {
            return _headEditor;
        }

        public UnitViewHelper<TModel> Unit()
        {
            return _unitHelper;
        }
    }
}
