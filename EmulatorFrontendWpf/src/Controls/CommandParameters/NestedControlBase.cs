using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.ViewModels;
using EmulatorFrontendWpf.Windows;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;
using INestedItem = ZatsServices_netcore.CommandClassesImpl.Definitions.Interfaces.INestedItem;

namespace EmulatorFrontendWpf.Controls.CommandParameters
{
    /// <summary>
    /// One child editor of a nested control: the item type it edits, the ComboBox listing the
    /// items and the control that edits the selected one.
    /// </summary>
    public class NestedChildDefinition
    {
        public Type ChildType { get; }
        public ComboBox List { get; }
        public NestedControlBase ChildControl { get; }

        public NestedChildDefinition(Type childType, ComboBox list, NestedControlBase childControl, bool inputList = false)
        {
            ChildType = childType;
            List = list;
            ChildControl = childControl;
        }
    }

    /// <summary>
    /// A child editor with the default Add/Apply/Delete/Cancel buttons.
    /// </summary>
    public interface INestedControlWithButtons
    {
        void Add_Click(object sender, RoutedEventArgs e);
        void Apply_Click(object sender, RoutedEventArgs e);
        void Delete_Click(object sender, RoutedEventArgs e);
        void Cancel_Click(object sender, RoutedEventArgs e);
    }

    /// <summary>
    /// ComboBox entry of a nested editor: an item, the "add new" creator or the empty placeholder.
    /// </summary>
    public abstract class NestedDisplayBase
    {
        public virtual INestedItem BaseItem { get; set; }
        public abstract string DisplayName { get; set; }
        public bool IsCreator { get; set; }
        public bool IsPlaceholder { get; set; }

        public override string ToString()
        {
            if (IsCreator) return "<Add " + DisplayName + ">";
            if (IsPlaceholder) return "<Select " + DisplayName + ">";
            return DisplayName + " " + BaseItem?.NestedId;
        }
    }

    /// <summary>
    /// Base of the command class editors that hold a list of items, each edited by a child
    /// control: a root editor holds the support data, a child editor one item of its parent's list.
    /// A child edits a copy (WorkingNestedInstance) of the item (ConfiguredNestedInstance) and
    /// writes it back on Add or Apply.
    /// </summary>
    public class NestedControlBase : CustomControl, INotifyPropertyChanged
    {
        private NestedControlBase parentControl;
        private bool addMode;

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual ControlMode Mode { get; set; } = ControlMode.Configure;
        public virtual CommandClassModel CommandClassModel { get; set; }
        public virtual NestedControlBase ParentControl => parentControl;
        public virtual bool IsNestedRoot => parentControl == null;

        public List<NestedChildDefinition> ChildControls { get; } = new List<NestedChildDefinition>();
        public List<string> DataboundControlProperties { get; } = new List<string>();
        public new Dictionary<string, TextBox> ValidatedInputs { get; } = new Dictionary<string, TextBox>();
        public IParameterList GenericParameters { get; set; }

        /// <summary>
        /// The item type this control edits in its parent's list.
        /// </summary>
        public Type InstanceType { get; set; }
        public object SupportDataInstance { get; set; }
        public object ConfiguredNestedInstance { get; set; }
        public object WorkingNestedInstance { get; set; }
        public bool InstanceLoaded => WorkingNestedInstance != null;
        /// <summary>
        /// Set when the edits of the loaded instance are thrown away, so leaving it needs no
        /// validation.
        /// </summary>
        public bool DiscardChanges { get; set; }

        public bool AddMode
        {
            get => addMode;
            set { addMode = value; RefreshBindings(); parentControl?.RefreshBindings(); }
        }

        public EndPointViewModel EndPoint => CommandClassModel?.Parent;

