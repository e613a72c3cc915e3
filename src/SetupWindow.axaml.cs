/*
 * Builds a setup window whose list rows are made in code, binds it to a SetupViewModel and turns
 * the model's close and browse requests into window actions. InitializeComponent must run first,
 * because the constructor then sets item templates on LangList, StepList and LogList. The language
 * and step templates come from XamlBuilders, which receives a small service provider that hands
 * back this window, so each built row can look up window resources and attach window handlers.
 * Each row reads its item through reflection bindings by property name, so a renamed property on
 * an item type leaves that part of the row empty.
 */
using Avalonia.Controls;
using Avalonia.Media;
using System;
using Avalonia;
using Avalonia.Automation;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media.Immutable;
using Avalonia.Platform.Storage;

namespace Alvavan.Setup;

public partial class SetupWindow : Window
{
    /// <summary>
    /// Created once in the constructor and used by the click handlers and event lambdas that
    /// follow.
    /// </summary>
    private readonly SetupViewModel _model;

    public SetupWindow()
    {
        InitializeComponent();
        // The builders find this window through the root object they are handed.
        var services = new RootObjectProvider(this);
        // The template ignores its arguments and builds a fresh button for every item; the
        // bindings inside read Code, NativeName, IsCurrent and Badge from the row's data context.
        LangList.ItemTemplate = new FuncDataTemplate<LangOption>((_, _) => (Control)XamlBuilders.BuildLanguageItem(services));
        StepList.ItemTemplate = new FuncDataTemplate<StepRow>((_, _) => (Control)XamlBuilders.BuildStepItem(services));
        // Log rows are plain strings, and each row shows the string itself.
        LogList.ItemTemplate = new FuncDataTemplate<string>((_, _) => BuildCheckRow());
        // The chained assignment stores the model in the field and makes it the data context for
        // every binding in the window.
        DataContext = _model = new SetupViewModel(languageCode: UpdateLanguage.Current());
        _model.CloseRequested += Close;
        // A cancelled picker returns an empty list, and a folder with no local path gives null; in
        // both cases InstallPath keeps its old value.
        _model.BrowseRequested += async () =>
        {
            var folders = await StorageProvider.OpenFolderPickerAsync(new FolderPickerOpenOptions());
            if (folders.Count > 0 && folders[0].TryGetLocalPath() is { } path)
                _model.InstallPath = path;
        };
    }

    /// <summary>The custom title bar moves the window on a left-button press.</summary>
    private void HeaderPointerPressed(object? sender, PointerPressedEventArgs e)
    {
        // Only a left-button press starts the drag; any other button does nothing here.
        if (e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
            BeginMoveDrag(e);
    }

    private void MinimizeClick(object? sender, RoutedEventArgs e) => WindowState = WindowState.Minimized;

    /// <summary>Goes through the model, which refuses to close mid-install.</summary>
    private void CloseClick(object? sender, RoutedEventArgs e) => _model.CancelCommand.Execute(null);

    /// <summary>A language menu item carries its code in Tag.</summary>
    private void LangItemClick(object? sender, RoutedEventArgs e)
    {
        // Tag holds the Code value bound in BuildLanguageItem; if the sender is not a Control,
        // null is passed to the command.
        _model.SelectLangCommand.Execute((sender as Control)?.Tag);
        // Closes the language menu after a choice; if the button has no flyout, nothing happens.
        LangButton.Flyout?.Hide();
    }

    /// <summary>
    /// Builds a list row: a check mark followed by the item's text.
    /// </summary>
    private Control BuildCheckRow()
    {
        // The left-to-right flow keeps the check mark on the left even when the window shows a
        // right-to-left language.
        var row = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8d,
            Margin = new Thickness(0d, 2d, 0d, 2d),
            FlowDirection = FlowDirection.LeftToRight
        };

        row.Children.Add(new TextBlock
        {
            Text = "✓",
            FontSize = 11d,
            Foreground = new ImmutableSolidColorBrush(0xFF34D27Eu)
        });

        var label = new TextBlock();
        row.Children.Add(label);
        // A ReflectionBinding with no path binds to the data context itself, which is the log
        // string.
        label.Bind(TextBlock.TextProperty, new ReflectionBinding());
        label.FontSize = 11d;
        label.Foreground = new ImmutableSolidColorBrush(0xFF646E85u);
        // If the AlvavanMono resource is missing or not a FontFamily, the label keeps the
        // inherited font.
        if (this.FindResource("AlvavanMono") is FontFamily mono)
        {
            label.FontFamily = mono;
        }

        return row;
    }

    /// <summary>A service provider whose IRootObjectProvider gives this window.</summary>
    private sealed class RootObjectProvider(SetupWindow root) : IServiceProvider, IRootObjectProvider
    {
        /// <summary>
        /// The root and intermediate root are the same window, so a builder gets this window from
        /// either property.
        /// </summary>
        public object RootObject => root;

        public object IntermediateRootObject => root;

        /// <summary>
        /// Only IRootObjectProvider is answered; a request for any other service returns null.
        /// </summary>
        public object? GetService(Type serviceType) => serviceType == typeof(IRootObjectProvider) ? this : null;
    }

    private partial class XamlBuilders
    {
        private static SetupWindow? GetRoot(IServiceProvider? services)
        {
            // Returns null when the provider is null, does not supply an IRootObjectProvider, or
            // has a root that is not a SetupWindow.
            return (services?.GetService(typeof(IRootObjectProvider)) as IRootObjectProvider)?.RootObject as SetupWindow;
        }

