/*
 * Extends MenuStatus so each instance starts with an empty property dictionary, passing text and
 * optional children straight to the base constructor.
 */
using System;
using System.Collections.Generic;
using WDMenu.Functions;
using MVVM;

namespace ObsaVio.BackupPlugin.Models
{
    public class MenuStatus2 : MenuStatus
    {
        public MenuStatus2(String text, IEnumerable<IMenuItem> children = null)
            : base(text, children)
        {
            this.PropertyBag = new System.Collections.Generic.Dictionary<string, string>();
        }
    }
}
