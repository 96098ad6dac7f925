// Stand-in for the maker's tray menu library (WDMenu.Factories): the menu contract a plugin exports
// for the app manager.
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using WDMenu.Functions;

namespace WDMenu.Factories
{
    [InheritedExport(typeof(IWDMenu))]
    public interface IWDMenu
    {
        string AppName { get; }
        IEnumerable<IMenuItem> MenuItems { get; }

        /// <summary>
        /// Set when the items have changed and should be read again.
        /// </summary>
        AutoResetEvent MenuChanged { get; }

        /// <summary>
        /// The command line argument that asks for this plugin's default action.
        /// </summary>
        string LaunchCommandArgument { get; }

        void DoDefaultAction();
    }
}
