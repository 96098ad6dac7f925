// Example: does the app manager's part for its plugins and no more. It composes the "Plugins" folder
// beside it with MEF as the app manager's Model does, starts each plugin, prints what each notify
// plugin posts and each menu plugin's visible items, then runs the command of the item whose text
// is read on each input line ("wait <seconds>" waits) and stops and disposes the plugins at the end.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using WDAppPlugin;
using WDMenu.Factories;
using WDMenu.Functions;
using WDNotify.Factories;

namespace PluginHost
{
    class Program
    {
        /// <summary>
        /// Only parts exported under the "AppPlugin" contract name are gathered here; the two
        /// imports below match on the interface type alone.
        /// </summary>
        [ImportMany("AppPlugin", typeof(IAppPlugin))]
        public IEnumerable<IAppPlugin> AppPlugins { get; private set; }

        [ImportMany(typeof(IWDMenu))]
        public IEnumerable<IWDMenu> AppMenusPlugins { get; private set; }

        [ImportMany(typeof(IWDNotify))]
        public IEnumerable<IWDNotify> AppNotifyPlugins { get; private set; }

        [STAThread]
        static void Main()
        {
            // The dispatcher created for this STA thread is the one Dispatcher.Run pumps below;
            // handing it to the view models makes their posted work run on this thread.
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            MVVM.ObservableObject.Dispatcher = dispatcher;

            var host = new Program();
            string pluginsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins");
            // The Plugins folder and each of its direct subfolders are searched, and no deeper
            // folders. Adding each subfolder to the private path lets plugins load their
            // dependencies from there.
            var catalog = new AggregateCatalog(new DirectoryCatalog(pluginsPath));
            foreach (string folder in Directory.GetDirectories(pluginsPath))
            {
                catalog.Catalogs.Add(new DirectoryCatalog(folder));
                AppDomain.CurrentDomain.AppendPrivatePath(folder);
            }
            var container = new CompositionContainer(catalog);
            container.ComposeParts(host);
            Console.WriteLine("plugins: {0}, menus: {1}, notify: {2}", host.AppPlugins.Count(), host.AppMenusPlugins.Count(), host.AppNotifyPlugins.Count());

            foreach (IAppPlugin plugin in host.AppPlugins)
            {
                plugin.Start();
            }
            foreach (IWDNotify notify in host.AppNotifyPlugins)
            {
                notify.Notify(x => Console.WriteLine("notification from {0}: {1} - {2}", x.AppName, x.Name, x.Description), CancellationToken.None);
            }
            host.PrintMenus();

            // Input is read on its own thread because the main thread is busy pumping the
            // dispatcher. Each command is posted back, so menu commands run on the dispatcher
            // thread.
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string text = line.Trim();
                    if (text.StartsWith("wait "))
                    {
                        // For example, "wait 3" sleeps 3000 ms on the reader thread and posts
                        // nothing.
                        Thread.Sleep(int.Parse(text.Substring(5)) * 1000);
                        continue;
                    }
                    dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => host.Run(text)));
                    // After each posted command, the reader pauses one second before it reads the
                    // next line.
                    Thread.Sleep(1000);
                }
                // At end of input, shutdown is queued behind any commands already posted, so they
                // run first; then Dispatcher.Run returns.
                dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(dispatcher.InvokeShutdown));
            }).Start();
            Dispatcher.Run();

            // These run only after the dispatcher has stopped. Plugins are stopped before the
            // container that created them is disposed.
            foreach (IAppPlugin plugin in host.AppPlugins)
            {
                plugin.Stop();
            }
            container.Dispose();
            Console.WriteLine("plugins stopped");
        }

        void PrintMenus()
        {
            foreach (IWDMenu menu in this.AppMenusPlugins)
            {
                Console.WriteLine("menu of {0}:", menu.AppName);
                foreach (IMenuItem item in menu.MenuItems.Where(x => x.IsVisible))
                {
                    // Items that are not options are printed as separator dashes.
                    Console.WriteLine(item is IMenuOption ? "  " + ((IMenuOption)item).Text : "  ----");
                }
            }
        }

        void Run(string text)
        {
            // Text matches without regard to case. When two visible options share a text, the one
            // in the earlier menu wins.
            IMenuOption option = this.AppMenusPlugins.SelectMany(x => x.MenuItems).OfType<IMenuOption>()
                .FirstOrDefault(x => x.IsVisible && string.Equals(x.Text, text, StringComparison.OrdinalIgnoreCase));
            // An option without a command is reported the same way as a missing one.
            if (option == null || option.Command == null)
            {
                Console.WriteLine("{0}: no such item", text);
                return;
            }
            Console.WriteLine("> {0}", option.Text);
            option.Command.Execute(option.CommandParameter);
        }
    }
}
