/*
 * A named list type for QuickPanelRow items, adding no members of its own.
 */
using System.Collections.Generic;

namespace Pleasant.Wpf.Components.QuickPanel
{
    public class QuickPanelRowCollection : List<QuickPanelRow>
    {

    }
}