        public virtual bool EditEnabled => Mode != ControlMode.View;
        public virtual bool ControlsEnabled => InstanceLoaded && EditEnabled;
        public virtual bool AddEnabled => Mode == ControlMode.Configure;
        public virtual bool ApplyEnabled => ControlsEnabled;
        public virtual bool RemoveEnabled => Mode == ControlMode.Configure;
        public virtual bool AddChildEnabled => Mode == ControlMode.Configure;
        public virtual bool AddChildButtonEnabled => AddChildEnabled;
        public virtual Visibility ButtonVisibility => Mode == ControlMode.View ? Visibility.Collapsed : Visibility.Visible;
        public Visibility AddButtonVisibility => AddMode ? Visibility.Visible : Visibility.Collapsed;
        public Visibility EditButtonsVisibility => AddMode ? Visibility.Collapsed : Visibility.Visible;
        public virtual Visibility ChildControlVisibility => InstanceLoaded || IsNestedRoot ? Visibility.Visible : Visibility.Collapsed;
        public virtual Visibility ChildControlDetailVisibility =>
            ChildControls.Any(c => !IsPlaceholderSelected(c.List)) ? Visibility.Visible : Visibility.Collapsed;

        protected virtual void AddInstance(bool switchToInstance = true) { }
        protected virtual void ApplyInstance() { }

        public void Notify(string message)
        {
            EmulatorFrontendManager.Instance.MessageWindow.Setup(message, MessageBoxButton.OK).ShowDialog();
        }

        public bool Confirm(string message)
        {
            MessageWindow window = EmulatorFrontendManager.Instance.MessageWindow.Setup(message, MessageBoxButton.YesNo);
            window.ShowDialog();
            return window.MessageBoxResult == MessageBoxResult.Yes;
        }

        public bool ConfirmDeletion(string name) => Confirm("Delete this " + name + "?");

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises PropertyChanged for the base state and every property the control registered.
        /// </summary>
        public void RefreshBindings()
        {
            foreach (string name in new[] { nameof(Mode), nameof(AddMode), nameof(EditEnabled), nameof(ControlsEnabled), nameof(AddEnabled),
                nameof(ApplyEnabled), nameof(RemoveEnabled), nameof(AddChildEnabled), nameof(AddChildButtonEnabled), nameof(ButtonVisibility),
                nameof(AddButtonVisibility), nameof(EditButtonsVisibility), nameof(ChildControlVisibility), nameof(ChildControlDetailVisibility),
                nameof(InstanceLoaded) })
            {
                RaisePropertyChanged(name);
            }
            foreach (string name in DataboundControlProperties)
            {
                RaisePropertyChanged(name);
            }
        }

        /// <summary>
        /// Makes this control the parent of every registered child editor and hands its model and
        /// mode on at every depth (a child ran its own SetAsParent before it had them).
        /// </summary>
        public void SetAsParent()
        {
            foreach (NestedChildDefinition child in ChildControls)
            {
                if (child.ChildControl == null) continue;
                child.ChildControl.parentControl = this;
                child.ChildControl.InstanceType = child.ChildType;
                child.ChildControl.CommandClassModel = CommandClassModel;
                child.ChildControl.Mode = Mode;
                child.ChildControl.SetAsParent();
                child.ChildControl.SetAsPlaceholder();
            }
        }

        /// <summary>
        /// Unloads the instance: the control shows nothing until an item is selected.
        /// </summary>
        public virtual void SetAsPlaceholder()
        {
            addMode = false;
            DiscardChanges = false;
            ConfiguredNestedInstance = null;
            WorkingNestedInstance = null;
            foreach (NestedChildDefinition child in ChildControls)
            {
                child.ChildControl?.SetAsPlaceholder();
                if (child.List != null) child.List.ItemsSource = null;
            }
            RefreshBindings();
        }

