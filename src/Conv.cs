using Avalonia.Data.Converters;
using Avalonia.Media;

namespace Alvavan.Setup;

/// <summary>Converters for SetupWindow.axaml's check boxes: on is the accent, off a clear box in the faint ring.</summary>
public static class Conv
{
    public static readonly IValueConverter OnBg = new FuncValueConverter<bool, IBrush>(on => on ? SetupViewModel.Accent : Brushes.Transparent);

    public static readonly IValueConverter OnBd = new FuncValueConverter<bool, IBrush>(on => on ? SetupViewModel.Accent : SetupViewModel.PendingRing);
}
