// Stand-in for Caliburn.Micro 1.x (no registry serves that version). Written from the project's
// callers: only the members the project calls or overrides, plus the name conventions its views
// rely on. PropertyChangedBase and Screen hold no WPF type, so view models load without WPF.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Caliburn.Micro
{
    public class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged at once on the calling thread, with no IsNotifying switch, where
        /// the library marshals the event to the UI thread.
        /// </summary>
        public virtual void NotifyOfPropertyChange(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public void NotifyOfPropertyChange<TProperty>(Expression<Func<TProperty>> property)
        {
            var body = property.Body;
            if (body is UnaryExpression)
                body = ((UnaryExpression)body).Operand;
            NotifyOfPropertyChange(((MemberExpression)body).Member.Name);
        }
    }

    public class Screen : PropertyChangedBase
    {
        private string _displayName;

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                NotifyOfPropertyChange("DisplayName");
            }
        }

        /// <summary>
        /// Set by the window manager while the screen's window is open.
        /// </summary>
        internal Action<bool?> CloseAction { get; set; }

        protected virtual void OnDeactivate(bool close)
        {
        }

        internal void Deactivate(bool close)
        {
            OnDeactivate(close);
        }

        public void TryClose(bool? dialogResult = null)
        {
            if (CloseAction != null)
                CloseAction(dialogResult);
        }
    }

    public interface IEventAggregator
    {
    }

    /// <summary>
    /// Empty here, unlike the library's EventAggregator, which subscribes handlers and publishes
    /// messages to them.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
    }

    public static class AssemblySource
    {
        public static readonly ObservableCollection<Assembly> Instance = new ObservableCollection<Assembly>();
    }

    public static class EnumerableExtensions
    {
        public static void Apply<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            foreach (var item in enumerable)
                action(item);
        }
    }

    public interface IWindowManager
    {
        bool? ShowDialog(object rootModel);
    }

    public class WindowManager : IWindowManager
    {
        public virtual bool? ShowDialog(object rootModel)
        {
            var window = CreateWindow(rootModel);
            var owner = Application.Current != null ? Application.Current.MainWindow : null;
            if (owner != null && owner != window && owner.IsVisible)
                window.Owner = owner;
            var screen = rootModel as Screen;
            if (screen != null)
            {
                screen.CloseAction = r =>
                {
                    if (r.HasValue)
                        window.DialogResult = r;
                    else
                        window.Close();
                };
            }
            return window.ShowDialog();
        }

        /// <summary>
        /// Finds the view (…ViewModel → …View in the model's assembly), sets its DataContext, binds
        /// its title and named elements, and deactivates the screen when the window closes.
        /// </summary>
        internal static Window CreateWindow(object rootModel)
        {
            var modelType = rootModel.GetType();
            var viewName = modelType.FullName;
            // The view is found only by dropping a trailing Model from the full type name in the
            // same assembly; the library's ViewLocator also maps namespaces such as ViewModels to
            // Views.
            if (viewName.EndsWith("Model"))
                viewName = viewName.Substring(0, viewName.Length - "Model".Length);
            var viewType = modelType.Assembly.GetType(viewName);
            if (viewType == null)
                throw new InvalidOperationException("View not found: " + viewName);
            var window = (Window)Activator.CreateInstance(viewType, true);
            window.DataContext = rootModel;
            if (rootModel is Screen && !BindingOperations.IsDataBound(window, Window.TitleProperty))
                window.SetBinding(Window.TitleProperty, new Binding("DisplayName"));
            BindNamedElements(window, rootModel);

            var screen = rootModel as Screen;
            if (screen != null)
            {
                window.Closed += (s, e) =>
                {
                    screen.CloseAction = null;
                    screen.Deactivate(true);
                };
            }
            return window;
        }

        private static void CollectNamed(DependencyObject parent, List<FrameworkElement> found)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            {
                var element = child as FrameworkElement;
                if (element != null && !string.IsNullOrEmpty(element.Name))
                    found.Add(element);
                CollectNamed(child, found);
            }
        }

        private static void BindNamedElements(Window window, object model)
        {
            var modelType = model.GetType();
            var elements = new List<FrameworkElement>();
            CollectNamed(window, elements);
            foreach (var element in elements)
            {
                // Only public parameterless methods bind, and only to Click of buttons and menu
                // items. No Can-prefixed guard property enables or disables the element, unlike
                // the library's action conventions.
                var method = modelType.GetMethod(element.Name, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    var action = (Action)Delegate.CreateDelegate(typeof(Action), model, method);
                    var clickEvent = element is MenuItem ? MenuItem.ClickEvent : element is ButtonBase ? ButtonBase.ClickEvent : null;
                    if (clickEvent != null)
                    {
                        var source = element;
                        element.AddHandler(clickEvent, new RoutedEventHandler((s, e) =>
                        {
                            if (e.OriginalSource == source) action();
                        }));
                    }
                    continue;
                }

                var path = element.Name.Replace('_', '.');
                if (FindProperty(modelType, path) == null) continue;

                if (element is TextBox)
                    Bind(element, TextBox.TextProperty, new Binding(path) { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                else if (element is ToggleButton)
                    Bind(element, ToggleButton.IsCheckedProperty, new Binding(path) { Mode = BindingMode.TwoWay });
                else if (element is TextBlock)
                    Bind(element, TextBlock.TextProperty, new Binding(path) { Mode = BindingMode.OneWay });
                else if (element is ItemsControl)
                {
                    Bind(element, ItemsControl.ItemsSourceProperty, new Binding(path));
                    if (element is Selector)
                    {
                        var single = element.Name.EndsWith("s") ? element.Name.Substring(0, element.Name.Length - 1) : element.Name;
                        var selected = new[] { "Current", "Selected", "Active" }
                            .Select(p => p + single)
                            .FirstOrDefault(p => modelType.GetProperty(p) != null);
                        if (selected != null)
                            Bind(element, Selector.SelectedItemProperty, new Binding(selected) { Mode = BindingMode.TwoWay });
                    }
                }
            }
        }

        private static PropertyInfo FindProperty(Type type, string path)
        {
            PropertyInfo property = null;
            foreach (var part in path.Split('.'))
            {
                property = type.GetProperty(part);
                if (property == null) return null;
                type = property.PropertyType;
            }
            return property;
        }

        private static void Bind(FrameworkElement element, DependencyProperty property, Binding binding)
        {
            // Bindings written in XAML win over the convention.
            if (!BindingOperations.IsDataBound(element, property))
                element.SetBinding(property, binding);
        }
    }

    public class Bootstrapper<TRootModel>
    {
        public Bootstrapper()
        {
            Application.Current.Startup += OnStartup;
        }

        /// <summary>
        /// Creates and shows the root window directly, without asking the container for an
        /// IWindowManager. It hooks no Exit or unhandled-exception handler, as the library's
        /// bootstrapper does.
        /// </summary>
        private void OnStartup(object sender, StartupEventArgs e)
        {
            AssemblySource.Instance.Add(Application.Current.GetType().Assembly);
            Configure();
            var root = GetInstance(typeof(TRootModel), null);
            var window = WindowManager.CreateWindow(root);
            var screen = root as Screen;
            if (screen != null)
                screen.CloseAction = r => window.Close();
            Application.Current.MainWindow = window;
            window.Show();
        }

        protected virtual void Configure()
        {
        }

        protected virtual object GetInstance(Type serviceType, string key)
        {
            return Activator.CreateInstance(serviceType);
        }

        protected virtual IEnumerable<object> GetAllInstances(Type serviceType)
        {
            return new object[0];
        }

        protected virtual void BuildUp(object instance)
        {
        }
    }
}