        /// <summary>
        /// Selects the loaded item again in the list of the child editing instanceType, or the
        /// placeholder when nothing is loaded (an add was cancelled).
        /// </summary>
        public void ResetItemSelection(Type instanceType)
        {
            NestedChildDefinition child = ChildControls.FirstOrDefault(c => c.ChildType == instanceType);
            if (child?.List == null) return;
            NestedDisplayBase display = child.List.Items.OfType<NestedDisplayBase>()
                .FirstOrDefault(d => !d.IsCreator && !d.IsPlaceholder && !child.ChildControl.AddMode && d.BaseItem == child.ChildControl.ConfiguredNestedInstance)
                ?? child.List.Items.OfType<NestedDisplayBase>().FirstOrDefault(d => d.IsPlaceholder);
            child.ChildControl.AddMode = false;
            child.List.SelectedItem = display;
            RefreshBindings();
        }

        public bool IsPlaceholderSelected(ComboBox list) =>
            list?.SelectedItem == null || (list.SelectedItem is NestedDisplayBase display && display.IsPlaceholder);

        public Visibility GetNestedControlDetailVisibility(ComboBox list) =>
            IsPlaceholderSelected(list) ? Visibility.Collapsed : Visibility.Visible;

        /// <summary>
        /// Validates this control's inputs and those of its loaded children; errors show as the
        /// inputs' tool tips. Discarded edits are valid.
        /// </summary>
        public bool InputValidationRecursive(bool switchingInstance = false)
        {
            if (DiscardChanges)
            {
                if (switchingInstance) DiscardChanges = false;
                return true;
            }
            bool valid = InvalidInputNames().Count == 0;
            foreach (NestedChildDefinition child in ChildControls)
            {
                if (child.ChildControl != null && child.ChildControl.InstanceLoaded)
                {
                    valid &= child.ChildControl.InputValidationRecursive(switchingInstance);
                }
            }
            return valid;
        }

        /// <summary>
        /// Validates before Add or Apply; the names of the invalid inputs go to the button's tool tip.
        /// </summary>
        public bool InputValidationWithToolTip(Button button)
        {
            List<string> invalid = InvalidInputNames();
            bool valid = invalid.Count == 0 && InputValidationRecursive();
            button.ToolTip = valid ? null : "Invalid input: " + string.Join(", ", invalid);
            if (!valid)
            {
                Notify("Please fix the invalid inputs" + (invalid.Count > 0 ? ": " + string.Join(", ", invalid) : "") + "!");
            }
            return valid;
        }

        private List<string> InvalidInputNames()
        {
            List<string> invalid = ValidatedInputs.Where(i => i.Value != null && Validation.GetHasError(i.Value)).Select(i => i.Key).ToList();
            if (GenericParameters != null)
            {
                invalid.AddRange(GenericParameters.InvalidInputs);
            }
            return invalid;
        }