        public static object BuildLanguageItem(IServiceProvider services)
        {
            var window = GetRoot(services);

            var button = new Button();
            button.Classes.Add("langitem");
            // The "current" style class is present while IsCurrent is true and removed when it
            // turns false.
            button.BindClass("current", new ReflectionBinding("IsCurrent"), null);
            button.Bind(Control.TagProperty, new ReflectionBinding("Code"));
            // Without a window the button still shows, but a click does not select a language.
            if (window != null)
            {
                button.Click += window.LangItemClick;
            }
            button.Bind(AutomationProperties.NameProperty, new ReflectionBinding("NativeName"));

            // Column layout: a fixed 18-pixel slot for the tick, the name taking the remaining
            // width, and the badge sized to its text.
            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions
                {
                    new ColumnDefinition(new GridLength(18, GridUnitType.Pixel)),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto)
                }
            };
            button.Content = grid;

            var tick = new Path
            {
                Width = 11,
                Height = 11,
                Stretch = Stretch.Uniform,
                Stroke = new ImmutableSolidColorBrush(0xFF5B86F7),
                StrokeThickness = 2,
                StrokeLineCap = PenLineCap.Round,
                StrokeJoin = PenLineJoin.Round,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Left
            };
            Grid.SetColumn(tick, 0);
            tick.Bind(Visual.IsVisibleProperty, new ReflectionBinding("IsCurrent"));
            // The path draws a check mark, and Uniform stretch scales it into the 11 by 11 box.
            tick.Data = Geometry.Parse("M5,12 L10,17 L19,7");
            grid.Children.Add(tick);

            var nativeName = new TextBlock
            {
                FontSize = 12.5,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(0, 2, 0, 0)
            };
            Grid.SetColumn(nativeName, 1);
            nativeName.Bind(TextBlock.TextProperty, new ReflectionBinding("NativeName"));
            grid.Children.Add(nativeName);

            var badge = new TextBlock
            {
                FontSize = 10.5,
                Foreground = new ImmutableSolidColorBrush(0xFF646E85),
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(10, 2, 0, 0)
            };
            Grid.SetColumn(badge, 2);
            badge.Bind(TextBlock.TextProperty, new ReflectionBinding("Badge"));
            grid.Children.Add(badge);

            return button;
        }

        /// <summary>
        /// Builds one step row: a numbered circle that can show a tick instead, followed by the
        /// step label, with every colour supplied by the item.
        /// </summary>
        public static object BuildStepItem(IServiceProvider services)
        {
            var window = GetRoot(services);

            var row = new Border
            {
                CornerRadius = new CornerRadius(9),
                Padding = new Thickness(8),
                Margin = new Thickness(0, 1, 0, 1)
            };
            // The row background comes from the item, so the model can highlight a step.
            row.Bind(Border.BackgroundProperty, new ReflectionBinding("RowBg"));

            var stack = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 10
            };
            row.Child = stack;

            // A corner radius of half the 22-pixel size turns the square border into a circle.
            var circle = new Border
            {
                Width = 22,
                Height = 22,
                CornerRadius = new CornerRadius(11),
                BorderThickness = new Thickness(1.5)
            };
            circle.Bind(Border.BackgroundProperty, new ReflectionBinding("CircleBg"));
            circle.Bind(Border.BorderBrushProperty, new ReflectionBinding("CircleBorder"));
            stack.Children.Add(circle);

            // Number and tick share this Panel, so they sit in the same spot; IsNotDone and IsDone
            // decide which one is visible.
            var circlePanel = new Panel();
            circle.Child = circlePanel;

            var number = new TextBlock
            {
                FontSize = 11,
                FontWeight = FontWeight.Bold,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            number.Bind(TextBlock.TextProperty, new ReflectionBinding("Number"));
            number.Bind(TextBlock.ForegroundProperty, new ReflectionBinding("CircleFg"));
            number.Bind(Visual.IsVisibleProperty, new ReflectionBinding("IsNotDone"));
            // Unlike BuildCheckRow, this lookup runs through the window passed in; if there is no
            // window or the resource is not a FontFamily, the number keeps the inherited font.
            if (window != null && window.TryFindResource("AlvavanMono", out var mono) && mono is FontFamily monoFamily)
            {
                number.FontFamily = monoFamily;
            }
            circlePanel.Children.Add(number);

            var tick = new Path
            {
                Width = 11,
                Height = 11,
                Stretch = Stretch.Uniform,
                Stroke = new ImmutableSolidColorBrush(0xFFFFFFFF),
                StrokeThickness = 3.2,
                StrokeLineCap = PenLineCap.Round,
                StrokeJoin = PenLineJoin.Round,
                FlowDirection = FlowDirection.LeftToRight,
                Data = Geometry.Parse("M5,12 L10,17 L19,7"),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            tick.Bind(Visual.IsVisibleProperty, new ReflectionBinding("IsDone"));
            circlePanel.Children.Add(tick);

            var label = new TextBlock
            {
                FontSize = 12.5,
                FontWeight = FontWeight.SemiBold,
                VerticalAlignment = VerticalAlignment.Center
            };
            // Label text and colour both come from the item, so a step's look can follow its
            // state.
            label.Bind(TextBlock.TextProperty, new ReflectionBinding("Label"));
            label.Bind(TextBlock.ForegroundProperty, new ReflectionBinding("LabelFg"));
            stack.Children.Add(label);

            return row;
        }
    }
}
