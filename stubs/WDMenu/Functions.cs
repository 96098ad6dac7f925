// Stand-in for the maker's tray menu library (WDMenu.Functions): the items a plugin puts in the
// app manager's tray menu. Items tell their views when they change.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MVVM;
using WDAppPlugin;

namespace WDMenu.Functions
{
    public interface IMenuItem : IPropertyBag
    {
        object Tag { get; set; }
        bool IsVisible { get; set; }
    }

    public interface IMenuOption : IMenuItem
    {
        string Text { get; set; }
        bool IsEnabled { get; set; }
        bool IsExpanded { get; set; }
        IList<IMenuItem> Children { get; }
        ICommand Command { get; set; }
        object CommandParameter { get; set; }
    }

    /// <summary>
    /// An option that shows a status; its children may be shown expanded beneath it.
    /// </summary>
    public interface IMenuStatus : IMenuOption
    {
    }

    public interface IMenuSeparator : IMenuItem
    {
    }

    public abstract class MenuItemBase : ObservableObject, IMenuItem
    {
        private object tag;
        private bool isVisible = true;

        public object Tag
        {
            get { return this.tag; }
            set { this.tag = value; this.NotifyPropertyChanged(() => this.Tag); }
        }

        public bool IsVisible
        {
            get { return this.isVisible; }
            set { this.isVisible = value; this.NotifyPropertyChanged(() => this.IsVisible); }
        }

        public Dictionary<string, string> PropertyBag { get; protected set; }
    }

    public class MenuOption : MenuItemBase, IMenuOption
    {
        private string text;
        private bool isEnabled = true;
        private bool isExpanded;
        private ICommand command;
        private object commandParameter;

        public MenuOption(string text, IEnumerable<IMenuItem> children = null)
        {
            this.text = text;
            this.Children = (children ?? Enumerable.Empty<IMenuItem>()).ToList();
        }

        public virtual string Text
        {
            get { return this.text; }
            set { this.text = value; this.NotifyPropertyChanged(() => this.Text); }
        }

        public bool IsEnabled
        {
            get { return this.isEnabled; }
            set { this.isEnabled = value; this.NotifyPropertyChanged(() => this.IsEnabled); }
        }

        public bool IsExpanded
        {
            get { return this.isExpanded; }
            set { this.isExpanded = value; this.NotifyPropertyChanged(() => this.IsExpanded); }
        }

        public IList<IMenuItem> Children { get; private set; }

        public ICommand Command
        {
            get { return this.command; }
            set { this.command = value; this.NotifyPropertyChanged(() => this.Command); }
        }

        public object CommandParameter
        {
            get { return this.commandParameter; }
            set { this.commandParameter = value; this.NotifyPropertyChanged(() => this.CommandParameter); }
        }
    }

    public class MenuStatus : MenuOption, IMenuStatus
    {
        public MenuStatus(string text, IEnumerable<IMenuItem> children = null)
            : base(text, children)
        {
        }
    }

    /// <summary>
    /// Its text is its format applied to the value last set as Text.
    /// </summary>
    public class MenuStringFormattedOption : MenuOption
    {
        private readonly string format;

        public MenuStringFormattedOption(string value, string format, IEnumerable<IMenuItem> children = null)
            : base(value, children)
        {
            this.format = format;
        }

        public override string Text
        {
            get { return string.Format(this.format, base.Text); }
            set { base.Text = value; }
        }
    }

    public class MenuSeparator : MenuItemBase, IMenuSeparator
    {
    }
}