        /// <summary>
        /// Child controls follow the width of the panel they sit in.
        /// </summary>
        protected void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!e.WidthChanged) return;
            foreach (NestedChildDefinition child in ChildControls)
            {
                if (child.ChildControl != null && sender is FrameworkElement panel && panel.ActualWidth > 0)
                {
                    child.ChildControl.Width = panel.ActualWidth;
                }
            }
        }

        /// <summary>
        /// The selected list index of every child editor, keyed by this control's Tag and the
        /// child type, so a rebuilt editor can select the same items again.
        /// </summary>
        public Dictionary<string, int> GetNestedControlSelection(Dictionary<string, int> selection = null)
        {
            selection ??= new Dictionary<string, int>();
            foreach (NestedChildDefinition child in ChildControls)
            {
                if (child.List != null)
                {
                    selection[Tag + "/" + child.ChildType.Name] = child.List.SelectedIndex;
                }
                child.ChildControl?.GetNestedControlSelection(selection);
            }
            return selection;
        }

        public void SetNestedControlSelection(Dictionary<string, int> selection)
        {
            foreach (NestedChildDefinition child in ChildControls)
            {
                if (child.List != null && selection.TryGetValue(Tag + "/" + child.ChildType.Name, out int index)
                    && index >= 0 && index < child.List.Items.Count)
                {
                    child.List.SelectedIndex = index;
                }
                child.ChildControl?.SetNestedControlSelection(selection);
            }
        }

        /// <summary>
        /// The "add new" entry of a list, or null when adding is not enabled.
        /// </summary>
        public static object GetInstanceCreator<TDisplay>(ComboBox list) where TDisplay : NestedDisplayBase =>
            list.Items.OfType<TDisplay>().FirstOrDefault(d => d.IsCreator);

        /// <summary>
        /// The entry whose item is loaded in childConfig, or null when it shows a new or no item.
        /// </summary>
        public static TDisplay GetLoadedDisplay<TDisplay>(NestedControlBase childConfig, ComboBox list) where TDisplay : NestedDisplayBase
        {
            if (childConfig == null || childConfig.AddMode || childConfig.ConfiguredNestedInstance == null) return null;
            return list.Items.OfType<TDisplay>().FirstOrDefault(d => !d.IsCreator && !d.IsPlaceholder && ReferenceEquals(d.BaseItem, childConfig.ConfiguredNestedInstance));
        }

        /// <summary>
        /// Rebuilds a list's entries: a placeholder, one entry per item and, if adding is enabled,
        /// the creator. The given item (else, without events, the item shown before) is selected, or
        /// the placeholder; with noEvents the list's selection handler does not run for it.
        /// Templates (names, a version) go to each item entry's method that takes them.
        /// </summary>
        public void UpdateDisplays<TDisplay, TItem>(ComboBox list, IList<TItem> items, bool addChildEnabled,
            SelectionChangedEventHandler selectionHandler, bool noEvents = false, TItem selectedSourceInstance = default, object templates = null)
            where TDisplay : NestedDisplayBase, new() where TItem : INestedItem
        {
            List<NestedDisplayBase> displays = new List<NestedDisplayBase> { new TDisplay { IsPlaceholder = true } };
            foreach (TItem item in items ?? new List<TItem>())
            {
                displays.Add(new TDisplay { BaseItem = item });
            }
            if (addChildEnabled)
            {
                displays.Add(new TDisplay { IsCreator = true });
            }
            System.Reflection.MethodInfo setTemplates = templates == null ? null : typeof(TDisplay).GetMethods()
                .FirstOrDefault(m => m.DeclaringType == typeof(TDisplay) && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(templates));
            foreach (NestedDisplayBase display in displays)
            {
                setTemplates?.Invoke(display, new[] { templates });
            }
            object shown = list.SelectedItem is NestedDisplayBase current && !current.IsCreator && !current.IsPlaceholder ? current.BaseItem : null;
            object select = selectedSourceInstance != null ? selectedSourceInstance : noEvents ? shown : null;

            if (noEvents) list.SelectionChanged -= selectionHandler;
            list.ItemsSource = displays;
            list.SelectedItem = displays.FirstOrDefault(d => select != null && ReferenceEquals(d.BaseItem, select)) ?? displays[0];
            if (noEvents) list.SelectionChanged += selectionHandler;
            RefreshBindings();
        }

        /// <summary>
        /// The same, with the entry type found beside the handler's class: the display class of
        /// that namespace that exposes the item type.
        /// </summary>
        public void UpdateDisplays<TItem>(ComboBox list, IList<TItem> items, bool addChildEnabled,
            SelectionChangedEventHandler selectionHandler, bool noEvents = false, TItem selectedSourceInstance = default) where TItem : INestedItem
        {
            Type owner = selectionHandler.Method.DeclaringType;
            Type display = owner.Assembly.GetTypes().First(t => t.Namespace == owner.Namespace && typeof(NestedDisplayBase).IsAssignableFrom(t)
                && !t.IsAbstract && t.GetProperties().Any(p => p.PropertyType == typeof(TItem)));
            GetType().GetMethods().First(m => m.Name == nameof(UpdateDisplays) && m.GetGenericArguments().Length == 2)
                .MakeGenericMethod(display, typeof(TItem))
                .Invoke(this, new object[] { list, items, addChildEnabled, selectionHandler, noEvents, selectedSourceInstance, null });
        }
    }
}
