/*
 * Chooses a style for each menu item by its type: separators get the separator style, status items
 * get either the expander-children style or the status style, and anything else gets the plain
 * menu item style. The expander choice depends on the item's property bag holding
 * ShowChildrenInExpandedView with the value "True".
 */
using System.Windows;
using System.Windows.Controls;

using WDAppPlugin;
using WDMenu.Functions;

namespace WDAppManager
{
    public class MenuStyleSelector : StyleSelector
    {

        #region Properties

        #region Styles

        public Style MenuItemStyle { get; set; }
        public Style MenuStatusItemStyle { get; set; }
        public Style SeparatorItemStyle { get; set; }
        public Style MenuExpanderChildrenItemStyle { get; set; }

        #endregion Styles

        #endregion Properties

        #region StyleSelector Overrides

        public override Style SelectStyle(object item, System.Windows.DependencyObject container)
        {
            // The separator test comes first, so an item that is both IMenuSeparator and
            // IMenuStatus is styled as a separator.
            if (item is IMenuSeparator)
            {
                return this.SeparatorItemStyle;
            }
            else if (item is IMenuStatus)
            {
                // The as cast yields null for a status item that is not an IPropertyBag, which the
                // check below treats as false.
                IPropertyBag pBag = item as IPropertyBag;

                // Falls back to the status style when no expander style was assigned, even if the
                // flag is set.
                if (this.ShowChildrenInExpandedView(pBag, "ShowChildrenInExpandedView", bool.TrueString) &&
                    (this.MenuExpanderChildrenItemStyle != null))
                {
                    return MenuExpanderChildrenItemStyle;
                }
                else
                {
                    return this.MenuStatusItemStyle;
                }
            }

            return this.MenuItemStyle;
        }

        public bool ShowChildrenInExpandedView(IPropertyBag properties, string propertyKeyName, string expectedValue)
        {
            string value = null;

            // Any missing link (null bag, null dictionary, absent key) returns false; the
            // comparison is case-sensitive, so "true" does not match bool.TrueString "True".
            if (properties != null)
                if (properties.PropertyBag != null)
                    if (properties.PropertyBag.TryGetValue(propertyKeyName, out value))
                        if (string.Compare(value, expectedValue) == 0)
                            return true;

            return false;
        }

        #endregion StyleSelector Overrides
    }
}
