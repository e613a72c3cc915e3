using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;

namespace Alvavan.Setup;

public partial class SetupWindow : Window
{
    /// <summary>
    /// Builds a list row: a check mark followed by the item's text.
    /// </summary>
    private Control BuildCheckRow()
    {
        // Left-to-right is fixed so the check mark stays before the text.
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
        // An empty ReflectionBinding has no path, so the label shows the row's DataContext itself,
        // i.e. the list item, converted to text.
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
}
